/*
 * Pulls balance values from the sheet named by GameManager.balanceSheetId. Only when
 * loadFoodParameters is set, food rows overwrite health and satiety on the matching Food prefabs.
 * Two named rows of the shop sheet then set the standard reward and the paid-version start money.
 */
using UnityEngine;
using GameCore;

using System;
using System.Collections.Generic;

public class CloudHelper : MonoBehaviour
{
    private static CloudHelper instance;
    public static CloudHelper Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<CloudHelper>();
            return instance;
        }
    }

    [Header("Подгрузка значений еды из облака в префабы. Меняет префабы!")]
    public bool loadFoodParameters;
    public List<Food> foodPrefabs;

    [Serializable]
    public class FoodCloudData
    {
        public string name;
        public float health;
        public float satiety;
    }

    [Serializable]
    public class ShopParameters
    {
        public string name;
        public int value;
    }

    public void LoadData()
    {
        if (loadFoodParameters)
        {
            var foods = SheetReader.ReadSheet<FoodCloudData>(GameManager.balanceSheetId, "Food");
            foreach (var food in foods)
            {
                // The match is by exact, case-sensitive name; rows with no matching prefab are
                // skipped, and where prefabs share a name only the first one takes the values.
                Food currentFood = foodPrefabs.Find(o => (o.name.Equals(food.name)));
                if (currentFood != null)
                {
                    currentFood.healthRestore = food.health;
                    currentFood.satietyRestore = food.satiety;
                }
            }
        }

        var shop = new List<ShopParameters>(SheetReader.ReadSheet<ShopParameters>(GameManager.balanceSheetId, "ShopParameters"));
        ShopParameters reward = shop.Find(o => (o.name.Equals("REWARD")));
        // A missing row leaves the value that GameManager already holds.
        if (reward != null) GameManager.Instance.standartReward = reward.value;
        ShopParameters amazon = shop.Find(o => (o.name.Equals("AMAZON")));
        if (amazon != null) GameManager.Instance.paidVersionStartMoney = amazon.value;
    }
}
