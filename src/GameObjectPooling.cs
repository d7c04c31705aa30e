using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Runs the selected level from its LevelDetails: spawns its enemies (EnemyType1..4 counts), the
/// flight patterns and the boss, marks enemies to drop resources, and pools the medals, resources,
/// ground enemies, targets and explosions. It ends the level with GameUIController.PlayerGameWin
/// once every enemy of a normal level is spawned and gone, or the required targets of a bombing
/// level are hit (a boss level ends with its boss).
/// </summary>
public class GameObjectPooling : MonoBehaviour
{
    public enum LevelType
    {
        NormalLevel,
        BombingLevel,
        BossLevel
    }

    /// <summary>
    /// The order matches the pools array, which is indexed by these values.
    /// </summary>
    public enum ObjectType
    {
        Medal,
        Resource,
        GroundEnemy,
        Target,
        Explosion
    }

    public enum ResourceType
    {
        Oil,
        Food,
        Water
    }

    public static GameObjectPooling Instance;

    public LevelType levelType;

    public EnemyType1 enemyType1 = new EnemyType1();
    public EnemyType2 enemyType2 = new EnemyType2();
    public EnemyType3 enemyType3 = new EnemyType3();
    public EnemyType4 enemyType4 = new EnemyType4();
    public Transform[] spawnPoints;
    public float spawnDelay = 3f;
    public List<GameObject> patterns = new List<GameObject>();
    /// <summary>
    /// A pattern may start on every patternEvery-th spawn while none is flying.
    /// </summary>
    public int patternEvery = 5;
    public GameObject boss;

    public GameObject medalPrefab, resourcePrefab, targetPrefab, explosionPrefab;
    public List<GameObject> groundEnemyPrefabs = new List<GameObject>();
    public Sprite[] planeSkinPool;

    public List<GameObject> medalPool = new List<GameObject>();
    public List<GameObject> resourcePool = new List<GameObject>();
    List<GameObject> groundEnemyPool = new List<GameObject>();
    List<GameObject> targetPool = new List<GameObject>();
    List<GameObject> explosionPool = new List<GameObject>();
    List<GameObject>[] pools;

    public ResourceType resourceType;
    public int enemyDestroyed;
    public int requiredTargets;
    /// <summary>
    /// Targets the level can still show; TargetScript lowers it.
    /// </summary>
    public int totalTargets;
    public bool isPatternActive;
    public bool isResourceDropped;
    /// <summary>
    /// Whether the next target to reach the boundary shows itself. It is set again whenever a shown
    /// target is done with, while the level has targets left.
    /// </summary>
    public bool isTargetActive;

    GameObject[] enemyPrefabs;
    int[] enemiesLeft;
    int enemyTotal, enemiesSpawned;
    List<GameObject> enemies = new List<GameObject>();
    bool isLevelDone;

    void Awake()
    {
        Instance = this;

        // Read again: a restart or replay from the pause menu changes SelectedLevel without it.
        DatabaseManager.Instance.GetLevelDetails();
        IDictionary level = DatabaseManager.Instance.levelDetailDict;
        levelType = (LevelType)Enum.Parse(typeof(LevelType), (string)level["LevelType"] + "Level");
        enemyType1.Count = int.Parse((string)level["EnemyType1"]);
        enemyType2.Count = int.Parse((string)level["EnemyType2"]);
        enemyType3.Count = int.Parse((string)level["EnemyType3"]);
        enemyType4.Count = int.Parse((string)level["EnemyType4"]);
        requiredTargets = int.Parse((string)level["RequiredTargets"]);
        totalTargets = int.Parse((string)level["TotalTargets"]);
        isTargetActive = levelType == LevelType.BombingLevel && totalTargets > 0;

        enemyPrefabs = new[] { enemyType1.enemyType1Prefab, enemyType2.enemyType2Prefab, enemyType3.enemyType3Prefab, enemyType4.enemyType4Prefab };
        enemiesLeft = new[] { enemyType1.Count, enemyType2.Count, enemyType3.Count, enemyType4.Count };
        enemyTotal = enemyType1.Count + enemyType2.Count + enemyType3.Count + enemyType4.Count;

        pools = new[] { medalPool, resourcePool, groundEnemyPool, targetPool, explosionPool };
        CreatePool(ObjectType.Medal, 10);
        CreatePool(ObjectType.Resource, 3);
        CreatePool(ObjectType.GroundEnemy, 5 * groundEnemyPrefabs.Count);
        if (levelType == LevelType.BombingLevel)
            CreatePool(ObjectType.Target, 3);
        CreatePool(ObjectType.Explosion, 10);
    }

    void Start()
    {
        StartCoroutine(RunLevel());
    }

    void CreatePool(ObjectType type, int size)
    {
        for (int i = 0; i < size; i++)
            ReturnObject(Instantiate(Prefab(type, i), transform), type);
    }

    /// <summary>
    /// Ground enemies take turns among their prefabs.
    /// </summary>
    GameObject Prefab(ObjectType type, int index)
    {
        switch (type)
        {
            case ObjectType.Medal: return medalPrefab;
            case ObjectType.Resource: return resourcePrefab;
            case ObjectType.GroundEnemy: return groundEnemyPrefabs[index % groundEnemyPrefabs.Count];
            case ObjectType.Target: return targetPrefab;
            default: return explosionPrefab;
        }
    }

    /// <summary>
    /// Like BulletPoolManager.GetObject: the object leaves its pool and comes back inactive, so the
    /// caller places and activates it. An empty pool makes a new one.
    /// </summary>
    public GameObject GetObject(ObjectType type)
    {
        List<GameObject> pool = pools[(int)type];
        if (pool.Count == 0)
        {
            GameObject newObject = Instantiate(Prefab(type, Random.Range(0, 100)), transform);
            newObject.SetActive(false);
            return newObject;
        }
        int i = Random.Range(0, pool.Count);
        GameObject pooledObject = pool[i];
        pool.RemoveAt(i);
        return pooledObject;
    }

    /// <summary>
    /// Puts the object back under this pool, inactive. A target that was shown (TargetScript tags it
    /// TargetRemove) lets the next one show, and a returned resource lets the next drop be marked.
    /// </summary>
    public void ReturnObject(GameObject obj, ObjectType type)
    {
        if (type == ObjectType.Target && obj.CompareTag("TargetRemove"))
            isTargetActive = totalTargets > 0;
        if (type == ObjectType.Resource)
            isResourceDropped = false;
        obj.transform.parent = transform;
        if (!pools[(int)type].Contains(obj))
            pools[(int)type].Add(obj);
        obj.SetActive(false);
    }

    /// <summary>
    /// Waits out the level intro, then brings the boss, or spawns the enemies one every spawnDelay
    /// seconds at a random spawn point. Every resource_spawn_delay seconds, while no resource is out,
    /// the next enemy is set to drop the resource the player is lowest on.
    /// </summary>
    IEnumerator RunLevel()
    {
        yield return null;
        while (GameUIController.Instance.isGamePause)
            yield return null;
        if (levelType == LevelType.BossLevel)
        {
            boss.SetActive(true);
            yield break;
        }
        float resourceDelay = CSVManager.Instance.GetResourceSpawnDelay();
        float nextResource = Time.time + resourceDelay;
        while (enemiesSpawned < enemyTotal)
        {
            yield return Yielders.Get(spawnDelay);
            int type = Random.Range(0, 4);
            while (enemiesLeft[type] == 0)
                type = (type + 1) % 4;
            enemiesLeft[type]--;
            enemiesSpawned++;

            Enemy enemy = Instantiate(enemyPrefabs[type], spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity).GetComponent<Enemy>();
            if (EnemyPlaneBalance.enemyHealth[type] > 0)
                enemy.health = EnemyPlaneBalance.enemyHealth[type];
            if (!isResourceDropped && Time.time >= nextResource)
            {
                PowerUpManager p = PowerUpManager.Instance;
                resourceType = p.oilResource <= p.foodResource && p.oilResource <= p.waterResource ? ResourceType.Oil : p.foodResource <= p.waterResource ? ResourceType.Food : ResourceType.Water;
                enemy.dropType = ObjectType.Resource;
                enemy.shouldDropPower = true;
                isResourceDropped = true;
                nextResource = Time.time + resourceDelay;
            }
            enemies.Add(enemy.gameObject);

            if (!isPatternActive && patterns.Count > 0 && enemiesSpawned % patternEvery == 0)
            {
                isPatternActive = true;
                patterns[Random.Range(0, patterns.Count)].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Removes enemies that flew 10 units past the player, moves the distance slider (enemies
    /// spawned, or targets hit on a bombing level) and checks the level's end.
    /// </summary>
    void Update()
    {
        GameUIController ui = GameUIController.Instance;
        float bottom = PlayerController.Instance.transform.position.y - 10f;
        foreach (GameObject enemy in enemies)
        {
            if (enemy != null && enemy.transform.position.y < bottom)
                Destroy(enemy);
        }

        // TargetScript.TargetEnd lowers totalTargets only after its target is back in the pool.
        if (totalTargets <= 0)
            isTargetActive = false;
        if (levelType == LevelType.BombingLevel)
            ui.distanceIndicator.value = (float)ui.targetCounter / requiredTargets;
        else if (enemyTotal > 0)
            ui.distanceIndicator.value = (float)enemiesSpawned / enemyTotal;

        if (isLevelDone || ui.isGameOver)
            return;
        if (levelType == LevelType.BombingLevel ? ui.targetCounter >= requiredTargets
            : levelType == LevelType.NormalLevel && enemiesSpawned == enemyTotal && enemies.TrueForAll(enemy => enemy == null))
        {
            isLevelDone = true;
            // As after a boss: the plane flies off while the win sequence plays.
            if (PlayerController.Instance.movePlane)
            {
                PlayerController.Instance.movePlane = false;
                PlayerController.Instance.MovePlaneFaster();
            }
            ui.PlayerGameWin();
        }
    }
}
