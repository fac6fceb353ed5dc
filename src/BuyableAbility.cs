/*
 * Binds a purchasable ability entry to the player's live Ability. OnValidate stores the assigned
 * ability's full type name in the editor, and Awake takes the first entry in
 * Player.Instance.abilities whose runtime full type name equals it. The price, bought flag and UI
 * references are only held here.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyableAbility : MonoBehaviour
{
    public string abilityTypeName;
    public Ability ability;
    public GameObject buyButton;
    public Text priceText;
    public int price;
    public bool bought;

    private void OnValidate()
    {
        if (ability != null)
        {
            abilityTypeName = ability.GetType().FullName;
        }
    }

    public void Awake()
    {
        foreach (Ability abillity in Player.Instance.abilities)
        {
            string type = abillity.GetType().FullName;
            if (string.Equals(type, abilityTypeName))
            {
                ability = abillity;
                break;
            }
        }
    }
}
