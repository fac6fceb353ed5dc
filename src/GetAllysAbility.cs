/*
 * Gathers same-side animals into the player's group. A trigger contact becomes an activator when
 * its AllyAbility is active, not yet an ally, and the animal is alive. Act then recruits one of
 * these at random while under the level limit. AddAlly links the recruit, saves the group count in
 * PlayerPrefs and reports mission progress. At start, outside scene index 0, the saved group is
 * rebuilt: existing ChildAbility animals are relinked, and new ally prefabs are spawned for the
 * remaining count.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCore;
using UnityEngine.UI;	 

public class GetAllysAbility : ActiveAbility
{
	//max allies (-1) per level; default 1 per level;
	public int alliesPerLevel = 1;

	public PlayerTriggerCollider triggerCollider;

	public List<AllyAbility> allies;
	public int alliesCount;

	[SerializeField]
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	List<AllyAbility> inTriggerAllies;
	MakeChildAbility makeChildAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		// In scene index 0 nothing is initialized, registered or spawned.
		if (Application.loadedLevel == 0)
		{
			return;
		}
		inTriggerAllies = new List<AllyAbility>();
		allies = new List<AllyAbility>();
		triggerCollider.itemCheckers.Add(this);
		makeChildAbility = GetAbility<MakeChildAbility>();

		SpawnAllies();
	}

	void SpawnAllies()
	{
		alliesCount = PlayerPrefs.GetInt("alliesCount");
		if (makeChildAbility != null)
		{
			// Children found in the scene rejoin the group only when this animal has
			// MakeChildAbility.
			var allyChilds = FindObjectsOfType<ChildAbility>();
            foreach (var child in allyChilds)
			{
				var a = child.GetAbility<AllyAbility>();
				if (a != null)
				{					
					a.SetAlly(animal);					
					allies.Add(a);
				}
			}			
		}
		int childs = PlayerPrefs.GetInt("childsCount");
		// Spawns the saved count minus the saved children: with 5 allies and 2 children, 3 random
		// ally prefabs appear near the animal.
		for (int i = childs; i < alliesCount; i++)
        {
			var ally = Instantiate(GamePrefabs.Instance.allys.RandomItem(), animal.transform.position.RandomizeXZ(2), animal.transform.rotation);
			var allyAnimal = ally.GetComponent<Animal>();
			var allyAbility = allyAnimal.GetAbility<AllyAbility>();
			// ForceStart runs before SetAlly so the spawned ally is set up before it is linked.
			allyAbility.ForceStart();
			allyAbility.SetAlly(animal);
			allies.Add(allyAbility);
		}
	}

	public override void Act()
	{
		base.Act();
		if (allies.Count >= level*alliesPerLevel + 1)
		{
			Debug.Log("Allies overflow");
			GameManager.Instance.ShowInfo("Upgrade your group ability in shop to get more animals!");
			return;
		}
		var a = activators.FindAll(o => o as AllyAbility != null).RandomItem();
		if (a != null)
		{
			AddAlly(a as AllyAbility);
		}
	}

	public void AddAlly(AllyAbility ally)
	{
		// Animals that are already allies are ignored, so the count is not raised twice for them.
		if (!ally.isAlly)
		{
			ally.SetAlly(animal);

			alliesCount++;
			PlayerPrefs.SetInt("alliesCount", alliesCount);

			RemoveActivator(ally);
			allies.Add(ally);
			GameManager.Instance.ShowInfo("You've got a new animal in your group!");
			// A recruit without ChildAbility counts toward FindFemale. A child instead raises the
			// saved child count and is handed back to MakeChildAbility through RemoveGrownChild.
			if (ally.GetAbility<ChildAbility>() == null)
			{
				Mission.Progress(TaskType.FindFemale, 1);
			}
			else
			{
				makeChildAbility.childsCount ++;
				PlayerPrefs.SetInt("childsCount", makeChildAbility.childsCount);
				makeChildAbility.RemoveGrownChild(ally.GetAbility<ChildAbility>());

				Mission.Progress(TaskType.GetChildToAGroup, 1);
			}

			Mission.Progress(TaskType.GetAllyToAGroup, 1);
		}
	}

	public override bool CheckItem(GameObject item)
	{
		var ally = item.GetComponent<Animal>();
		if (ally != null)
		{
			if (ally.side == animal.side)
			{
				Debug.Log("He can be my friend: " + ally, ally.gameObject);
				var allyAbility = ally.GetAbility<AllyAbility>();
				bool hasAlly = allyAbility != null;
				bool activeAlly = hasAlly && allyAbility.active && !allyAbility.isAlly;
				var hp = ally.GetAbility<Health>();
				// An animal with no Health ability counts as alive.
				bool alive = hp == null || hp.Value > 0;
				if (activeAlly)
				{
					if (alive)
					{
						AddActivator(allyAbility);
						return true;
					}
				}
			}
		}
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		var ally = item.GetComponent<Animal>();
		if (ally != null)
		{
			RemoveActivator(ally.GetAbility<AllyAbility>());
		}
	}
}
