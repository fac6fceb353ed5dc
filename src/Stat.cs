using UnityEngine;

/// <summary>
/// Base of the creature's stats: a value kept within 0..max that changes by regeneration per
/// second while the ability is active. Starts full.
/// </summary>
public abstract class Stat : PassiveAbility
{
	[Header("Stat")]
	public float maxValue = 100;
	[Tooltip("Change per second; negative drains.")]
	public float regeneration;
	[SerializeField, ColorBackground(ColorBackground.ColorType.DebugOnly)]
	protected float value;

	private Animal.CloudAbilitiesData cloudData;

	public virtual float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp(value, 0, Max); }
	}

	/// <summary>
	/// The maximum the value is kept within.
	/// </summary>
	protected virtual float Max
	{
		get { return maxValue; }
	}

	public override void AbilityStart()
	{
		base.AbilityStart();
		value = Max;
	}

	public override void Act()
	{
		base.Act();
		// refreshTime is the frame step in the Update and FixedUpdate modes, the period otherwise.
		Value += regeneration * refreshTime;
	}

	public override void ApplyCloudData(Animal.CloudAbilitiesData data)
	{
		cloudData = data;
		UpdateLevel();
	}

	/// <summary>
	/// With cloud data: max = baseLevel + perLevelBonus x level, and regeneration likewise.
	/// </summary>
	public override void UpdateLevel()
	{
		base.UpdateLevel();
		if (cloudData != null)
		{
			maxValue = cloudData.baseLevel + cloudData.perLevelBonus * level;
			regeneration = cloudData.regeneration + cloudData.perLevelRegenerationBonus * level;
		}
	}
}
