/*
 * Tests animal groups, young ones, ages, spawning and map marks, each in a scene built in code.
 * Scene turns on missions mode and makes the Doe, Cub and map mark prefabs before Load. It then
 * builds the player with group, breed, grab and attack buttons, one mission with a task of the
 * given type, and GamePrefabs pointing at those prefabs. Breed saves a female ally in PlayerPrefs,
 * loads a scene with a home, and presses breed. Feed brings meat to the mouth and clicks grab
 * twice to grab and release it. AgeScene adds ages, a skin, a camera rig and a second mission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GroupTests : GameTest
{
	/// <summary>
	/// Set by the scene build and read by the helpers; xUnit makes a new instance for each test.
	/// </summary>
	Player player;
	GetAllysAbility group;
	MakeChildAbility breed;
	GrabAbility grab;
	GamePrefabs prefabs;
	Transform assets;
	MissionManager missions;

	/// <summary>
	/// The game manager's info text, where group messages are shown.
	/// </summary>
	static string Info { get { return GameManager.Instance.infoText.text; } }

	/// <summary>The player with group, breed, grab and attack buttons, a mission of one task, the prefabs
	/// of allies, young ones and map marks; more adds the test's own objects.</summary>
	void Scene(TaskType task, Action<Transform> more = null)
	{
		PlayerPrefs.SetInt("MissionsMode", 1);
		// The prefabs hang under this root and are made before Load, outside the builder that
		// reloads run again.
		assets = Host.Prefab("Assets").transform;
		var doe = Bot("Doe", Vector3.zero, assets, typeof(AllyAbility)).gameObject;
		var cub = Bot("Cub", Vector3.zero, assets, typeof(AllyAbility), typeof(ChildAbility)).gameObject;
		var mark = GameScene.Object("Mark", assets);
		GameScene.Object("Mesh", mark.transform).AddComponent<MeshRenderer>();
		var particles = GameScene.Object("Particles", assets);
		Load(() =>
		{
			var canvas = GameScene.Object("Canvas").transform;
			GameScene.Ground();
			GameScene.GameManager(canvas);
			GameScene.UIController(canvas);
			player = GameScene.Player(canvas);
			var trigger = player.GetComponentInChildren<PlayerTriggerCollider>();
			group = Button<GetAllysAbility>(canvas);
			group.triggerCollider = trigger;
			breed = Button<MakeChildAbility>(canvas);
			breed.triggerCollider = trigger;
			breed.effectCamera = GameScene.Object("EffectCamera");
			breed.childsTimerBar = GameScene.Add<StatBar>("ChildsTimer", canvas);
			grab = Button<GrabAbility>(canvas);
			grab.triggerCollider = trigger;
			grab.mouth = GameScene.Object("Mouth", player.transform, Vector3.forward).transform;
			grab.buttonImage = grab.button.GetComponent<Image>();
			Button<AttackAbility>(canvas);
			// A single task of the given type, named after that type.
			missions = GameScene.MissionManager(GameScene.Mission("Mission", GameScene.Task(task, 3, task.ToString())));
			prefabs = GameScene.Prefabs();
			prefabs.allys = new[] { doe };
			prefabs.childBot = cub;
			prefabs.mapMark = mark;
			prefabs.makeChildParticles = particles;
			more?.Invoke(canvas);
		});
	}

	T Button<T>(Transform canvas) where T : ActiveAbility
	{
		var ability = GameScene.Ability<T>(player);
		ability.button = GameScene.Button(typeof(T).Name, canvas);
		ability.button.onClick.AddListener(ability.Act);
		return ability;
	}

	/// <summary>A bot as the prefabs hold it: moving, path finding, health and the given abilities.</summary>
	static Bot Bot(string name, Vector3 at, Transform parent, params Type[] abilities)
	{
		var bot = GameScene.Creature<Bot>(name, at, parent);
		// Every bot is tagged ally, including the bears and boars that tests place; the boss test
		// retags its bear as food.
		bot.tag = "ally";
		GameScene.Ability<MoveAbility>(bot);
		GameScene.Ability<PathFindAbility>(bot);
		GameScene.Stat<Health>(bot);
		// Each extra ability sits on its own child named after its type, where
		// GetComponentInChildren finds it.
		foreach (var type in abilities) GameScene.Object(type.Name, bot.transform).AddComponent(type);
		return bot;
	}

	/// <summary>A saved female ally (and grown young ones), home in reach, three pieces of meat away; the breed button pressed.</summary>
	void Breed(TaskType task, int grownYoung = 0)
	{
		// One saved ally plus the grown young. childsCount says how many of the saved allies are
		// grown young ones, so with grownYoung 1 the doe is the only adult.
		PlayerPrefs.SetInt("alliesCount", 1 + grownYoung);
		PlayerPrefs.SetInt("childsCount", grownYoung);
		Scene(task, c =>
		{
			// Home is in reach just ahead of the player. The three pieces of meat lie 20 units
			// off, out of reach, for Feed to fetch.
			var home = GameScene.Object("Home", null, new Vector3(0, 0, 1.5f));
			home.tag = "Home";
			GameScene.Box(home, Vector3.one);
			var meat = GameScene.FoodPrefab();
			for (int i = 0; i < 3; i++) Object.Instantiate(meat, new Vector3(20, 0.5f, 0), Quaternion.identity).tag = "food";
		});
		// Two steps let the saved allies spawn before the breed press.
		Host.Step(2);
		breed.button.onClick.Invoke();
	}

	/// <summary>The young in reach; each time meat is brought in reach, grabbed and released.</summary>
	void Feed(int times)
	{
		// The player goes to the origin facing +z, and every young one stands just ahead of it at
		// z 1.5.
		player.transform.position = Vector3.zero;
		player.transform.rotation = Quaternion.identity;
		foreach (var young in Object.FindObjectsOfType<ChildAbility>()) young.animal.transform.position = new Vector3(0, 0, 1.5f);
		// Indexed from the start for each call, so there must be at least times pieces of food.
		var meat = Object.FindObjectsOfType<Food>();
		for (int i = 0; i < times; i++)
		{
			// Each piece is put at the mouth position, (0, 0.5, 1) from the origin. The first
			// click grabs it and the second feeds the young one in reach.
			meat[i].transform.position = new Vector3(0, 0.5f, 1);
			Host.Step(2);
			grab.button.onClick.Invoke();
			grab.button.onClick.Invoke();
			Host.Step(2);
		}
	}

	/// <summary>
	/// Set only by AgeScene.
	/// </summary>
	AgeAbility age;
	Transform rigCamera;
	Material skin;
	Mission next;
	AgeAbility elder;

	/// <summary>The player with ages (young without grab, adult also without eat, old), a skin, the camera
	/// rig scaled by age, a mission per age, and an elder bot with ages of its own.</summary>
	void AgeScene()
	{
		Scene(TaskType.GrowUp, c =>
		{
			var skins = GameScene.Ability<CustomizeMaterialAbility>(player);
			skins.materials = new[] { new Material(), skin = new Material() };
			skins.selected = 1;
			skins.renderers = new Renderer[] { player.GetComponentInChildren<MeshRenderer>() };
			age = GameScene.Ability<AgeAbility>(player);
			// Young: half scale, ×0.5 stats, no grab. Adult: scale 1, ×1.5, no grab or eat. Old:
			// scale 2, ×2, everything on.
			age.ages = new List<Age> { Age(0.5f, 0.5f, "GrabAbility"), Age(1, 1.5f, "GrabAbility", "EatAbility"), Age(2, 2) };
			var rig = GameScene.Add<CameraRigAgeScaler>("CameraRig");
			rig.ageAbility = age;
			// The camera is the object the rig scales by the player's age.
			rigCamera = rig.objectToScale = GameScene.Object("Camera", rig.transform).transform;
			// The mission that should follow Mission, placed under the mission manager.
			next = GameScene.Mission("Adult", GameScene.Task(TaskType.Eat, 3, "Eat as an adult"));
			next.transform.SetParent(missions.transform, false);
			// The elder stands 30 units off, with two ages of its own and only the skin material.
			var bot = Bot("Elder", new Vector3(30, 0, 0), null, typeof(CustomizeMaterialAbility), typeof(AgeAbility));
			bot.GetComponentInChildren<CustomizeMaterialAbility>().materials = new[] { skin };
			elder = bot.GetComponentInChildren<AgeAbility>();
			elder.ages = new List<Age> { Age(1, 1), Age(2, 2) };
		});
		Host.Step(1);
	}

	/// <summary>
	/// An age asset with its scale, its stats multiplier and the names of the ability types it
	/// deactivates.
	/// </summary>
	static Age Age(float scale, float stats, params string[] off)
	{
		var age = ScriptableObject.CreateInstance<Age>();
		age.scale = scale;
		age.statsMultiplier = stats;
		age.abilitiesTypesToDeactivate = off;
		return age;
	}

	[Fact]
	public void GroupButtonRecruitsTheAnimalInReachAndTheNextSceneRespawnsIt()
	{
		Bot bot = null;
		Scene(TaskType.GetAllyToAGroup, c => bot = Bot("Doe", new Vector3(0, 0, 2.5f), null, typeof(AllyAbility)));
		Host.Step(2);
		var doe = bot.GetAbility<AllyAbility>();
		// At 85 units the doe is out of reach, so this press recruits no one.
		bot.transform.position = Vector3.right * 85;
		Host.Step();
		group.button.onClick.Invoke();
		Assert.False(doe.isAlly);
		bot.transform.position = new Vector3(0, 0, 2.5f);
		Host.Step();
		group.button.onClick.Invoke();
		Assert.True(doe.isAlly);
		// Recruiting makes the doe follow the player, saves alliesCount 1, shows the message and
		// counts one task step.
		Assert.Equal(player.transform, doe.GetAbility<PathFindAbility>().target);
		Assert.Equal(doe, Assert.Single(group.allies));
		Assert.Equal(1, PlayerPrefs.GetInt("alliesCount"));
		Assert.Equal("You've got a new animal in your group!", Info);
		Assert.Equal(1, Mission.CurrentTask.progress);
		// The doe follows to within 4 units of the moved player in 3 s.
		player.transform.position = new Vector3(5, 0, 0);
		Host.Run(3);
		Assert.True(Vector3.Distance(doe.transform.position, player.transform.position) < 4);
		// The reload runs the registered builder again, which reassigns player and group. The
		// group now holds a Doe clone respawned from the saved count.
		SceneManager.LoadScene(GameScene.Index);
		Host.Step(1);
		var ally = Assert.Single(group.allies);
		Assert.Equal("Doe(Clone)", ally.animal.name);
		Assert.True(ally.isAlly);
		Assert.Equal(player.transform, ally.GetAbility<PathFindAbility>().target);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AtHomeWithAFemaleTheBreedButtonMakesYoungThatGrowWhenFedThreeTimesAndStayGrown()
	{
		Breed(TaskType.MakeAChild);
		// The breed press moves the player to (0, 0, -10.5).
		Assert.Equal(new Vector3(0, 0, -10.5f), player.transform.position);
		Assert.True(breed.effectCamera.activeSelf);
		Assert.False(breed.button.gameObject.activeSelf);
		// At 3.1 s the screen is faded to black and no young exist yet.
		Host.Run(3.1f);
		Assert.Equal(Color.black, UIController.Instance.fadeImage.color);
		Assert.Empty(Object.FindObjectsOfType<ChildAbility>());
		// By 6.1 s two young are born and the mother has left the group, so alliesCount is 0. 100
		// money is paid, one task step is counted and the feeding timer bar appears.
		Host.Run(3);
		var young = Object.FindObjectsOfType<ChildAbility>();
		Assert.Equal(2, young.Length);
		Assert.Empty(group.allies);
		Assert.Equal(0, PlayerPrefs.GetInt("alliesCount"));
		Assert.Equal(100, GameManager.Instance.Money);
		Assert.Equal(1, Mission.CurrentTask.progress);
		Assert.False(breed.effectCamera.activeSelf);
		Assert.True(breed.childsTimerBar.gameObject.activeSelf);
		// Two feedings leave the young as they are; the third grows them all. Their ChildAbility
		// objects are hidden, breed's deactivators are cleared, scale is 1 and two grown children
		// are saved.
		Feed(2);
		Assert.True(young[0].gameObject.activeSelf);
		Feed(1);
		Assert.All(young, y => Assert.False(y.gameObject.activeSelf));
		Assert.Empty(breed.deactivators);
		Assert.All(young, y => Assert.Equal(Vector3.one, y.animal.transform.localScale));
		Assert.Equal(2, PlayerPrefs.GetInt("grownChildsCount"));
		// With no young left to feed, this feeding drops the food, which stays at y 0.
		Feed(1);
		Assert.Equal(0, Object.FindObjectsOfType<Food>()[0].transform.position.y);
		var at = young[1].animal.transform.position;
		// After the reload both grown ones respawn as Cub clones at scale 1, one of them at its
		// saved position.
		SceneManager.LoadScene(GameScene.Index);
		Host.Step(1);
		var grown = Array.FindAll(Object.FindObjectsOfType<Bot>(), b => b.name == "Cub(Clone)");
		Assert.Equal(2, grown.Length);
		Assert.Contains(grown, b => b.transform.position == at && b.transform.localScale == Vector3.one);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheMotherIsAFemaleOfTheGroupNotAGrownYoungOne()
	{
		// One grown young is saved beside the doe. After breeding, the grown cub is the one left
		// in the group, so the doe was the mother.
		Breed(TaskType.MakeAChild, 1);
		Host.Run(6.1f);
		Assert.Equal("Cub(Clone)", Assert.Single(group.allies).animal.name);
		Assert.Equal(100, GameManager.Instance.Money);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GrowingStepsToTheNextAgeWithItsScaleAbilitiesStatsSkinCameraAndMission()
	{
		AgeScene();
		var body = player.GetComponentInChildren<MeshRenderer>();
		// Young age: half scale for the player and the camera, and grab is held off by the age.
		Assert.Equal(Vector3.one * 0.5f, player.transform.localScale);
		Assert.Equal(Vector3.one * 0.5f, rigCamera.localScale);
		Assert.Contains(age, grab.deactivators);
		// The body gets a different material first, so the assert below shows the selected skin
		// being put back.
		body.material = new Material();
		// Grow steps to the adult age: scale 1, eat also off, 1.5 on health, speed and damage.
		// Growing completes the GrowUp task, saving its progress of 1, and moves on to the Adult
		// mission.
		age.Grow();
		Assert.Equal(1, age.selected);
		Assert.Equal(Vector3.one, player.transform.localScale);
		Assert.Equal(Vector3.one, rigCamera.localScale);
		Assert.Contains(age, grab.deactivators);
		Assert.Contains(age, player.GetAbility<EatAbility>().deactivators);
		Assert.Equal(1.5f, player.GetAbility<Health>().maxValueMultiplier);
		Assert.Equal(1.5f, player.GetAbility<MoveAbility>().speedMultiplyer);
		Assert.Equal(1.5f, player.GetAbility<AttackAbility>().damageMultiplier);
		Assert.Same(skin, body.sharedMaterial);
		Assert.Equal(1, PlayerPrefs.GetInt("Mission_Mission_taskProgress"));
		Assert.Same(next, missions.currentMission);
		Assert.Equal("Eat as an adult", UIController.Instance.missionText.text);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BotTurnsTowardsItsPathTargetWalksThereAndLooksAtIt()
	{
		Bot boar = null;
		Transform goal = null;
		Scene(TaskType.Eat, c =>
		{
			// The boar faces +x while its goal lies 6 units along +z, to its left. It is expected
			// to set off with moveDirection.x below -0.9.
			boar = Bot("Boar", new Vector3(10, 0, 0), null);
			boar.transform.rotation = Quaternion.Euler(0, 90, 0);
			goal = GameScene.Object("Goal", null, new Vector3(10, 0, 6)).transform;
			boar.GetComponentInChildren<PathFindAbility>().target = goal;
			boar.mustLookOnTarget = true;
		});
		Host.Step(2);
		var move = boar.GetAbility<MoveAbility>();
		Assert.True(move.moveDirection.x < -0.9f);
		// Within 8 s it stops at most 2.1 units from the goal.
		Host.Run(8);
		Assert.True(Vector3.Distance(boar.transform.position, goal.position) <= 2.1f);
		Assert.Equal(Vector3.zero, move.moveDirection);
		// With mustLookOnTarget, the boar turns round to face a goal put behind it without moving,
		// so the positions match exactly.
		goal.position = boar.transform.position - boar.transform.forward;
		Host.Step(2);
		Assert.True(goal.position == boar.transform.position + boar.transform.forward);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WorldItemsAreSpawnedAndRespawnedAndABossIsSpecialFood()
	{
		GamePrefabs.GameItem meat = null, bone = null;
		Scene(TaskType.Eat, c =>
		{
			var points = GameScene.Object("MeatPoints");
			// Three points at x 20, 25 and 30. spawnAll false with spawnCount 2 fills two of them,
			// and keepCount refills what is lost.
			for (int i = 0; i < 3; i++) GameScene.Object("Point", points.transform, new Vector3(20 + 5 * i, 0.5f, 0));
			prefabs.items.Add(meat = new GamePrefabs.GameItem { name = "Meat", tag = "food", items = new[] { GameScene.FoodPrefab().gameObject }, pointsContainer = points.transform, spawnAll = false, spawnCount = 2, keepCount = true });
			// The bear has BossAbility and is tagged food, which makes it the special food piece.
			Bot("Bear", new Vector3(0, 0, 2.5f), null, typeof(BossAbility)).tag = "food";
			(bone = GameScene.Prefabs(("food", GameScene.FoodPrefab("Bone").gameObject, new[] { new Vector3(-20, 0.5f, 0) })).items[0]).keepCount = true;
		});
		Host.Step(2);
		Assert.Equal(2, meat.container.childCount);
		Assert.All(meat.container.Childs(), m => Assert.Equal("food", m.tag));
		// The three x values sum to 75, so this is the x of the one point left free.
		var free = 75 - meat.container.GetChild(0).position.x - meat.container.GetChild(1).position.x;
		// Both destroyed items are refilled by keepCount, the meat onto the free point.
		Object.Destroy(meat.container.GetChild(1).gameObject);
		Object.Destroy(bone.container.GetChild(0).gameObject);
		Host.Step(3);
		Assert.Equal(1, bone.container.childCount);
		Assert.Equal(2, meat.container.childCount);
		Assert.Equal(free, meat.container.GetChild(1).position.x);
		// The player eats the bear in front of it, which pays 200.
		player.GetAbility<EatAbility>().button.onClick.Invoke();
		Host.Run(2);
		Assert.Equal(200, GameManager.Instance.Money);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OnlyLivingFreeSameSideAnimalsJoinAndTheGroupIsCappedByLevel()
	{
		var bots = new List<Bot>();
		Scene(TaskType.FindFemale, c =>
		{
			// Six does 0.3 apart, from x -0.75 to 0.75, all in reach.
			for (int i = 0; i < 6; i++) bots.Add(Bot("Doe", new Vector3(i * 0.3f - 0.75f, 0, 2.5f), null, typeof(AllyAbility)));
			// Bot 2 is an enemy, bot 3 is dead, bot 4 has its ally ability deactivated and bot 5
			// is already an ally.
			bots[2].side = Animal.Side.Enemie;
		});
		bots[3].GetAbility<Health>().Value = 0;
		bots[4].GetAbility<AllyAbility>().AddDeactivator(player);
		bots[5].GetAbility<AllyAbility>().isAlly = true;
		Host.Step(2);
		// At level 0 the group holds one animal, and the second press only shows the upgrade
		// message.
		group.button.onClick.Invoke();
		group.button.onClick.Invoke();
		Assert.Equal("Upgrade your group ability in shop to get more animals!", Info);
		Assert.Single(group.allies);
		// At level 9 the does that qualify join. Bots 0 and 1 are recruited, bot 5 stays an ally,
		// and bots 2 to 4 never join. That gives two saved allies and two task steps.
		group.level = 9;
		for (int i = 0; i < 5; i++) group.button.onClick.Invoke();
		Assert.Equal(new[] { true, true, false, false, false, true }, bots.Select(b => b.GetAbility<AllyAbility>().isAlly).ToArray());
		Assert.Equal(2, PlayerPrefs.GetInt("alliesCount"));
		Assert.Equal(2, Mission.CurrentTask.progress);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SavedGroupRespawnsAdultsRebindsYoungAndRecruitedGrownYoungCountAsChildren()
	{
		// Three saved allies, one of them young, plus one grown young saved by position, in reach
		// of the player.
		PlayerPrefs.SetInt("alliesCount", 3);
		PlayerPrefs.SetInt("childsCount", 1);
		PlayerPrefs.SetInt("grownChildsCount", 1);
		PlayerPrefs.SetString("grownChild_0", "(0.00, 0.00, 2.50)");
		Scene(TaskType.GetChildToAGroup);
		Host.Step(2);
		// Two adult does and the young cub respawn, all following the player.
		Assert.Equal(new[] { "Doe(Clone)", "Doe(Clone)", "Cub(Clone)" }, group.allies.Select(a => a.animal.name).ToArray());
		Assert.All(group.allies, a => Assert.Equal(player.transform, a.GetAbility<PathFindAbility>().target));
		// Recruiting the grown one makes it a child of the group: 4 allies, childsCount 2,
		// grownChildsCount 0 and one task step.
		group.level = 9;
		group.button.onClick.Invoke();
		Assert.Equal(4, group.allies.Count);
		Assert.Equal(4, PlayerPrefs.GetInt("alliesCount"));
		Assert.Equal(2, PlayerPrefs.GetInt("childsCount"));
		Assert.Equal(0, PlayerPrefs.GetInt("grownChildsCount"));
		Assert.Equal(1, Mission.CurrentTask.progress);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void YoungNotFedInTimeAllStarveAndTheirMotherIsLost()
	{
		Breed(TaskType.MakeAChild);
		// Set on the prefab after the press but before birth at about 6 s, so the young are born
		// with a starve time of 5 s.
		prefabs.childBot.GetComponentInChildren<ChildAbility>(true).starveTime = 5;
		// The feeding happens at about 9 s. The young are still alive 3 s later, though more than
		// 5 s have passed since birth, so feeding restarts their time. 2.5 s later, more than 5 s
		// after the feeding, they have all starved.
		Host.Run(9);
		Feed(1);
		Host.Run(3);
		var young = Object.FindObjectsOfType<ChildAbility>();
		Assert.Equal(2, young.Length);
		Host.Run(2.5f);
		Assert.Equal("All your childs starved to death.", Info);
		Assert.Empty(Object.FindObjectsOfType<ChildAbility>());
		// Starved young have zero health and the doe clone is gone. The timer bar is hidden, and
		// the task progress, saved too, is back at 0.
		Assert.All(young, y => Assert.Equal(0, y.animal.GetAbility<Health>().Value));
		Assert.DoesNotContain(Object.FindObjectsOfType<Bot>(), b => b.name == "Doe(Clone)");
		Assert.False(breed.childsTimerBar.gameObject.activeSelf);
		Assert.Equal(0, Mission.CurrentTask.progress);
		Assert.Equal(0, PlayerPrefs.GetInt("Mission_Mission_taskProgress"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AgesReplaceTheMultiplierReleaseOldAbilitiesAndWrapAndOnlyThePlayersGrowthCounts()
	{
		AgeScene();
		// The elder's growth counts for nothing: no progress and no mission change.
		elder.Grow();
		Assert.Equal(0, Mission.CurrentTask.progress);
		Assert.NotSame(next, missions.currentMission);
		// Two grows reach old age, which releases grab and eat. The health multiplier is 2, set
		// rather than multiplied by the earlier 1.5.
		age.Grow();
		age.Grow();
		Assert.DoesNotContain(age, grab.deactivators);
		Assert.DoesNotContain(age, player.GetAbility<EatAbility>().deactivators);
		Assert.Equal(2, player.GetAbility<Health>().maxValueMultiplier);
		// One more grow wraps to the first age: half scale, with grab off again.
		age.Grow();
		Assert.Equal(0, age.selected);
		Assert.Equal(Vector3.one * 0.5f, player.transform.localScale);
		Assert.Contains(age, grab.deactivators);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BotManagerSpawnsBotsInItsRingOncePerPointAndRespawnsAroundThePlayer()
	{
		BotManager manager = null;
		Scene(TaskType.Eat, c =>
		{
			prefabs.bots = new[] { Bot("Boar", Vector3.zero, assets) };
			manager = GameScene.Add<BotManager>("BotManager");
			manager.minBotSpawnDistance = 10;
			manager.maxBotSpawnDistance = 20;
			manager.allysCount = 2;
			manager.wayPointsContainer = GameScene.Object("WayPoints").transform;
			// With the player at the origin, only the points at 15 and -15 lie between 10 and 20
			// away; 5 is too close and 30 and 115 are too far.
			foreach (var z in new[] { 5, 15, -15, 30, 115 }) GameScene.Object("Point", manager.wayPointsContainer, new Vector3(0, 0, z));
			manager.allysPointsContainer = GameScene.Object("AllyPoints").transform;
			GameScene.Object("Point", manager.allysPointsContainer, new Vector3(50, 0, 0));
		});
		Host.Step(2);
		// Bots stand on the two points in range, each recorded once, and two does spawn near the
		// single ally point at x 50.
		Assert.Equal(new[] { -15f, 15f }, manager.bots.Select(b => b.transform.position.z).OrderBy(z => z).ToArray());
		Assert.Equal(2, manager.spawnedTransforms.Count);
		var allies = Object.FindObjectsOfType<Bot>().Where(b => b.name == "Doe(Clone)").ToArray();
		Assert.Equal(2, allies.Length);
		Assert.All(allies, a => Assert.True(Vector3.Distance(a.transform.position, new Vector3(50, 0, 0)) < 3));
		// At z 100 only the point at 115, 15 away, is in range: the old bots go and a single boar
		// spawns there.
		player.transform.position = new Vector3(0, 0, 100);
		Host.Run(0.5f);
		Assert.Equal(115, Assert.Single(manager.bots).transform.position.z);
		Assert.Equal(manager.bots[0].spawnPoint, Assert.Single(manager.spawnedTransforms));
		Assert.Single(Object.FindObjectsOfType<Bot>(), b => b.name == "Boar(Clone)");
		// At z 1000 no point is in range and the spawned list empties.
		player.transform.position = new Vector3(0, 0, 1000);
		Host.Run(0.5f);
		Assert.Empty(manager.spawnedTransforms);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MapMarksShowAlliesYellowYoungAlliesGreenAndBossesRed()
	{
		// Two saved allies, one of them young.
		PlayerPrefs.SetInt("alliesCount", 2);
		PlayerPrefs.SetInt("childsCount", 1);
		Bot bear = null, boar = null;
		Scene(TaskType.Eat, c =>
		{
			bear = Bot("Bear", new Vector3(30, 0, 0), null, typeof(BossAbility));
			boar = Bot("Boar", new Vector3(40, 0, 0), null);
		});
		Host.Step(1);
		var marked = group.allies.Select(a => a.animal).Append(bear).ToArray();
		// Adult ally yellow, young ally green, boss red, each mark under the game manager's
		// container. The plain boar gets no mark.
		Assert.Equal(new[] { Color.yellow, Color.green, Color.red }, marked.Select(b => b.mapMark.GetComponentInChildren<Renderer>().material.color).ToArray());
		Assert.All(marked, b => Assert.Equal(GameManager.Instance.mapMarksContainer, b.mapMark.transform.parent));
		Assert.Null(boar.mapMark);
		Assert.Empty(Host.errors);
	}
}
