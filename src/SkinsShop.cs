/*
 * Runs a skin shop for one of the player's customize abilities. Initialize runs once: it binds the
 * player's live ability, optionally overwrites skin data from a balance sheet and loads owned
 * skins. It then builds one tile per skin by cloning the template, collects the other shop tiles
 * that mirror the skin, and applies the saved selection. SelectSkin selects or buys a skin, saves,
 * updates the mirrors and relabels the tiles, while OnOpen only refreshes the mirrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnalyticsPack;
using UnityEngine;
using GameCore;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Row of the balance sheet, matched to skins by position; bonusStats and maxStats become a skin's
/// minValue and maxValue.
/// </summary>
[Serializable]
public class SkinCloudData
{
    public string name;
    public int bonusStats;
    public int maxStats;
    public int price;
}

public class SkinsShop : ShopPanel
{
    private static SkinsShop instance;
    public static SkinsShop Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SkinsShop>();
            }
            return instance;
        }
    }

    /// <summary>
    /// When set, Initialize overwrites skin names, stat ranges and prices from the sheet named
    /// after this GameObject.
    /// </summary>
    [Header("Подгружать значения из облака (лист по имени gameObject'а")]
    public bool useCloudData;
    /// <summary>
    /// A main shop takes the static instance in Initialize even if Instance already found another
    /// shop.
    /// </summary>
    public bool mainShop;
    [HideInInspector]
    public string customizeName;

    public CustomizeAbillity customize;
    public SkinShopItem templateSkin;
    [SerializeField]
    private Scrollbar horizontalScroll;
    [SerializeField]
    private GameObject[] selectedIndicators;
    public List<ShopItem> otherItems;
    public List<CustomizeAbillity> otherCustomizeAbillities;
    public Skin[] skins;

    [HideInInspector]
    public int selectedSkin;
    private SkinShopItem[] skinsItems;
    
    public void UpdateScrollIndicators()
    {
        // Maps the scroll value to one lit indicator; for example, 5 indicators and value 0.5 give
        // index 2, and value 1 gives 5, which is clamped to 4.
        int index = Mathf.Clamp((int)( horizontalScroll.value * selectedIndicators.Length), 0, selectedIndicators.Length - 1);
        for (int i = 0; i < selectedIndicators.Length; i++)
        {
            selectedIndicators[i].SetActive(i == index);
        }
    }

    private void OnValidate()
    {
        if (customize != null)
        {
            customizeName = customize.GetType().FullName;
        }
    }

    public override void Initialize()
    {
        if (!initialized)
        {
            if (mainShop && instance != this)
            {
                instance = this;
            }
            FindCustomize();

            SkinCloudData[] skinCloudDatas = null;
            if (useCloudData)
            {
                skinCloudDatas = SheetReader.ReadSheet<SkinCloudData>(GameManager.balanceSheetId, name);
                if (skinCloudDatas != null)
                {
                    // Overrides apply only when the row count equals the skin count; otherwise
                    // both counts are logged and the inspector values stay.
                    if (skinCloudDatas.Length == skins.Length)
                    {
                        for (int i = 0; i < skinCloudDatas.Length; i++)
                        {
                            skins[i].name = skinCloudDatas[i].name;
                            skins[i].minValue = skinCloudDatas[i].bonusStats;
                            skins[i].maxValue = skinCloudDatas[i].maxStats;
                            skins[i].price = skinCloudDatas[i].price;
                        }
                    }
                    else
                    {
                        Debug.LogError("Количество скинов в магазине и в облаке не совпадает! " 
                            + skins.Length + " в магазине и " + skinCloudDatas.Length + " в таблице");
                    }
                }
            }
            
            // Loads before the tiles are built and before SelectSkin reads customize.selected at
            // the end.
            LoadPlayerPrefs();
            Transform shop = templateSkin.transform.parent;

            // The template itself becomes tile 0 and is set up before cloning, so each clone
            // starts as a copy of the prepared template.
            templateSkin.skin = skins[0];
            templateSkin.price = skins[0].price;
            Mannequin.CreateMannequin(templateSkin);
            var customizes = templateSkin.GetComponentsInChildren<CustomizeAbillity>(true);
            foreach (var customize in customizes)
            {
                if (customize.GetType().ToString().Equals(customizeName))
                {
                    templateSkin.mannequin.mainCustomize = customize;
                    customize.SetCustom(0);
                }
            }
            
            skinsItems = new SkinShopItem[skins.Length];
            skinsItems[0] = templateSkin;
            for (int i = 1; i < skins.Length; i++)
            {
                skinsItems[i] = Instantiate(templateSkin);
                // Setting parent keeps the clone's world transform, so the local scale is reset to
                // the template's.
                skinsItems[i].transform.parent = shop;
                skinsItems[i].transform.localScale = templateSkin.transform.localScale;
                skinsItems[i].skin = skins[i];
                skinsItems[i].index = i;
                Mannequin.CreateMannequin(skinsItems[i]);
                skinsItems[i].mannequin.mainCustomize.SetCustom(i);
            }
            
            // Every ShopItem under the GameManager, inactive ones included, is treated as a mirror
            // of the chosen skin, minus this shop's own tiles.
            otherItems = new List<ShopItem>(GameManager.Instance.GetComponentsInChildren<ShopItem>(true));

            otherItems.RemoveAll((o) => skinsItems.Contains(o));
            // After the rebuild, so the mirrors are collected from this list and not the inspector's.
            SelectSkin(customize.selected);
            initialized = true;
        }
    }

    /// <summary>
    /// An owned skin is selected directly. An unowned one is bought; the nested call then finds it
    /// owned and does the saving and relabelling, which the outer call repeats. If buying fails,
    /// the previous selection stays, so with 2 selected, an unaffordable 4 leaves 2 marked
    /// Selected.
    /// </summary>
    public void SelectSkin(int index)
    {
        if (skins[index].bought)
        {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
        }
        else if (BuyCustom(index))
        {
            skinsItems[index].Bought = true;
            skinsItems[index].priceText.gameObject.SetActive(false);
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
            SelectSkin(index);
        }

        SavePlayerPrefs();
        UpdateOtherItems(selectedSkin);
        foreach (var item in skinsItems)
        {
            item.stateText.text = "Select";
        }
        skinsItems[selectedSkin].stateText.text = "Selected";
    }

    public override void OnOpen()
    {
        UpdateOtherItems(selectedSkin);
    }

    public override void OnClose()
    {
    }

    private void UpdateOtherItems(int index)
    {
        // The mirror list is built lazily when it is empty. Each other item gets a mannequin if it
        // lacks one, and its child component of the same runtime type as customize is kept. If
        // none match, the list stays empty and the search repeats on the next call.
        if (otherCustomizeAbillities == null || otherCustomizeAbillities.Count == 0)
        {
            otherCustomizeAbillities = new List<CustomizeAbillity>();
            foreach (ShopItem item in otherItems)
            {
                if (item.mannequin == null)
                {
                    Mannequin.CreateMannequin(item);
                }
                var customize = item.mannequin.GetComponentInChildren(this.customize.GetType(), true) as CustomizeAbillity;
                if (customize)
                {
                    otherCustomizeAbillities.Add(customize);
                }
            }
        }
        foreach (var item in otherCustomizeAbillities)
        {
            item.SetCustom(index);
        }
    }

    public virtual bool BuyCustom(int index)
    {
        Skin skin = skins[index];
        // Charges only for an unowned skin; on success it marks the skin owned and stores the
        // index in customize.selected. Otherwise SetCustom is called with no index.
        if (!skin.bought && GameManager.Instance.Buy(skin.price))
        {
            skin.bought = true;
            customize.selected = index;
            return true;
        }
        customize.SetCustom();
        return false;
    }

    void SavePlayerPrefs()
    {
        // Uses the same key format as AgesShop, so keys differ only by the ability type; skin 0 is
        // never stored because LoadPlayerPrefs always marks it owned.
        PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_selected", selectedSkin);
        for (int i = 1; i < skins.Length; i++)
        {
            PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_" + i + "_bought", skins[i].bought ? 1 : 0);
        }
    }

    void LoadPlayerPrefs()
    {
        // Missing keys read as 0, so a first run selects skin 0 with only skin 0 owned.
        customize.selected = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_selected");
        skins[0].bought = true;
        for (int i = 1; i < skins.Length; i++)
        {
            skins[i].bought = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_" + i + "_bought") != 0;
        }
    }

    void FindCustomize()
    {
        // If no ability's full type name matches, the inspector's customize is kept.
        foreach (Ability abillity in Player.Instance.abilities)
        {
            string type = abillity.GetType().FullName;
            if (string.Equals(type, customizeName))
            {
                customize = abillity as CustomizeAbillity;
                break;
            }
        }
    }

    [Serializable]
    public class Skin
    {
        public string name;
        public int price;
        public bool bought;
        public string description;
        public int minValue;
        public int maxValue;
    }
}
