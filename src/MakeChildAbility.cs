/*
 * Runs breeding: when the trigger collider touches an object tagged Home while an active adult
 * ally exists, that object becomes an activator. Act then moves a random adult female there and
 * starts a timed cutscene coroutine that spawns children. Every child made is added as a
 * deactivator, so the ability stays off while that child is registered. Children grow up through
 * Fed, AllGrowUp or StartGrowUp, or are lost through AllDie. Counts and grown-child positions are
 * saved in PlayerPrefs under childsCount, grownChildsCount and grownChild_i, and are rebuilt in
 * AbilityStart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCore;

public class MakeChildAbility : ActiveAbility 
{
	public PlayerTriggerCollider triggerCollider;

	public class GrownChild
	{
		public ChildAbility child;
		public Vector3 position;
		public GrownChild(ChildAbility _child, Vector3 _position)
		{
			child = _child;
			position = _position;
		}
	}

	private GetAllysAbility getAllysAbility;
	private MoveAbility moveAbility;

	private Transform home;

	private List<ChildAbility> childs;
	private List<GrownChild> grownChilds;
	public int childsPerBirth = 1;
	public int childsCount;

	public GameObject effectCamera;

	public StatBar childsTimerBar;

	private int feedTimes;

	public override void AbilityStart()
	{
		base.AbilityStart();
		// In scene index 0 nothing is set up, so the lists stay null there.
		if(Application.loadedLevel == 0) return;
		childs = new List<ChildAbility>();
		grownChilds = new List<GrownChild>();
		triggerCollider.itemCheckers.Add(this);
		this.getAllysAbility = this.GetAbility<GetAllysAbility>();
		this.moveAbility = this.GetAbility<MoveAbility>();
		this.childsCount = PlayerPrefs.GetInt("childsCount");

		for(int i = 0; i < childsCount; i++)
		{
			ChildAbility child = MakeChild(null);
			child.animal.transform.position = child.animal.transform.position.RandomizeXZ(1f);
		}
		foreach(ChildAbility child in childs) 
		{
			child.ForceStart();
		}
		// Loaded grown children also pass through MakeChild and land in childs, so StartGrowUp
		// below sees them; its grownChilds check keeps them from being added to allies a second
		// time.
		LoadGrownsChilds();
		if(childs.Count > 0)
		{
			StartGrowUp();
		}
	}

	public override void Act()
	{
		base.Act();
		// The first activator is treated as a GameObject, and its transform becomes home for
		// children made afterwards.
		home = (activators[0] as GameObject).transform;
		// The mother is drawn from the females that CheckItem counts: active and not young ones.
		AllyAbility ally = getAllysAbility.allies.FindAll(a => a.gameObject.activeSelf && a.GetAbility<ChildAbility>() == null).RandomItem();
		if(ally == null || home == null)
		{
			ClearActivators();
			return;
		}
		ally.animal.transform.position = home.position;
		Vector3 distance = Player.Instance.transform.position - ally.animal.transform.position;
		Debug.Log("Dist to female: " + distance.sqrMagnitude);
		// Distances are compared squared, so 144 means 12 units; a player 5 units away is moved to
		// exactly 12 units along the same line.
		if(distance.sqrMagnitude < 12 * 12)
		{
			Player.Instance.transform.position = ally.animal.transform.position + distance.normalized * 12;
		}
		// Registering itself keeps the ability active through the cutscene even if the Home
		// trigger is left; the coroutine removes every activator at its end.
		AddActivator(this);
		StartCoroutine(MakeChildCoroutine(ally));
	}

	public override bool CheckItem(GameObject item)
	{
		if(item.CompareTag("Home") && getAllysAbility.allies.Count > 0)
		{
			bool femalesExistsAndNoChilds = false;
			foreach(AllyAbility a in getAllysAbility.allies)
			{
				AllyAbility allyAbility = a.GetAbility<AllyAbility>();
				ChildAbility child = a.GetAbility<ChildAbility>();
				if(allyAbility == null || allyAbility.gameObject.activeSelf == false || child != null ) continue;
				femalesExistsAndNoChilds = true;
				break;
			}
			if(femalesExistsAndNoChilds)
			{
				Mission.Progress(TaskType.MoveFemaleToHome, 1);
				AddActivator(item);
			}
		}
		// Always returns false, even after registering the Home object as an activator.
		return false;
	}

	public void Restart()
	{
		PlayerPrefs.SetInt("alliesCount", 0);
		PlayerPrefs.SetInt("childsCount", 0);
		PlayerPrefs.SetInt("grownChildsCount", 0);
	}

	public override void UncheckItem(GameObject item)
	{
		base.UncheckItem(item);
		if(item.CompareTag("Home"))
		{
			RemoveActivator(item);
		}
	}

	private IEnumerator MakeChildCoroutine(AllyAbility female)
	{
		animal.transform.LookAt(female.transform.position.XZ(animal.transform.position));
		moveAbility.AddDeactivator(this);
		button.gameObject.SetActive(false);
		female.GetAbility<PathFindAbility>().target = animal.transform;
		female.AddDeactivator(this);
		effectCamera.SetActive(true);
		Instantiate(GamePrefabs.Instance.makeChildParticles, female.animal.transform.position, Quaternion.identity);
		// Timeline: 2 s waited frame by frame, then a 1 s fade to black inside a 4 s wait, then a
		// fade back before children appear.
		float end = Time.time + 2f;
		while(end > Time.time) yield return 0;
		UIController.Instance.FadeTo(Color.black, 1f);
		yield return new WaitForSeconds(4f);
		UIController.Instance.FadeTo(new Color(0f, 0f, 0f, 0f), 1f);

		// The int overload excludes its upper bound, and one extra child is always added: with
		// childsPerBirth 3 this yields 1 or 2, so 2 or 3 children.
		int drawnCount = Random.Range(1, this.childsPerBirth);
		for(int i = 0; i < drawnCount + 1; i++)
			MakeChild(female);
		if(female != null)
		{
			this.getAllysAbility.allies.Remove(female);
			this.getAllysAbility.alliesCount--;
			PlayerPrefs.SetInt("alliesCount", getAllysAbility.alliesCount);
		}
		GameManager.Instance.AddMoney(100);
		moveAbility.RemoveDeactivator(this);
		// Removing every activator, this one included, turns the ability off, which hides the
		// button through OnDeactivate.
		while(activators.Count > 0) 
		{
			RemoveActivator(activators[0]);

		}
		effectCamera.SetActive(false);
		childsTimerBar.gameObject.SetActive(true);
		Mission.Progress(TaskType.MakeAChild, 1);
	}

	public void LoadGrownsChilds()
	{
		int grownChildsCount = PlayerPrefs.GetInt("grownChildsCount");
		for(int i = 0; i < grownChildsCount; i++)
		{
			string vector3String = PlayerPrefs.GetString("grownChild_" + i);
			Vector3 position = vector3String.Vector3FromString();
			ChildAbility ca = MakeChild(null);
			ca.ForceStart();
			ca.animal.transform.position = position;
			GrownChild gc = new GrownChild(ca, position);
			grownChilds.Add(gc);
			ca.GrowUp();
		}
	}

	public void AddGrownChild(ChildAbility grownChild)
	{
		int grownChildsCount = PlayerPrefs.GetInt("grownChildsCount");
		GrownChild gc = new GrownChild(grownChild, grownChild.animal.transform.position);
		grownChilds.Add(gc);
		// The stored count is raised by one from its saved value, while every position is
		// rewritten from the list.
		PlayerPrefs.SetInt("grownChildsCount", grownChildsCount + 1);
		for(int i = 0; i < grownChilds.Count; i++)
		{
			PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
		}
	}

	public void RemoveGrownChild(ChildAbility grownChild)
	{
		for(int i = 0; i < grownChilds.Count; i++)
		{
			if(grownChilds[i].child == grownChild)
			{
				grownChilds.RemoveAt(i);
				break;
			}
		}
		// Keys stay contiguous from index 0; a leftover grownChild_ key past the new count is
		// never read, because loading stops at the count.
		PlayerPrefs.SetInt("grownChildsCount", grownChilds.Count);
		for(int i = 0; i < grownChilds.Count; i++)
		{
			PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
		}
	}

	private ChildAbility MakeChild(AllyAbility female)
	{
		GameObject child = Instantiate(GamePrefabs.Instance.childBot, this.animal.transform.position.RandomizeXZ(3f) + Vector3.up * 0.3f, Quaternion.identity);
		Animal a = child.GetComponent<Animal>();
		ChildAbility ca = a.GetAbility<ChildAbility>();
		childs.Add(ca);
		// Children made during AbilityStart get a null home, since home is assigned only in Act.
		ca.home = home;
		if(female != null)
		{
			ca.parentFemale = female.animal;
		}
		ca.parent = this;
		AddDeactivator(ca);
		child.transform.localScale = Vector3.one * 0.35f;
		return ca;
	}

	public void Fed()
	{
		feedTimes++;
		foreach(ChildAbility child in childs)
		{
			child.childsBirthTime = Time.time;
		}
		// Growth happens on the third feed: the count goes 1, 2, 3 and then resets.
		if(feedTimes > 2)
		{
			feedTimes = 0;
			AllGrowUp();
		}
	}

	public void AllGrowUp()
	{
		foreach(ChildAbility child in childs)
		{
			child.GrowUp();
			AddGrownChild(child);
		}
		childs.Clear();
		Mission.Progress(TaskType.GrowAChild, 1);
		childsTimerBar.gameObject.SetActive(false);
	}

	public void StartGrowUp()
	{
		foreach(ChildAbility child in childs)
		{
			child.GrowUp();
			AllyAbility ally = child.GetAbility<AllyAbility>();
			if(ally != null) 
			{
				ally.ForceStart();
				// Only children not restored as grown ones become allies of this animal.
				if(grownChilds.Exists(o => o.child == child) == false)
				{
					ally.SetAlly(this.animal);
					this.getAllysAbility.allies.Add(ally);
				}
			}
		}
		childs.Clear();
		childsTimerBar.gameObject.SetActive(false);
	}

	public void AllDie()
	{
		// Relies on the first child having a parentFemale, which only children made in the
		// coroutine receive.
		getAllysAbility.allies.Remove(childs[0].parentFemale.GetAbility<AllyAbility>());
		Destroy(childs[0].parentFemale.gameObject);
		foreach(ChildAbility child in childs)
		{
			child.animal.GetAbility<Health>().ApplyDamage(100000f, true, true);
			RemoveDeactivator(child);
			Destroy(child.animal.mapMark);
			Destroy(child.gameObject);
		}
		childs.Clear();
		GameManager.Instance.ShowInfo("All your childs starved to death.");
		MissionManager.Instance.Reset();
		childsTimerBar.gameObject.SetActive(false);
	}
}
