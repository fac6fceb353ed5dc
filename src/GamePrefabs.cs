/*
 * Holds prefab references and a list of spawn groups. Awake fills each group at the child points
 * of its container. Every Update checks one spawned entry per group, returning the point of a
 * destroyed object to the free pool and, with keepCount, spawning a replacement there or
 * elsewhere.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GamePrefabs : MonoBehaviour
{
    private static GamePrefabs instance;
    public static GamePrefabs Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<GamePrefabs>();

            return instance;
        }
    }

    public List<GameItem> items;
    
    /// <summary>
    /// BotManager draws from these bot and ally prefabs at random when it populates the world.
    /// </summary>
    public Bot[] bots;
    public GameObject[] allys;
    public GameObject makeChildParticles;
    public GameObject childBot;
    public GameObject childGrowUpParticles;
    public GameObject mapMark;
    public GameObject mannequinCamera;

    [Serializable]
    public class GameItem
    {
        public string name;
        public string tag;
        public GameObject[] items;
        public Transform pointsContainer;

        [HideInInspector]
        public Transform container;
        [HideInInspector]
        public Transform[] points;
        public bool spawnAll = true;
        public int spawnCount;
        public bool keepCount;

        public bool randomYRotation = true;

        public void Spawn()
        {
            // Points are reread on every call, but the container, free pool and spawned list are
            // built only on the first call, so a later call keeps earlier records.
            points = pointsContainer.Childs();
            if (container == null)
            {
                container = new GameObject(name).transform;
                container.parent = GamePrefabs.Instance.transform;
                usefulPoints = new List<Transform>(points);
                spawned = new List<Spawned>();
            }

            if (spawnAll)
            {
                // Every point gets an item whether or not it is still in the free pool.
                for (int i = 0; i < points.Length; i++)
                {
                    SpawnItem(points[i]);
                }
            }
            else
            {
                for (int i = 0; i < spawnCount; i++)
                {
                    SpawnItem(usefulPoints.RandomItem());
                }
            }
        }

        private void SpawnItem(Transform point)
        {
            Quaternion rotation;
            if (randomYRotation) rotation = QuaternionExtensions.RandomYRotation();
            else rotation = point.rotation;
            GameObject spawn = Instantiate(items.RandomItem(), point.position, rotation);
            spawn.transform.parent = container;
            // An empty tag keeps the tag set on the prefab.
            if (!string.Equals(tag, string.Empty)) spawn.tag = tag;
            var newSpawn = new Spawned(spawn, point);
            spawned.Add(newSpawn);
            usefulPoints.Remove(point);
        }

        /// <summary>
        /// Round-robin cursor, advanced by one entry per frame.
        /// </summary>
        private int checkIndex;
        private List<Spawned> spawned;
        private List<Transform> usefulPoints;

        public class Spawned
        {
            public GameObject go;
            public Transform point;

            public Spawned(GameObject _go, Transform _point)
            {
                go = _go;
                point = _point;
            }
        }

        public void CheckSpawned()
        {
            // Past the end the cursor wraps to 0 and this call does nothing, so three entries are
            // checked on three frames and the fourth frame only resets.
            if (checkIndex >= spawned.Count || checkIndex < 0)
            {
                checkIndex = 0;
                return;
            }

            // A destroyed Unity object compares equal to null here.
            if (spawned[checkIndex].go == null)
            {
                usefulPoints.Add(spawned[checkIndex].point);
                if (keepCount)
                {
                    // The freed point is last in the pool and the draw leaves the last out, so the
                    // respawn takes the freed point only when no other is free.
                    SpawnItem(usefulPoints[UnityEngine.Random.Range(0, usefulPoints.Count - 1)]);
                }

                spawned.RemoveAt(checkIndex);
                // Stepping back lets the increment below land on the same index, which now holds
                // the next entry.
                checkIndex--;
            }
            checkIndex++;
        }
    }

    void Awake()
    {
        foreach (var item in items)
        {
            item.Spawn();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        foreach (var item in items)
        {
            item.CheckSpawned();
        }
    }
}
