/*
 * Runs the mission system in mission mode. Play builds the game scene with the HUD, the player, a
 * piece of meat and a MissionManager holding the test's missions, then runs the first frame. Tests
 * advance tasks through Mission.Progress, the eat button, AgeAbility.Grow, level wins and player
 * death. They then check the mission text and timer, the money paid, and the per-mission keys
 * saved in PlayerPrefs. Several tests reload the scene through SceneManager to check that progress
 * survives a load.
 */
using System;
using GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MissionTests : GameTest
{
	/// <summary>
	/// Filled by Play from the test's builder, in the order the mission manager receives them.
	/// </summary>
	Mission[] missions;
	Player player;

	static int Money { get { return GameManager.Instance.Money; } }
	static string Text { get { return UIController.Instance.missionText.text; } }

	/// <summary>The game scene in mission mode, as the menu sets it: the HUD, the player facing a piece
	/// of meat (with two ages, at age `age`, when age >= 0) and the mission manager holding the missions;
	/// the first frame runs their starts.</summary>
	void Play(int age, Func<Mission[]> build)
	{
		// Set before Load so the scene starts in mission mode.
		PlayerPrefs.SetInt("MissionsMode", 1);
		// The food prefab is fetched outside the load callback and copied in as a food-tagged
		// piece 1.5 units in front of the player.
		var meat = GameScene.FoodPrefab().gameObject;
		Load(() =>
		{
			var canvas = GameScene.Object("Canvas").transform;
			GameScene.GameManager(canvas);
			GameScene.UIController(canvas);
			player = GameScene.Player(canvas);
			UnityEngine.Object.Instantiate(meat, new Vector3(0, 0, 1.5f), Quaternion.identity).tag = "food";
			if (age >= 0)
			{
				// Two default ages; selected sets the age the scene starts at, which the first two
				// tests use to pick the running mission.
				var ages = GameScene.Ability<AgeAbility>(player);
				ages.ages = new System.Collections.Generic.List<Age> { ScriptableObject.CreateInstance<Age>(), ScriptableObject.CreateInstance<Age>() };
				ages.selected = age;
				GameScene.Ability<CustomizeMaterialAbility>(player);
			}
			var manager = GameScene.MissionManager(missions = build());
			// The template flash task lasts 75 s, shown as 1:15. With 5 s between tasks and no
			// random extra, a flash task appears about 5 s after a flash mission has no task left.
			manager.templateTasks = new[] { new Task(TaskType.FindFemale, 1) { name = "Find a female", flashTaskTime = 75 } };
			manager.tasksController.timeBetweenTasks = 5;
			manager.tasksController.maxRandomTime = 0;
		});
		Host.Step();
	}

	static Mission Flash(string name, params Task[] tasks)
	{
		// Flash missions may only generate FindFemale, which matches the template task.
		var mission = GameScene.Mission(name, tasks);
		mission.useFlashTasks = true;
		mission.availableTasksToGenerate = new[] { TaskType.FindFemale };
		return mission;
	}

	[Fact]
	public void EatingCompletesTheTaskOfTheAgesMissionPaysAndMovesOn()
	{
		Play(1, () => new[] { GameScene.Mission("Young", GameScene.Task(TaskType.Eat, 1, "Eat")),
			GameScene.Mission("Adult", GameScene.Task(TaskType.Eat, 1, "Eat meat"), GameScene.Task(TaskType.GrowUp, 1, "Grow up")) });
		// At age 1 the second mission, Adult, is running and Young is hidden.
		Assert.False(missions[0].gameObject.activeSelf);
		Assert.Equal("Eat meat", Text);
		Host.Step();
		// Pressing eat with meat in front completes Adult's first task. Money becomes 70, the text
		// moves to the second task, and index 1 is saved.
		player.GetAbility<EatAbility>().button.onClick.Invoke();
		Host.Run(1);
		Assert.Equal(70, Money);
		Assert.Equal("Grow up", Text);
		Assert.Equal(1, PlayerPrefs.GetInt("Mission_Adult_currentTask"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GrowingSwitchesToTheNewAgesMissionAndRaisesTheFinishedMissionsDifficulty()
	{
		// A saved difficulty of 5 for Young is expected to raise its Eat task from 1 to 3 needed.
		PlayerPrefs.SetInt("Mission_Young_difficulty", 5);
		Play(0, () => new[] { GameScene.Mission("Young", GameScene.Task(TaskType.Eat, 1, "Eat")),
			GameScene.Mission("Adult", GameScene.Task(TaskType.GrowUp, 1, "Grow up")) });
		var young = missions[0];
		var age = player.GetAbility<AgeAbility>();
		Assert.Equal(3, young.tasks[0].neededProgress);
		Assert.False(missions[1].gameObject.activeSelf);
		// The first grow hides Young and shows Adult's task. The second grow completes that GrowUp
		// task and pays 50. It also raises Adult's saved difficulty to 2, while Young keeps 5 and
		// its task still needs 3.
		age.Grow();
		Assert.False(young.gameObject.activeSelf);
		Assert.Equal("Grow up", Text);
		age.Grow();
		Assert.Equal(50, Money);
		Assert.Equal(2, PlayerPrefs.GetInt("Mission_Adult_difficulty"));
		Assert.Equal(5, PlayerPrefs.GetInt("Mission_Young_difficulty"));
		Assert.Same(young, MissionManager.Instance.currentMission);
		Assert.Equal(3, young.tasks[0].neededProgress);
		// Without a tasks controller, a further grow must log no error and leave the text at "Grow
		// up".
		MissionManager.Instance.tasksController = null;
		age.Grow();
		Assert.Equal("Grow up", Text);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ProgressCountsInMissionModeForTheCurrentTasksTypeAndIsRestoredOnReload()
	{
		Play(-1, () => new[] { GameScene.Mission("Hunt", GameScene.Task(TaskType.Eat, 0, "Eat"), GameScene.Task(TaskType.KillPredator, 3, "Kill")) });
		// A task authored with 0 needed is expected to need 1.
		Assert.Equal(1, Mission.CurrentTask.neededProgress);
		Assert.Equal(0, Money);
		// Progress returns true only when it completes the current task. Before Eat is done, the
		// KillPredator call counts nothing, as the 2 restored after reload shows.
		Assert.False(Mission.Progress(TaskType.KillPredator, 1));
		Assert.True(Mission.Progress(TaskType.Eat, 1));
		Assert.False(Mission.Progress(TaskType.KillPredator, 2));
		Assert.Equal(50, Money);
		// Reloading restores the current task and its progress of 2 from prefs.
		SceneManager.LoadScene(GameScene.Index);
		Host.Step();
		Assert.Equal("Kill", Text);
		Assert.Equal(2, Mission.CurrentTask.progress);
		// Outside mission mode, progress is not counted: the call returns false and the saved 2 is
		// left as it was.
		PlayerPrefs.SetInt("MissionsMode", 0);
		SceneManager.LoadScene(GameScene.Index);
		Host.Step();
		Assert.False(Mission.Progress(TaskType.KillPredator, 1));
		Assert.Equal(2, PlayerPrefs.GetInt("Mission_Hunt_taskProgress"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WinningTheLevelCompletesTheTaskAndTheSavedLevelsLastTaskWinsTheReward()
	{
		// Saved level 1 selects the second mission, Final.
		PlayerPrefs.SetInt("currentLevel", 1);
		Play(-1, () =>
		{
			var mission = GameScene.Mission("Final", GameScene.Task(TaskType.KillBoss, 1, "Kill the boss"));
			mission.canWin = true;
			mission.winReward = 100;
			return new[] { GameScene.Mission("First", GameScene.Task(TaskType.Eat, 1, "Eat")), mission };
		});
		Assert.False(missions[0].gameObject.activeSelf);
		// Winning completes Final's KillBoss task. Money reaches 150 in all, the 100 winReward
		// plus 50, and the win screen is shown.
		GameEvents.OnWinLevel();
		Assert.Equal(150, Money);
		Assert.True(GameManager.Instance.winScreen.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheLastTaskLaunchesTheNextMissionWrappingToTheFirst()
	{
		Play(-1, () =>
		{
			var mission = GameScene.Mission("Loop", GameScene.Task(TaskType.Eat, 1, "A"), GameScene.Task(TaskType.Eat, 1, "B"));
			mission.launchNext = true;
			return new[] { mission };
		});
		// Finishing A saves task index 1.
		Mission.Progress(TaskType.Eat, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("Mission_Loop_currentTask"));
		// With launchNext and a single mission, the win starts Loop over from A and saves task 0
		// and level 0.
		GameEvents.OnWinLevel();
		Assert.Equal("A", Text);
		Assert.Same(missions[0].tasks[0], Mission.CurrentTask);
		Assert.Equal(0, PlayerPrefs.GetInt("Mission_Loop_currentTask"));
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevel"));
		// Finishing A again shows B, and money stands at 150.
		Mission.Progress(TaskType.Eat, 1);
		Assert.Equal("B", Text);
		Assert.Equal(150, Money);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AMissionWithoutTasksGeneratesThemNeverTheSameTypeTwiceInARow()
	{
		Play(-1, () =>
		{
			var mission = GameScene.Mission("Free");
			mission.availableTasksToGenerate = new[] { TaskType.Eat, TaskType.KillPredator, TaskType.KillBoss };
			return new[] { mission };
		});
		// The mission's own list, which grows as tasks are generated.
		var tasks = missions[0].tasks;
		for (int i = 1; i < 8; i++)
		{
			// Each pass completes the current generated task at once, and the next one must differ
			// in type from the one before. Seven completions pay 350, at 50 each.
			Mission.Progress(Mission.CurrentTask.type, Mission.CurrentTask.neededProgress);
			Assert.NotEqual(tasks[i - 1].type, tasks[i].type);
		}
		Assert.Same(tasks[7], Mission.CurrentTask);
		Assert.Equal(350, Money);
		var last = Mission.CurrentTask;
		// With only the last type allowed, the next task has to repeat it. The 2 s wait on
		// Task.Run fails the test if generating that task never returns.
		missions[0].availableTasksToGenerate = new[] { last.type };
		Assert.True(System.Threading.Tasks.Task.Run(() => Mission.Progress(last.type, last.neededProgress)).Wait(2000));
		Assert.Equal(last.type, Mission.CurrentTask.type);
		// Generated amounts by type: Eat needs 3 or 6, KillPredator 2, and KillBoss 1. The boss
		// task also gets a fixed name.
		foreach (var task in tasks)
		{
			if (task.type == TaskType.Eat) Assert.Contains(task.neededProgress, new[] { 3, 6 });
			else Assert.Equal(task.type == TaskType.KillPredator ? 2 : 1, task.neededProgress);
		}
		Assert.Equal("You need to defeat a boss", tasks.Find(t => t.type == TaskType.KillBoss).name);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FlashTaskTimerGeneratesATaskShowsItsTimeLeftAndExpiresIt()
	{
		Play(-1, () => new[] { Flash("Flash") });
		Host.frameTime = 0.03f; // frames that, as a device's, do not fall on whole seconds
		// At 5.5 s the first flash task shows, counting down from 1:15. At 14.5 s and 35.5 s it
		// reads 1:05 and 45, with no minutes shown below one. By 81.5 s, past 5 s plus 75 s, the
		// task has expired, and the text, the time and CurrentTask are cleared.
		Host.Run(5.5f);
		Assert.Equal("Find a female", Text);
		Assert.Equal("1:15", UIController.Instance.missionTime.text);
		Host.Run(9);
		Assert.Equal("1:05", UIController.Instance.missionTime.text);
		Host.Run(21);
		Assert.Equal("45", UIController.Instance.missionTime.text);
		Host.Run(46);
		Assert.Equal("", Text);
		Assert.Null(Mission.CurrentTask);
		Assert.Equal("", UIController.Instance.missionTime.text);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AfterTheLastTaskFlashTasksStartAndRestartGoesBackToTheAuthoredTasks()
	{
		Play(-1, () => new[] { Flash("Flash", GameScene.Task(TaskType.Eat, 1, "A")) });
		var controller = MissionManager.Instance.tasksController;
		// Completing the only authored task leaves no current task and starts the controller. Six
		// seconds later it has added a flash task as a second list entry.
		Mission.Progress(TaskType.Eat, 1);
		Assert.Null(Mission.CurrentTask);
		Assert.Equal("", Text);
		Assert.True(controller.Active);
		Host.Run(6);
		Assert.Equal("Find a female", Text);
		Assert.Equal(2, missions[0].tasks.Count);
		// Restart stops the controller, drops the generated task and saves generateMissions as 0.
		MissionManager.Instance.Restart();
		Assert.False(controller.Active);
		Assert.Single(missions[0].tasks);
		Assert.Equal(0, PlayerPrefs.GetInt("generateMissions"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PlayersDeathResetsTheMission()
	{
		Play(-1, () =>
		{
			var mission = GameScene.Mission("Hunt", GameScene.Task(TaskType.Eat, 1, "A"), GameScene.Task(TaskType.Eat, 2, "B"), GameScene.Task(TaskType.Eat, 2, "C"));
			mission.resetOnDeath = true;
			return new[] { mission };
		});
		// A is done and B has 1 of 2, saved as taskProgress 1.
		Mission.Progress(TaskType.Eat, 1);
		Mission.Progress(TaskType.Eat, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("Mission_Hunt_taskProgress"));
		// Death with resetOnDeath clears the task index and progress, both in prefs and in the
		// mission, and brings A back as the current task.
		player.GetAbility<Health>().ApplyDamage(1000, false, false);
		Assert.Equal(0, PlayerPrefs.GetInt("Mission_Hunt_currentTask"));
		Assert.Equal(0, PlayerPrefs.GetInt("Mission_Hunt_taskProgress"));
		Assert.Equal(0, missions[0].currentTask);
		Assert.Equal(0, missions[0].tasks[1].progress);
		Assert.Same(missions[0].tasks[0], Mission.CurrentTask);
		Assert.Equal("A", Text);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PlayersDeathStopsTheFlashTaskTimer()
	{
		Play(-1, () => new[] { Flash("Flash") });
		// After death no flash task is generated, even after 10 s, twice the gap between tasks.
		player.GetAbility<Health>().ApplyDamage(1000, false, false);
		Host.Run(10);
		Assert.Null(Mission.CurrentTask);
		Assert.Equal("", Text);
	}
}
