/*
 * Locks an ability behind a purchase made per skin. The bought state lives in PlayerPrefs under a
 * key built from connectedAbilityTypeName and the selected skin index. While the tab is unbought
 * it registers itself as a deactivator on the ability, and it removes itself once bought.
 * Initialize resolves the ability from Player.Instance by type name, loads the state and applies
 * it, and Update repeats the load whenever the shop's selected skin changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaidTab : MonoBehaviour
{
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public string connectedAbilityTypeName;
    public Ability connectedAbility;
    public int price;
    public bool bought;
    public GameObject lockIcon;

    private int selectedSkin;

    #region Methods
    /// <summary>
    /// Keeps the stored type name matched to the assigned ability, because FindAbility matches
    /// abilities by this name at runtime.
    /// </summary>
    void OnValidate()
    {
        if (connectedAbility != null)
            connectedAbilityTypeName = connectedAbility.GetType().Name;
    }
    public void Initialize()
    {
        FindAbility();
        LoadPlayerPrefs();
        UpdateTab();
    }
    void Update()
    {
        if (selectedSkin != SkinsShop.Instance.selectedSkin)
        {
            LoadPlayerPrefs(); UpdateTab();
        }
    }
    public void Buy()
    {
        bought = true;
        SavePlayerPrefs();
        UpdateTab();
    }

    void FindAbility()
    {
        List<Ability> abilities = Player.Instance.abilities;
        foreach (Ability ability in abilities)
        {
            // The loop has no break, so if several abilities share the type name the last one
            // wins.
            if (ability.GetType().Name.Equals(connectedAbilityTypeName))
            {
                connectedAbility = ability;
            }
        }
    }
    void LoadPlayerPrefs()
    {
        SkinsShop shop = SkinsShop.Instance;
        selectedSkin = shop.selectedSkin;
        // A missing key reads as 0, so a tab counts as unbought for any skin that has no saved
        // purchase.
        bought = PlayerPrefs.GetInt("paidTabBough_" + connectedAbilityTypeName + "_skin" + selectedSkin) != 0;
    }
    void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("paidTabBough_" + connectedAbilityTypeName + "_skin" + selectedSkin, bought ? 1 : 0);
    }
    void UpdateTab()
    {
        lockIcon.SetActive(!bought);
        if (connectedAbility != null)
        {
            if (!bought)
            {
                connectedAbility.AddDeactivator(this);
            }
            else
            {
                connectedAbility.RemoveDeactivator(this);
            }
        }
    }
    #endregion
}
