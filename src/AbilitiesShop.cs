using UnityEngine;
using GameCore;

/// <summary>
/// Shop panel of ability upgrades: one UpgradableAbility row per ability, the level saved in
/// PlayerPrefs.
/// </summary>
public class AbilitiesShop : ShopPanel
{
    public UpgradableAbility[] upgradableAbilities;

    public override void Initialize()
    {
        if (!initialized)
        {
            for (int i = 0; i < upgradableAbilities.Length; i++)
            {
                UpgradableAbility row = upgradableAbilities[i];
                row.shop = this;
                row.index = i;
                row.ability.level = PlayerPrefs.GetInt(LevelKey(row));
                row.ability.UpdateLevel();
                UpdateRow(row);
            }
            initialized = true;
        }
    }

    /// <summary>
    /// Buys the next level of the row's ability: levelsPrices[level] is the price of going from
    /// level to level + 1.
    /// </summary>
    public void Upgrade(int index)
    {
        UpgradableAbility row = upgradableAbilities[index];
        Ability ability = row.ability;
        if (ability.level < row.levelsPrices.Length && GameManager.Instance.Buy(row.levelsPrices[ability.level]))
        {
            ability.level++;
            ability.UpdateLevel();
            PlayerPrefs.SetInt(LevelKey(row), ability.level);
            UpdateRow(row);
        }
    }

    private void UpdateRow(UpgradableAbility row)
    {
        int level = row.ability.level;
        row.bar.Fill = level;
        bool canUpgrade = level < row.levelsPrices.Length;
        row.buyButton.SetActive(canUpgrade);
        if (canUpgrade)
        {
            row.priceText.text = row.levelsPrices[level].ToString();
        }
    }

    private static string LevelKey(UpgradableAbility row)
    {
        return "abilityLevel_" + row.abilityTypeName;
    }
}
