/*
 * Stores flight speed; UpdateLevel copies perLevelStats at index level, which must be in range.
 */
using UnityEngine;

public class FlightSpeedAbility : Ability {

	public float[] perLevelStats;
	public float currentSpeed = 0.2f;
	
	public override void UpdateLevel ()
	{
		currentSpeed = perLevelStats[level];
	}
}
