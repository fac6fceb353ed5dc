using UnityEngine;

/// <summary>
/// A young one of the player's (MakeChildAbility). It must be fed within starveTime of its birth
/// or last feeding, or all the young ones starve. Grown up, the ability's object is off.
/// </summary>
public class ChildAbility : Ability
{
	[Header("Child")]
	public float starveTime = 120f;

	[HideInInspector]
	public Transform home;
	[HideInInspector]
	public Animal parentFemale;
	[HideInInspector]
	public MakeChildAbility parent;
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public float childsBirthTime;

	private Health health;
	private bool started;

	public override void AbilityStart()
	{
		base.AbilityStart();
		ForceStart();
	}

	/// <summary>
	/// Does the start work now (the birth time, the health). Animal.Awake already runs it on
	/// creation, so calling it again changes nothing.
	/// </summary>
	public void ForceStart()
	{
		if (started) return;
		started = true;
		childsBirthTime = Time.time;
		health = GetAbility<Health>();
	}

	void Update()
	{
		// AllDie kills every young one, so the others starving in the same frame leave it to the
		// first one.
		if (parent != null && Time.time > childsBirthTime + starveTime && health.Value > 0)
		{
			parent.AllDie();
		}
	}

	/// <summary>
	/// Full size, and no longer a young one: the ability is switched off, and it no longer keeps
	/// the parent from breeding.
	/// </summary>
	public void GrowUp()
	{
		animal.transform.localScale = Vector3.one;
		AddDeactivator(this);
		parent.RemoveDeactivator(this);
		gameObject.SetActive(false);
	}
}
