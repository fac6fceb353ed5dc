/*
 * Passive ability that sets health to its maximum on each Act, and also fills satiety, endurance,
 * sleepinness and water when isPlayer is set. The stat abilities are looked up from the animal in
 * AbilityStart, so Act needs AbilityStart to have run first.
 */
using UnityEngine;

public class KeepStatsMaxedAbility : PassiveAbility {

	Health health;
	Satiety satiety;
	Endurance endurance;
	Sleepinness sleepinness;
	WaterStat waterStat;

	public bool isPlayer;

	public override void AbilityStart ()
	{
		base.AbilityStart ();

		health = GetAbility<Health> ();
		satiety = GetAbility<Satiety> ();
		endurance = GetAbility<Endurance> ();
		sleepinness = GetAbility<Sleepinness> ();
		waterStat = GetAbility<WaterStat> ();

	}

	public override void Act ()
	{
		base.Act ();

		health.Value = health.maxValue;

		// This is the component's own inspector flag, separate from playerAbility.
		if(isPlayer)
		{
			satiety.Value = satiety.maxValue;
			endurance.Value = endurance.maxValue;
			sleepinness.Value = sleepinness.maxValue;
			waterStat.Value = waterStat.maxValue;
		}

	}

	public override void UpdateLevel ()
	{
		base.UpdateLevel ();
	}


}
