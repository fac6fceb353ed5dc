using UnityEngine;

/// <summary>
/// Attack; only the members its users set are held here.
/// </summary>
public class AttackAbility : ActiveAbility
{
	[Header("Attack")]
	[Tooltip("Set by AgeAbility from the age's stats multiplier.")]
	public float damageMultiplier = 1;
	public StatBar enemyHealthBar;
}
