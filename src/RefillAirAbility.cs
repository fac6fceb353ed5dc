/*
 * While the trigger touches an object on the Water layer, each Act raises the water stat by
 * regenSpeed per second and fires a 30-particle spray at random intervals. Leaving the water stops
 * both the refill and the spray.
 */
using UnityEngine;

public class RefillAirAbility : PassiveAbility 
{
	private LayerMask waterLayer;
	private WaterStat waterStat;
	public float regenSpeed = 20f;
	public PlayerTriggerCollider trigger;
	public ParticleSystem waterSpray;
	private bool canRefillAir;
	private float fountainTimer;
	public override void AbilityStart()
	{
		base.AbilityStart();
		this.waterStat = this.GetAbility<WaterStat>();
		this.trigger.itemCheckers.Add(this);
		// NameToLayer returns a layer index, compared directly with GameObject.layer. The field
		// stores the index, not a bit mask.
		this.waterLayer = LayerMask.NameToLayer("Water");
		waterSpray.Stop(true);
	}

	public override void Act()
	{
		base.Act();
		if(canRefillAir)
		{
			waterStat.Value += regenSpeed * Time.deltaTime;
			if(fountainTimer < Time.timeSinceLevelLoad)
			{
				waterSpray.Emit(30);
				// The first spray comes 1.5 to 3 s after entering water, and later ones every 15
				// to 30 s.
				fountainTimer = Time.timeSinceLevelLoad + Random.Range(15f, 30f);
			}
		}
	}

	public override bool CheckItem (GameObject item)
	{
		if(item.layer == this.waterLayer)
		{
			this.canRefillAir = true;
			fountainTimer = Time.timeSinceLevelLoad + Random.Range(1.5f, 3f);
			return true;
		}
		return false;
	}

	public override void UncheckItem (GameObject item)
	{
		if(item.layer == this.waterLayer)
		{
			this.canRefillAir = false;
			waterSpray.Stop(true);
		}
	}
}
