/*
 * Stores flight distance; UpdateLevel copies perLevelStats at index level, which must be in range.
 */
using UnityEngine;

public class FlightDistanceAbility : Ability {
	
	public float[] perLevelStats;
	public float currentDistance = 0.25f;
	
	public override void UpdateLevel ()
	{
		currentDistance = perLevelStats[level];
	}
}
