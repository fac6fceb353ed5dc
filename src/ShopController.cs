using System;
using UnityEngine;

/// <summary>
/// The shop's tabs: initialises every panel and paid tab, and switches between the panels.
/// </summary>
public class ShopController : MonoBehaviour
{
    private static ShopController instance;
    public static ShopController Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<ShopController>();
            return instance;
        }
    }

    [Serializable]
    public class Tab
    {
        public ShopPanel panel;
        [Tooltip("Optional: locks the tab until it is bought.")]
        public PaidTab paidTab;
    }

    public Tab[] tabs;
    public BuyTabScreen buyTabScreen;

    private int currentTab = -1, previousTab = -1;

    void Start()
    {
        // Panels first: the paid tabs read the selected skin that the skins shop loads.
        foreach (Tab tab in tabs)
        {
            tab.panel.Initialize();
        }
        foreach (Tab tab in tabs)
        {
            if (tab.paidTab != null) tab.paidTab.Initialize();
        }
        foreach (Tab tab in tabs)
        {
            tab.panel.gameObject.SetActive(false);
        }
        SelectTab(0);
    }

    /// <summary>
    /// Closes the open panel and opens the one at index; a locked paid tab also shows the buy
    /// screen, which returns to the previous tab when left without buying.
    /// </summary>
    public void SelectTab(int index)
    {
        if (index != currentTab)
        {
            previousTab = currentTab;
            if (buyTabScreen != null) buyTabScreen.gameObject.SetActive(false);
        }
        if (currentTab >= 0)
        {
            tabs[currentTab].panel.OnClose();
            tabs[currentTab].panel.gameObject.SetActive(false);
        }
        currentTab = index;
        tabs[index].panel.gameObject.SetActive(true);
        tabs[index].panel.OnOpen();

        PaidTab paidTab = tabs[index].paidTab;
        if (paidTab != null && !paidTab.bought)
        {
            buyTabScreen.Show(paidTab, previousTab);
        }
    }
}
