/*
 * A shop row for an upgradable ability. Awake binds it to the first non-null player ability whose
 * full type name matches the one OnValidate stored. It then sizes the level bar to one step per
 * entry in levelsPrices and initializes it. Upgrade forwards the row's index to the owning
 * AbilitiesShop.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradableAbility : MonoBehaviour
{
    public string abilityTypeName;
    public Ability ability;
    public GameObject buyButton;
    public int[] levelsPrices;
    public Bar bar;
    public Text priceText;
    public Text nameText;

    [HideInInspector]
    public int index;
    [HideInInspector]
    public AbilitiesShop shop;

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
            if (abillity == null) continue;
            string type = abillity.GetType().FullName;
            if (string.Equals(type, abilityTypeName))
            {
                ability = abillity;
                break;
            }
        }

        bar.total = levelsPrices.Length;
        bar.Initialize();
    }

    public void Upgrade()
    {
        shop.Upgrade(index);
    }
}
