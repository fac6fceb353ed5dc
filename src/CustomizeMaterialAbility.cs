using UnityEngine;

/// <summary>
/// Skins: gives the animal's renderers the selected material.
/// </summary>
public class CustomizeMaterialAbility : CustomizeAbillity
{
	public Material[] materials;
	public Renderer[] renderers;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		totalObjects = materials.Length;
	}

	protected override void Set()
	{
		foreach (Renderer render in renderers)
		{
			render.material = materials[selected];
		}
	}
}
