using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameCore;

// Контроллер, который спавнит ботов и удаляет боты слишком далеко от игрока
public class BotManager : MonoBehaviour
{
    private static BotManager instance;
    public static BotManager Instance
    {
        get
        {
            // Lazily looked up on first access; returns null when no BotManager is in the scene,
            // and the lookup repeats on every call until one exists.
            if (instance == null) instance = FindObjectOfType<BotManager>();
            return instance;
        }
    }

    // Текущий шаг проверки ботов. Порядок: шаг, шаг + ботовЗаШаг, шаг + ботовЗаШаг * 2...
    public int currentStep;

    // Точки спавна ботов
    public Transform wayPointsContainer;
    [HideInInspector]
    public Transform[] wayPoints;
    // Используемые точки спавна
    public List<Transform> spawnedTransforms;

    public Transform allysPointsContainer;
    [HideInInspector]
    public Transform[] allysPoints;

    [HideInInspector]
    public List<Bot> bots;
    private float sqrMaxBotDistance;
    private float sqrMinBotDistance;
    private Transform player;
    private Transform botContainer;
    public float minBotSpawnDistance = 100;
    public float maxBotSpawnDistance = 150;
    // Ограничение количества ботов в окружении игрока
    public int maxActiveBots = 30;
    // Союзные животные рядом с игроком, заполняются спавном
    public int allysCount = 5;
    public int respawnSpeed = 10;
    // За один кадр проверяется ботов
    public int botCheckStep = 10;

    void Awake()
    {
        wayPoints = wayPointsContainer.Childs();
        allysPoints = allysPointsContainer.Childs();
    }

    // Use this for initialization
    void Start()
    {
        botContainer = new GameObject("BotsContainer").transform;
        player = Player.Instance.transform;

        // Squared distances let the checks compare sqrMagnitude without a square root; with
        // defaults 100 and 150 the spawn band is 10000 to 22500.
        sqrMaxBotDistance = maxBotSpawnDistance * maxBotSpawnDistance;
        sqrMinBotDistance = minBotSpawnDistance * minBotSpawnDistance;
        Initialize();
        StartCoroutine(InstantiateBotsCoroutine());
    }

    // Update is called once per frame
    void Update()
    {
        // Bots are checked in slices: with botCheckStep 10 and step 2, indices 20 to 29 are
        // checked this frame.
        int botToCheck = currentStep * botCheckStep;
        for (int x = botToCheck; x < botToCheck + botCheckStep && x < bots.Count; x++) CheckBot(bots[x]);
        currentStep++;
        // Wraps once the next slice would start past the list end; with 25 bots, steps 0, 1 and 2
        // cover 0-9, 10-19 and 20-24, then step 3 makes 30 > 25 and resets to 0.
        if (currentStep * botCheckStep > bots.Count) currentStep = 0;
    }

    /// <summary>
    /// Выбирает случайные точки из контейнера восстановления ботов и создает ботов на этом месте.
    /// Не спавнит, если слишком близко или далеко
    /// </summary>
    private void Initialize()
    {
        // Works on a copy so removing tried points does not touch wayPoints.
        List<Transform> botPoints = new List<Transform>(wayPoints);

        // Первое создание ботов, спавнит ботов рядом
        for (int i = 0; i < maxActiveBots && botPoints.Count > 0;)
        {
            int number = UnityEngine.Random.Range(0, botPoints.Count);
            Transform currentWayPoint = botPoints[number];

            float sqrDistance = (player.position - currentWayPoint.position).sqrMagnitude;
            if (sqrDistance > sqrMinBotDistance && sqrDistance < sqrMaxBotDistance)
            {
                Bot newBot = Instantiate(GamePrefabs.Instance.bots.RandomItem(), currentWayPoint.position, currentWayPoint.rotation, botContainer);
                bots.Add(newBot);
                newBot.spawnPoint = currentWayPoint;
                spawnedTransforms.Add(currentWayPoint);
                i++;
            }
            // Each point is tried once, whether or not it was in range, so no point gets two bots.
            botPoints.RemoveAt(number);
        }

        // Создание союзников
        for (int i = 0; i < allysCount; i++)
        {
            // Allies may share a spawn point; RandomizeXZ(2) offsets them so they do not all
            // appear at the same position.
            Transform spawnPoint = allysPoints.RandomItem();
            Instantiate(GamePrefabs.Instance.allys.RandomItem(), spawnPoint.position.RandomizeXZ(2), spawnPoint.rotation, botContainer);
        }
    }

    /// <summary>
    /// Runs for the whole lifetime of the component, topping bots back up to maxActiveBots from
    /// points that are free.
    /// </summary>
    private IEnumerator InstantiateBotsCoroutine()
    {
        while (true)
        {
            // Репопуляция животных
            List<Transform> botPoints = new List<Transform>(wayPoints);
            botPoints.RemoveAll(o => (spawnedTransforms.Contains(o)));
            for (int pointIndex = 0; pointIndex < spawnedTransforms.Count; pointIndex++)
            {
                botPoints.Remove(spawnedTransforms[pointIndex]);
                // Yields every third removal to spread the list work over several frames.
                if (pointIndex % 3 == 0) yield return 0;
            }

            int spawnedCount = spawnedTransforms.Count;
            int i = 0;
            while (spawnedCount < maxActiveBots && botPoints.Count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, botPoints.Count);
                Transform randomPoint = botPoints[randomIndex];

                float sqrDistance = (player.position - randomPoint.position).sqrMagnitude;
                if (sqrDistance > sqrMinBotDistance && sqrDistance < sqrMaxBotDistance)
                {
                    Bot newBot = Instantiate(GamePrefabs.Instance.bots.RandomItem(), randomPoint.position, randomPoint.rotation, botContainer);
                    bots.Add(newBot);
                    newBot.spawnPoint = randomPoint;
                    spawnedTransforms.Add(randomPoint);
                    spawnedCount++;
                }
                botPoints.RemoveAt(randomIndex);

                i++;
                // After respawnSpeed + 1 attempts the coroutine yields a frame, limiting
                // instantiation per frame.
                if (i > respawnSpeed)
                {
                    i = 0;
                    yield return 0;
                }
            }
            // Each round ends on a frame, so with no spawned bot and no point in range the loop
            // does not freeze the game.
            yield return 0;
        }
    }

    private void CheckBot(Bot bot)
    {
        CheckBot(bot.gameObject);
    }

    private void CheckBot(GameObject bot)
    {
        float sqrDistance = (player.position - bot.transform.position).sqrMagnitude;
        if (sqrDistance > sqrMaxBotDistance)
        {
            // Only the GameObject is destroyed here; the bots list and spawnedTransforms are
            // cleared only through RemoveBot.
            Destroy(bot);
        }
    }

    /// <summary>
    /// Frees the bot's spawn point for respawning and drops it from the checked list; a null bot is
    /// ignored.
    /// </summary>
    public void RemoveBot(Bot bot)
    {
        if (bot != null)
        {
            if (bot.spawnPoint != null)
            {
                spawnedTransforms.Remove(bot.spawnPoint);
            }
            bots.Remove(bot);
        }
    }
}
