/*
 * Runs a once-per-second loop that, while Active, waits a random delay and then asks Mission to
 * generate a task. It then shows that task's countdown until flashTaskTime runs out and clears it
 * afterwards. Init must be called once the player exists with health above zero; it restarts the
 * coroutine, which ends when player health reaches zero. currentTaskType tells the loop whether a
 * task is running, and this class only ever resets it to None.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameCore;

public class TasksController : MonoBehaviour
{
	#region Variables
	[HideInInspector]
	public TaskType currentTaskType = TaskType.None;
	TaskType previousTaskType = TaskType.None;
	[ReadOnly]
	[SerializeField]
	bool active = false;
	[ReadOnly]
	[SerializeField]
	float timerBetweenTasks;
	[SerializeField]
	public float timeBetweenTasks = 30, maxRandomTime = 10;
	float taskStartTime;
	Task currentTask;

	private Coroutine timerRoutine;
	YieldInstruction yi = new WaitForSeconds(1);
	Health playerHealth;

	#endregion
	public bool Active
	{
		get
		{
			return active;
		}
		set
		{
			// Only a change from false to true draws a new delay between timeBetweenTasks and
			// timeBetweenTasks + maxRandomTime; with the defaults that is 30 to 40 seconds.
			if(!active)
				if(value == true)
					timerBetweenTasks = UnityEngine.Random.Range(timeBetweenTasks, timeBetweenTasks + maxRandomTime);
			active = value;
		}
	}

	public void Init()
	{
		if(Player.Instance)
		{
			playerHealth = Player.Instance.GetAbility<Health>();
		
			if(playerHealth && playerHealth.Value > 0)
			{
				if(timerRoutine != null) StopCoroutine(timerRoutine);
				timerRoutine = StartCoroutine(CheckTimeCoroutine());

				// Zero makes the first active tick draw a fresh delay instead of counting down.
				timerBetweenTasks = 0;
			}
		}
	}

	IEnumerator CheckTimeCoroutine()
	{
		while(playerHealth.Value > 0)
		{
			yield return yi;
			if(active)
			{
				if(currentTaskType == TaskType.None) //if there is no mission, then if there is prepare a new mission
				{
					if(timerBetweenTasks <= 0)
						timerBetweenTasks = UnityEngine.Random.Range (timeBetweenTasks, timeBetweenTasks + maxRandomTime);
					else 
					{
						// The delay is counted in whole seconds because each pass waits one
						// second. For example, a delay of 32.4 reaches 0.4 and then -0.6, so the
						// task is generated on the 33rd tick.
						timerBetweenTasks--;
						if(timerBetweenTasks <= 0)
						{
							Mission.Instance.Generate();
							taskStartTime = Time.time;
							currentTask = Mission.CurrentTask;
							UpdateTimeOnGUI();
						}
					}
				}
				else if(Time.time > taskStartTime + currentTask.flashTaskTime)//if there is a task, then check the time, until it shut down  
				{				
					timerBetweenTasks = 0;
					currentTaskType = TaskType.None;
					Mission.CurrentTask = null;
					UIController.Instance.ClearMissionTexts();					
				}
				else // or just updates timer each second
				{
					UpdateTimeOnGUI();
				}
			}
		}
	}

	void UpdateTimeOnGUI()
	{
		// For example, 75 seconds left shows 1:15, and 42 seconds shows 42 with no minutes part.
		var seconds = (int) (taskStartTime + currentTask.flashTaskTime - Time.time);
		var minutes = seconds/60;
		UIController.Instance.missionTime.text = minutes <= 0 ? (seconds % 60).ToString() 
										: minutes.ToString() + ":" + (seconds % 60).ToString("00");     
	}
}
