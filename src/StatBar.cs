using UnityEngine;

/// <summary>
/// A bar object on the HUD (the young ones' timer, the enemy's health), shown and hidden with its
/// GameObject.
/// </summary>
public class StatBar : MonoBehaviour
{
}
