/*
 * A tile for one SkinsShop skin. Initialize is called from Start and runs once: it does the base
 * mannequin setup and fills in price, name and description. Bought shows either the price or the
 * state text, and index 0 always counts as bought. Select passes the tile's index to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinShopItem : ShopItem
{
    public Text priceText;
    public Text stateText;
    public Text skinName;
    public Text descriptionText;
    public int price;
    public int index;
    public SkinsShop.Skin skin;
    public SkinsShop shop;

    public bool Bought
    {
        set
        {
            priceText.gameObject.SetActive(!value);
            stateText.gameObject.SetActive(value);
        }
    }

    private void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (!initialized)
        {
            base.Initialize();
            priceText.text = skin.price.ToString();
            Bought = index == 0 || skin.bought;
            skinName.text = skin.name;
            descriptionText.text = skin.description;
        }
    }

    public void Select()
    {
        shop.SelectSkin(index);
    }
}
