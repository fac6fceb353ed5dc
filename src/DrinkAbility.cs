/*
 * Drinking ability that registers itself as an item checker on a trigger collider. Objects on the
 * Water layer are handed to AddActivator while inside and to RemoveActivator when they leave. Each
 * Act adds 20 to the WaterStat.
 */
using UnityEngine;

public class DrinkAbility : ActiveAbility
{
	public PlayerTriggerCollider trigger;

	private WaterStat stat;
	private LayerMask waterLayer;

	public override void AbilityStart()
	{
		base.AbilityStart ();
		trigger.itemCheckers.Add (this);

		// NameToLayer returns a layer index, which is compared with GameObject.layer.
		waterLayer = LayerMask.NameToLayer ("Water");

		stat = GetAbility<WaterStat> ();
	}

	public override void Act()
	{
		base.Act ();
		stat.Value += 20f;
	}

	public override bool CheckItem(GameObject item)
	{
		if (item.layer == waterLayer)
		{
			AddActivator (item);
			return true;
		}
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		if (item.layer == waterLayer)
		{
			RemoveActivator (item);
		}
	}
}
