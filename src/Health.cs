using System;
using UnityEngine;

/// <summary>
/// Health: the effective maximum is maxValue x maxValueMultiplier. Reaching 0 is death: Death is
/// raised once and the value no longer changes.
/// </summary>
public class Health : Stat
{
	[Header("Health")]
	[Tooltip("Set by AgeAbility from the age's stats multiplier.")]
	public float maxValueMultiplier = 1;
	[HideInInspector]
	public float lastDamage;
	public Action<Health> Death;

	private bool dead;

	protected override float Max
	{
		get { return maxValue * maxValueMultiplier; }
	}

	public override float Value
	{
		get { return base.Value; }
		set
		{
			if (dead) return;
			base.Value = value;
			if (base.Value <= 0)
			{
				dead = true;
				if (Death != null) Death(this);
			}
		}
	}

	/// <summary>
	/// Takes amount off the health. lethal: kills whatever the amount. quiet: not noted as
	/// lastDamage (not a hit, e.g. starving).
	/// </summary>
	public void ApplyDamage(float amount, bool lethal, bool quiet)
	{
		if (!quiet) lastDamage = Time.realtimeSinceStartup;
		Value = lethal ? 0 : Value - amount;
	}
}
