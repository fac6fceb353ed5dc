/*
 * Picks the tilt angle for the current level, then makes FlyAbility take it up.
 */
using UnityEngine;

public class FlightVectorAbility : Ability
{
	public float[] perLevelStats;

	public float currentVector = 45;

	public override void UpdateLevel()
	{
		currentVector = perLevelStats[level];
		GetAbility<FlyAbility>().UpdateLevel();
	}
}
