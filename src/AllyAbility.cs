using UnityEngine;

/// <summary>
/// Lets the animal join a leader's group (GetAllysAbility); an ally follows its leader.
/// </summary>
public class AllyAbility : Ability
{
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public bool isAlly;

	private PathFindAbility pathFindAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		ForceStart();
	}

	/// <summary>
	/// Does the start work now (finding the path finder), for an ally that is told to follow right
	/// after it is spawned. Animal.Awake already runs it, so calling it again changes nothing.
	/// </summary>
	public void ForceStart()
	{
		if (pathFindAbility == null)
		{
			pathFindAbility = GetAbility<PathFindAbility>();
		}
	}

	/// <summary>
	/// Joins the leader: the path finder follows the leader from now on.
	/// </summary>
	public void SetAlly(Animal leader)
	{
		isAlly = true;
		pathFindAbility.target = leader.transform;
	}
}
