/*
 * Keeps the money amounts granted for tasks, kills by animal kind, eating plain or special food
 * and having a child, editable in the inspector and reached through the lazily found Instance.
 */
using UnityEngine;

public class GameRewardsController : MonoBehaviour
{
    private static GameRewardsController instance;
    public static GameRewardsController Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<GameRewardsController>();
            return instance;
        }
    }
    [Header("Награды за действия")]
    public int completeTask = 50;
    public int killPeacefulAnimal = 25;
    public int killAgressiveAnimal = 50;
    public int killBoss = 100;
    public int eatFood = 5;
    public int eatSpecialFood = 25;
    public int makeChild = 100;

    public void Test()
    {

    }
}
