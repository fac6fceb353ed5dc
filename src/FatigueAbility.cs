/*
 * Stores fatigue; UpdateLevel copies perLevelStats at index level, which must be in range.
 */
using UnityEngine;

public class FatigueAbility : Ability {

	public float[] perLevelStats;
	public float currentFatigue = 100f;

	public override void UpdateLevel ()
	{
		currentFatigue = perLevelStats[level];
	}
}
