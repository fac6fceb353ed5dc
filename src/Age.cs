using UnityEngine;

/// <summary>
/// One age of a creature (AgeAbility): its scale, the multiplier of its stats and the abilities
/// it cannot use.
/// </summary>
public class Age : ScriptableObject
{
	public float scale = 1;
	public float statsMultiplier = 1;
	[Tooltip("Ability type names, resolved with System.Type.GetType.")]
	public string[] abilitiesTypesToDeactivate = new string[0];
}
