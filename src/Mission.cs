/*
 * Runs one mission's task list and keeps the current index and progress in PlayerPrefs keys built
 * from the object's name. Initialize must run before Activate: it captures the authored tasks and
 * their needed amounts, and a shared generateMissions flag decides whether tasks come from the
 * authored list or are generated one at a time. Progress reports go through the static Progress to
 * the manager's current mission. There TaskProgress saves them, and on completion NextTask
 * advances, wins, hands over to the next mission, switches to flash tasks or generates another
 * task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCore;

public class Mission : MonoBehaviour
{
    private static Mission instance;
    /// <summary>
    /// Does not use the instance field; it returns whichever mission MissionManager holds as
    /// current, or null when there is no manager.
    /// </summary>
    public static Mission Instance
    {
        get
        {
            if (MissionManager.Instance != null) return MissionManager.Instance.currentMission;
            return null;
        }
    }

    /// <summary>
    /// Outside mission mode, reports are dropped; true means this report completed the current
    /// task.
    /// </summary>
    public static bool Progress(TaskType progressType, int count)
    {
        if (MissionManager.Instance != null && MissionManager.Instance.missionMode)
        {
            return MissionManager.Instance.currentMission.TaskProgress(progressType, count);
        }
        return false;
    }

    public bool resetOnDeath;
    public bool useFlashTasks;
    public bool launchNext;
    public bool canWin;
    public int winReward;

    [ReadOnly]
    public bool generate;
    [ReadOnly]
    public bool questsLineCompleted;

    [ReadOnly]
    public int currentTask;
    public TaskType[] availableTasksToGenerate;
    /// <summary>
    /// Static, so one value is shared by all missions; null means no task is active while flash
    /// tasks wait for a type.
    /// </summary>
    public static Task CurrentTask;
    public List<Task> tasks;

    [NonSerialized]
    private bool initialized;
    private List<Task> savedTasks;
    private List<int> savedNeededProgress;
    #region mission stuff
    public void Initialize()
    {

        // An empty authored list forces generation and stores the flag, so later Activate calls
        // also read it as set.
        if (tasks.Count == 0)
        {
            PlayerPrefs.SetInt("generateMissions", 1);
            generate = true;
        }
        else
        {
            generate = (PlayerPrefs.GetInt("generateMissions", 0) == 0) ? false : true;
        }

        if (!initialized)
        {
            // This list copy holds the same Task objects, so Restart brings back the authored
            // order and membership, not each task's state.
            savedTasks = new List<Task>(tasks);
            savedNeededProgress = tasks.ConvertAll(o => o.neededProgress);
            // The death handler is added inside the once-only block, so each mission object
            // subscribes to it only once.
            if (resetOnDeath && !generate)
            {
                Health playerHealth = Player.Instance.GetAbility<Health>();
                playerHealth.Death += this.OnPlayerDeath;
            }
            if (generate)
            {
                if (tasks.Count != 0)
                {
                    // Generated mode starts from an empty list, while savedTasks still keeps the
                    // authored tasks.
                    tasks = new List<Task>();
                }
                questsLineCompleted = true;
                if (useFlashTasks)
                {
                    UIController.Instance.ClearMissionTexts();
                    MissionManager.Instance.tasksController.Active = true;
                    MissionManager.Instance.tasksController.currentTaskType = TaskType.None;
                    CurrentTask = null;
                }
                else
                {
                    Generate();
                }
            }
            initialized = true;
        }
    }

    public void Activate()
    {
        generate = (PlayerPrefs.GetInt("generateMissions", 0) == 0) ? false : true;
        if (!generate)
        {
            questsLineCompleted = false;
            currentTask = PlayerPrefs.GetInt("Mission_" + name + "_currentTask");
            // Stored difficulty defaults to 1 and is capped at 3, so an authored need of 5 becomes
            // 5, 10 or 15.
            int difficulty = PlayerPrefs.GetInt("Mission_" + name + "_difficulty", 1);
            if (difficulty > 3)
            {
                difficulty = 3;
            }
            for (int i = 0; i < tasks.Count; i++)
            {
                // Scales the authored values, kept apart from the shared Task objects; relies on
                // tasks and savedTasks having the same length and order.
                tasks[i].neededProgress = savedNeededProgress[i] * difficulty;
            }

            // Saved progress defaults to 0 and is written into the restored task before it is
            // activated.
            int progress = PlayerPrefs.GetInt("Mission_" + name + "_taskProgress");
            tasks[currentTask].progress = progress;

            CurrentTask = tasks[currentTask];
            tasks[currentTask].Activate();
            UIController.Instance.missionTime.text = string.Empty;
        }
    }

    public void Restart()
    {
        PlayerPrefs.SetInt("Mission_" + name + "_currentTask", 0);
        PlayerPrefs.SetInt("Mission_" + name + "_taskProgress", 0);
        questsLineCompleted = false;
        if (initialized)
        {
            if (savedTasks.Count == 0)
            {
                PlayerPrefs.SetInt("generateMissions", 1);
            }
            // currentTask itself is not reset here; the next Activate reads the index key that was
            // just zeroed.
            tasks = new List<Task>(savedTasks);
        }
    }

    private void OnPlayerDeath(Health health)
    {
        if (!generate)
        {
            PlayerPrefs.SetInt("Mission_" + name + "_currentTask", 0);
            PlayerPrefs.SetInt("Mission_" + name + "_taskProgress", 0);
            MissionManager.Instance.Reset();
        }
    }

    public void Generate()
    {
        // After the first task, the index moves to the slot the new task will fill: with two tasks
        // and index 1 it becomes 2, matching the Add below.
        if (tasks.Count > 0)
        {
            currentTask++;
        }

        TaskType previousTask = TaskType.None;
        if (tasks.Count > 0 && currentTask > 0 && currentTask - 1 < tasks.Count)
        {
            previousTask = tasks[currentTask - 1].type;
        }

        TaskType newType = TaskType.None;
        // When no allowed types are listed, the pool of types is the template types.
        TaskType[] pool = (availableTasksToGenerate.Length == 0) ? Array.ConvertAll(MissionManager.Instance.templateTasks, o => o.type) : availableTasksToGenerate;
        // Rerolls until the type is neither None nor a repeat of the previous one; with no other
        // type in the pool that type repeats, and a pool of only None loops forever.
        while (newType == TaskType.None || (newType == previousTask && Array.Exists(pool, o => o != previousTask && o != TaskType.None)))
        {
            if (availableTasksToGenerate.Length == 0)
            {
                newType = MissionManager.Instance.templateTasks.RandomItem().type;
            }
            else
            {
                newType = availableTasksToGenerate.RandomItem();
            }
        }

        Task newTask = MissionManager.Instance.GetTemplateTask(newType);
        // Without a template, the task gets a fixed difficulty for four types; for example,
        // KillPredator gets 2, while other types keep the stored difficulty, which defaults to 1.
        if (newTask == null)
        {
            int difficulty = PlayerPrefs.GetInt("difficulty", 1);
            switch (newType)
            {
                case TaskType.Eat:
                    difficulty = 3;
                    break;
                case TaskType.KillPeacefulAnimal:
                    difficulty = 3;
                    break;
                case TaskType.KillPredator:
                    difficulty = 2;
                    break;
                case TaskType.KillBoss:
                    difficulty = 1;
                    break;
            }
            newTask = new Task(newType, difficulty);
        }
        newTask.progress = 0;
        tasks.Add(newTask);

        previousTask = newType;
        CurrentTask = tasks[currentTask];
        tasks[currentTask].Activate();

        if (useFlashTasks)
        {
            MissionManager.Instance.tasksController.Active = true;
            MissionManager.Instance.tasksController.currentTaskType = CurrentTask.type;
        }
    }

    public void NextTask()
    {
        // Clears the finished task's progress before moving on.
        tasks[currentTask].progress = 0;
        // On the last task, the first of canWin, launchNext, useFlashTasks and generate that is
        // set decides what follows.
        if (currentTask == tasks.Count - 1)
        {
            questsLineCompleted = true;
            if (canWin)
            {
                GameManager.Instance.AddMoney(winReward);
                GameManager.Instance.Win();
                return;
            }
            else if (launchNext)
            {
                PlayerPrefs.SetInt("Mission_" + name + "_currentTask", 0);
                PlayerPrefs.SetInt("Mission_" + name + "_taskProgress", 0);
                MissionManager.Instance.NextMission();
                return;
            }
            else if (useFlashTasks)
            {
                generate = true;
                PlayerPrefs.SetInt("generateMissions", 1);
                UIController.Instance.ClearMissionTexts();
                MissionManager.Instance.tasksController.currentTaskType = TaskType.None;
                MissionManager.Instance.tasksController.Active = true;
                CurrentTask = null;
            }
            else if (generate)
            {
                Generate();
            }
        }
        else
        {
            PlayerPrefs.SetInt("Mission_" + name + "_currentTask", currentTask + 1);
        }


        // Authored missions step forward here; in generate mode, Generate has already moved the
        // index.
        if (currentTask >= 0 && currentTask < tasks.Count - 1 && !generate)
        {
            currentTask++;
            CurrentTask = tasks[currentTask];
            tasks[currentTask].Activate();
        }
    }

    private bool TaskProgress(TaskType progressType, int count)
    {
        if (currentTask < tasks.Count && CurrentTask != null)
        {

            bool taskComplete = tasks[currentTask].SetProgress(progressType, count);
            // A completed task stores 0 as the progress saved for whichever task comes next.
            PlayerPrefs.SetInt("Mission_" + name + "_taskProgress", (taskComplete) ? 0 : tasks[currentTask].progress);
            if (taskComplete)
            {
                // The manager is told about the finished task before NextTask replaces
                // CurrentTask.
                MissionManager.Instance.TaskComplete(CurrentTask);
                NextTask();
            }
            return taskComplete;
        }
        return false;
    }

    public void CompleteCurrentTask()
    {
        if (MissionManager.Instance.missionMode)
        {
            if (CurrentTask != null)
            {
                // Reports the current type with its whole needed amount, going through the same
                // saving and advancing as normal progress.
                TaskProgress(CurrentTask.type, CurrentTask.neededProgress);
            }
        }
    }
    #endregion
}
