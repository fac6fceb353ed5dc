using UnityEngine;

/// <summary>
/// Base of the abilities that show one of several looks (skins, ages): selected is the index of
/// the look out of totalObjects, applied by Set.
/// </summary>
public class CustomizeAbillity : Ability
{
	[Header("Customize")]
	public int selected;
	public int totalObjects;

	public override void AbilityStart()
	{
		base.AbilityStart();
		Set();
	}

	/// <summary>
	/// Applies the look at index selected.
	/// </summary>
	protected virtual void Set()
	{
	}

	public void SetCustom(int index)
	{
		selected = index;
		Set();
	}

	public void SetCustom()
	{
		Set();
	}
}
