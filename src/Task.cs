/*
 * Describes one mission goal: its type, a generated target count and text, running progress, and
 * events fired on start and completion. The constructor picks neededProgress and the text by type.
 * Activate clamps the target and shows the name in the UI. SetProgress adds counts only while
 * Mission.CurrentTask has the same type. On reaching the target it pays 50 money and invokes
 * onComplete.
 */
using UnityEngine;
using UnityEngine.Events;
using GameCore;
using GameManager = GameCore.GameManager;

[System.Serializable]
public class Task 
{
	public string name;
	public TaskType type;
	public int difficulty;
    public int progress;       
    /// <summary>
    /// how many mobs you should defeat etc.
    /// </summary>
    public int neededProgress = 1;
    public float flashTaskTime = 60f; 
    [SerializeField]
    public UnityEvent onStart, onComplete;

    public Task(TaskType _type, int _difficulty)
	{
		difficulty = _difficulty;
		type = _type;
		switch(type)
		{          
            case TaskType.Eat:
				// The integer Random.Range excludes its max, so difficulty 4 gives 1 to 3 times 3,
				// that is 3, 6 or 9; difficulty 1 gives Range(1, 1), which returns 1.
				neededProgress = UnityEngine.Random.Range(1, difficulty) * 3;
				name = "You need to eat " + neededProgress + " times";
				break;
			case TaskType.KillPeacefulAnimal:
				neededProgress = UnityEngine.Random.Range(1, difficulty) * 3;
				name = "You need to defeat " + neededProgress + " peaceful animals";
				break;
			case TaskType.KillPredator:
				neededProgress = UnityEngine.Random.Range(1, difficulty) * 2;
				name = "You need to defeat " + neededProgress + " predators";
				break;
			case TaskType.KillBoss:
				name = "You need to defeat a boss";
				neededProgress = 1;
				break;
		}
	}

	public void ResetProgress()
	{
		progress = 0;
	}

	/// <summary>
	/// Sets the current progress 
	/// </summary>
	/// <returns><c>true</c>, if progress was set, <c>false</c> otherwise.</returns>
	/// <param name="progressType">Progress type.</param>
	/// <param name="count">Count(if you have 4/5 and add 3, then it will be 7/5).</param>
	public bool SetProgress (TaskType progressType, int count) 
	{                
		// Progress counts only when the mission's current task has this type. A progressType that
		// differs from this task's type still refreshes the UI text but adds nothing.
		if(Mission.CurrentTask.type == this.type)
		{
			if (this.type == progressType)
				this.progress += count;
			
			UIController.Instance.SetProgress(name);
		
			if(progress >= neededProgress)
			{	
                GameManager.Instance.AddMoney(50);
                if (onComplete != null) onComplete.Invoke();
                return true;
			}
		}
		return false;
	}

	public Task Activate()
	{
		// A zero or negative serialized target would let the SetProgress call below complete the
		// task before any progress is made.
		if(neededProgress < 1)
			neededProgress = 1;
		// TaskType.None with count 0 adds nothing and only shows the name. It can still complete
		// the task if progress already meets the target.
		SetProgress(TaskType.None, 0);

		if (onStart != null) onStart.Invoke();
        
        return this;
	}
}
