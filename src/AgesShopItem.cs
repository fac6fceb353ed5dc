/*
 * Shows one age on a shop tile. SetAge looks up the mannequin's AgeAbility on first use, switches
 * it to that age's position in its ages list and shows the age's name.
 */
using UnityEngine.UI;

public class AgesShopItem : ShopItem
{
    public Text ageName;
    public Text descriptionText;
    public AgeAbility ageAbility;
    public AgesShop shop;

    public void SetAge(AgesShop.AgeItem ageItem)
    {
        if (ageAbility == null)
        {
            ageAbility = mannequin.GetAbility<AgeAbility>();
        }
        ageAbility.SetCustom(ageAbility.ages.IndexOf(ageItem.age));
        ageName.text = ageItem.age.name;
    }
}
