/*
 * Runs a shop that moves the player's AgeAbility forward through a ring of ages. Initialize runs
 * once: it finds the player's live ability by the type name OnValidate stored, loads owned ages
 * and the selection from PlayerPrefs, and gives each tile a mannequin. UpgradeAge picks the next
 * age in the ring and selects it if owned, or buys it through BuyCustom. It then saves and calls
 * OnOpen, which refreshes the tiles, the buy or grow button and the price.
 */
using System;
using AnalyticsPack;
using UnityEngine;
using GameCore;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class AgesShop : ShopPanel
{
    private static AgesShop instance;
    public static AgesShop Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AgesShop>();
            }
            return instance;
        }
    }

    [HideInInspector]
    public string customizeName;
    public AgeAbility ageAbility;
    public AgesShopItem[] ageShopItems;
    public GameObject buttonBuy;
    public Text priceText;
    public GameObject buttonGrow;
    public AgeItem[] ageItems;

    [HideInInspector]
    public int selectedAge;

    private void OnValidate()
    {
        if (ageAbility != null)
        {
            customizeName = ageAbility.GetType().FullName;
        }
    }

    public override void Initialize()
    {
        if (!initialized)
        {
            FindCustomize();
            LoadPlayerPrefs();
            
            for (int i = 0; i < ageShopItems.Length; i++)
            {
                ageShopItems[i].shop = this;
                Mannequin.CreateMannequin(ageShopItems[i]);
                var customizes = ageShopItems[i].GetComponentsInChildren<CustomizeAbillity>(true);
                foreach (var customize in customizes)
                {
                    // Only the mannequin's component of the same type as the player's ability
                    // becomes its mainCustomize, and it is reset to the first age.
                    if (customize.GetType().ToString().Equals(customizeName))
                    {
                        ageShopItems[i].mannequin.mainCustomize = customize;
                        customize.SetCustom(0);
                    }
                }

                int age = selectedAge + i;
                if (age >= ageItems.Length) { age -= ageItems.Length; }
            }
            ageAbility.SetCustom(selectedAge);
            initialized = true;
        }
    }

    public void UpgradeAge()
    {
        // Steps to the next index with wrap-around; with 4 ages, 1 gives 2 and 3 gives 0.
        int newAgeIndex = selectedAge;
        if (newAgeIndex >= ageItems.Length - 1)
            newAgeIndex = -1;
        newAgeIndex++;
        // An owned age is selected without charge, while an unowned one needs a successful
        // purchase; if buying fails, the selection stays as it was.
        if (ageItems[newAgeIndex].bought)
        {
            selectedAge = newAgeIndex;
            ageAbility.Grow();
        }
        else if (BuyCustom(newAgeIndex))
        {
            ageItems[newAgeIndex].bought = true;
            ageAbility.Grow();
            selectedAge = newAgeIndex;
        }

        SavePlayerPrefs();
        OnOpen();
    }

    public virtual bool BuyCustom(int index)
    {
        AgeItem age = ageItems[index];
        // Charges only for an age not yet owned, and reports the purchase with a 1-based index.
        if (!age.bought && GameManager.Instance.Buy(age.price))
        {
            age.bought = true;
            Analytics.Instance.events.main.BuyItem(2, index+1);
            return true;
        }

        return false;
    }
    
    public override void OnOpen()
    {
        base.OnOpen();
        for (int i = 0; i < ageShopItems.Length; i++)
        {
            // Tile i shows the age i steps after the selection, so 4 ages, 3 tiles and selection 2
            // show 2, 3 and 0. One subtraction handles the wrap as long as there are no more tiles
            // than ages.
            int ageIndex = selectedAge + i;
            if (ageIndex >= ageItems.Length)
            {
                ageIndex -= ageItems.Length;
            }
            ageShopItems[i].SetAge(ageItems[ageIndex]);
        }
        int nextLevelIndex = selectedAge;
        if (nextLevelIndex >= ageItems.Length - 1)
            nextLevelIndex = -1;
        nextLevelIndex++;
        // The buttons and price describe the next age in the ring, the one UpgradeAge would move
        // to.
        buttonBuy.SetActive(!ageItems[nextLevelIndex].bought);
        buttonGrow.SetActive(ageItems[nextLevelIndex].bought);
        priceText.text = ageItems[nextLevelIndex].price.ToString();
    }

    void SavePlayerPrefs()
    {
        // Keys are built from the ability's runtime type; age 0 is not stored because
        // LoadPlayerPrefs always marks it owned.
        PlayerPrefs.SetInt("Customizable_" + ageAbility.GetType() + "_selected", selectedAge);
        for (int i = 1; i < ageItems.Length; i++)
        {
            PlayerPrefs.SetInt("Customizable_" + ageAbility.GetType() + "_" + i + "_bought", ageItems[i].bought ? 1 : 0);
        }
    }

    void LoadPlayerPrefs()
    {
        // A missing key reads as 0, so a first run selects age 0 with only age 0 owned.
        ageAbility.selected = PlayerPrefs.GetInt("Customizable_" + ageAbility.GetType() + "_selected");
        selectedAge = ageAbility.selected;
        ageItems[0].bought = true;
        for (int i = 1; i < ageItems.Length; i++)
        {
            ageItems[i].bought = PlayerPrefs.GetInt("Customizable_" + ageAbility.GetType() + "_" + i + "_bought") != 0;
        }
    }

    void FindCustomize()
    {
        // If no ability's full type name matches, the inspector's ageAbility is kept.
        foreach (Ability abillity in Player.Instance.abilities)
        {
            string type = abillity.GetType().FullName;
            if (string.Equals(type, customizeName))
            {
                ageAbility = abillity as AgeAbility;
                break;
            }
        }
    }

    [Serializable]
    public class AgeItem
    {
        public Age age;
        public int price;
        public bool bought;
        public string description;
    }
}
