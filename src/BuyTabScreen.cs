/*
 * Serves as the purchase popup for a PaidTab. Show records the tab and the shop tab index to
 * return to. Buy charges the price through GameManager and unlocks the tab on success. Close hides
 * the popup and, if the tab is still not bought, has the shop select the return tab.
 */
using UnityEngine;
using GameCore;
using UnityEngine.UI;

public class BuyTabScreen : MonoBehaviour
{
    public Text priceText;

    PaidTab currentTab;
    int returnTabIndex;

    public void Show(PaidTab tab, int _returnTabIndex)
    {
        currentTab = tab;
        priceText.text = tab.price.ToString();
        gameObject.SetActive(true);
        returnTabIndex = _returnTabIndex;
    }

    public void Buy()
    {
        // When the charge fails, the popup stays open and the tab stays locked.
        if (GameManager.Instance.Buy(currentTab.price))
        {
            currentTab.Buy();
            Close();
        }
    }
    public void Close()
    {
        gameObject.SetActive(false);
        if (!currentTab.bought)
        {
            ShopController.Instance.SelectTab(returnTabIndex);
        }
    }
}
