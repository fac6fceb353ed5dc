/*
 * Keeps one child Mission active at a time and routes level wins to it by subscribing its
 * CompleteCurrentTask to GameEvents.OnWinLevel. Start must run before the other methods, because
 * it fills levels and sets currentMission. Start picks the mission from the saved "currentLevel",
 * or from the age ability's selection when the player has one. Age growth, NextMission and
 * SetMission swap the subscription and the active object, store the new index and clear the
 * "generateMissions" flag. Restart and Reset act only when the saved "MissionsMode" flag enabled
 * mission mode.
 */
using UnityEngine;
using System;

public class MissionManager : MonoBehaviour 
{ 
	static MissionManager instance;
	public TasksController tasksController;

    /// <summary>
    /// GetTemplateTask searches these in order, and the first entry of a given type wins.
    /// </summary>
    public Task[] templateTasks;

    private int currentLevel;
    [HideInInspector]
    public Mission[] levels;

    /// <summary>
    /// The first read looks up the scene and caches the result, and it stays null if no
    /// MissionManager exists.
    /// </summary>
    public static MissionManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<MissionManager>();
                
            }
			return instance;
		}
	}

    public Mission currentMission { get; private set; }
    public bool missionMode { get; private set; }

    public Action<Task> onTaskComplete;

    private bool isOneAge;

    void Start() {

        // A missing key reads as 0, so mission mode is off until some nonzero value is saved.
        missionMode = PlayerPrefs.GetInt("MissionsMode") != 0;


        if (missionMode) {

            if (tasksController == null)
                tasksController = GetComponent<TasksController>();

            if (tasksController != null)
            {
                tasksController.Init();
            }
        }

		// This overload collects Mission components only on active objects, in hierarchy order,
		// and that order defines the level indices.
		levels = GetComponentsInChildren<Mission>();

        currentLevel = PlayerPrefs.GetInt("currentLevel");

        // When the ability exists, its selected age overrides the saved level. Player.Instance
        // must already exist at this point.
        var ageAbility = Player.Instance.GetAbility<AgeAbility>();
        if (ageAbility != null)
        {
            currentLevel = ageAbility.selected;
            ageAbility.Grew += OnGrow;
            if (ageAbility.ages.Count <= 1)
            {
                isOneAge = true;
            }
        }
        else
        {
            isOneAge = true;
        }



        // The index is not wrapped here, so it must be below levels.Length. For example, with
        // currentLevel 2 and four levels, only index 2 stays active.
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].Initialize();
            levels[i].gameObject.SetActive(i == currentLevel);
        }

        currentMission = levels[currentLevel];
        currentMission.Activate();
        // Each switch and OnDestroy remove this handler again, so only the current mission
        // receives wins.
        GameEvents.OnWinLevel += currentMission.CompleteCurrentTask;

    }

    private void OnGrow(AgeAbility ageAbility)
    {
        Debug.Log("Возраст изменен! Смена миссии");

        //Сложность для прошлой миссии растет с каждой пройденной миссией (с каждым возрастом)
        if (currentMission.questsLineCompleted)
        {
            // The difficulty is stored per mission name and defaults to 1, so the first completed
            // quest line stores 2.
            PlayerPrefs.SetInt("Mission_" + currentMission.name + "_difficulty",
                PlayerPrefs.GetInt("Mission_" + currentMission.name + "_difficulty", 1) + 1);
        }

        // The mission follows the new age index, and an index past the end wraps to 0.
        SetMission(ageAbility.selected);

    }

    // Перезапуск мисси
    public void Restart()
    {

        if (missionMode)
        {

            if (tasksController)
                tasksController.Active = false;

            // This acts on the Mission class's static Instance, not on currentMission.
            Mission.Instance.Restart();

            PlayerPrefs.SetInt("generateMissions", 0);

        }

    }


    public void Reset()
    {

        if (missionMode)
        {

            if (tasksController)
                tasksController.Active = false;

            // Reset clears each task's progress and zeroes the saved task index and progress, so
            // Activate starts again from the first task.
            for (int i = 0; i < Mission.Instance.tasks.Count; i++)
            {
                Mission.Instance.tasks[i].ResetProgress();
            }

            Mission.Instance.currentTask = 0;
            PlayerPrefs.SetInt("Mission_" + Mission.Instance.name + "_currentTask", 0);
            PlayerPrefs.SetInt("Mission_" + Mission.Instance.name + "_taskProgress", 0);
            Mission.Instance.Activate();

            PlayerPrefs.SetInt("generateMissions", 0);

        }

    }


    // Развернуть миссии заново
    public void NextMission()
    {

        // This reads the saved level, and the local variable hides the field. For example, with
        // three levels and a saved 2, it becomes 3 and wraps to 0.
        int currentLevel = PlayerPrefs.GetInt("currentLevel") + 1;

        if (currentLevel >= levels.Length)
        {
            currentLevel = 0;
        }

        // The handler is detached before the swap, so the old mission stops receiving wins.
        GameEvents.OnWinLevel -= currentMission.CompleteCurrentTask;

        currentMission.gameObject.SetActive(false);
        levels[currentLevel].gameObject.SetActive(true);

        currentMission = levels[currentLevel];

        PlayerPrefs.SetInt("generateMissions", 0);

        if (tasksController)
            tasksController.Active = false;

        // Initialize is called here, while SetMission calls Restart before Activate.
        currentMission.Initialize();

        currentMission.Activate();

        GameEvents.OnWinLevel += currentMission.CompleteCurrentTask;

        PlayerPrefs.SetInt("currentLevel", currentLevel);

    }

    public void SetMission(int index)
    {

        // Only the upper bound is wrapped, so the index must not be negative.
        if (index >= levels.Length)
        {
            index = 0;
        }

        GameEvents.OnWinLevel -= currentMission.CompleteCurrentTask;

        currentMission.gameObject.SetActive(false);
        levels[index].gameObject.SetActive(true);

        currentMission = levels[index];
        currentLevel = index;

        GameEvents.OnWinLevel += currentMission.CompleteCurrentTask;

        PlayerPrefs.SetInt("generateMissions", 0);

        if (tasksController)
            tasksController.Active = false;

        currentMission.Restart();

        currentMission.Activate();

        PlayerPrefs.SetInt("currentLevel", index);

    }

    public void TaskComplete(Task task)
    {
        // Completion is only forwarded to any subscribers, and nothing happens when none are
        // attached.
        if (onTaskComplete != null)
        {
            onTaskComplete(task);
        }
    }

    public Task GetTemplateTask(TaskType type)
    {
        for (int i = 0; i < templateTasks.Length; i++)
        {
            if (type == templateTasks[i].type)
            {
                return templateTasks[i];
            }
        }
        // When no template has the requested type, the result is null.
        return null;
    }

    public void OnDestroy()
    {
        GameEvents.OnWinLevel -= currentMission.CompleteCurrentTask;
    }
}
