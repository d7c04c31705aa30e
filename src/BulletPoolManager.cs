/*
 * Keeps a reusable supply of inactive projectile objects, one list per BulletType, so shooting
 * code can take and give back bullets instead of creating and destroying them. Awake fills each
 * list from its prefab under AllBulletHolder. GetObject routes a type to GrabObject, which hands
 * out the oldest waiting object, or a fresh one when the list is empty. ReturnObject puts an
 * object back at the end of its list. Objects leave and come back inactive and placed at this
 * manager's position, so the caller activates and aims them, reaching the manager through the
 * static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletPoolManager : MonoBehaviour
{
    /// <summary>
    /// Unity stores enum fields as their integer values, so inserting a member before the end
    /// shifts what already-set fields mean. None is value 9 and has no pool, so GetObject returns
    /// null for it and ReturnObject ignores it.
    /// </summary>
    public enum BulletType
    {
        PlayerBullet,
        EnemyBullet,
        MissileType1,
        MissileType2,
        MissileType3,
        CircleBulletType1,
        CircleBulletType2,
        PlayerMissile,
        PlayerTargetMissile,
        None,
        PlayerLongBullet,
        CircleBullet
    }

    public GameObject playerBulletPrefab;
    public GameObject playerLongBulletPrefab;
    public GameObject playerMissilePrefab;
    public GameObject enemyBulletPrefab;
    public GameObject missileTyp1Prefab;
    public GameObject missileTyp2Prefab;
    public GameObject missileTyp3Prefab;
    public GameObject circleBulletType1Prefab;
    public GameObject circleBulletType2Prefab;
    public GameObject playerTargetMissilePrefab;
    public GameObject circleBulletPrefab;

    /// <summary>
    /// Each pool holds only idle objects: GrabObject removes the one it hands out and ReturnObject
    /// adds it back, so Count is how many are waiting, not how many exist.
    /// </summary>
    [HideInInspector]
    public List<GameObject> playerBulletPool;
    [HideInInspector]
    public List<GameObject> playerLongBulletPoll;
    public List<GameObject> playerMissilePool;
    [HideInInspector]
    public List<GameObject> enemyBulletPool;
    [HideInInspector]
    public List<GameObject> missileTyp1Pool;
    [HideInInspector]
    public List<GameObject> missileTyp2Pool;
    [HideInInspector]
    public List<GameObject> missileTyp3Pool;
    [HideInInspector]
    public List<GameObject> circleBulletType1Pool;
    [HideInInspector]
    public List<GameObject> circleBulletType2Pool;
    [HideInInspector]
    public List<GameObject> playerTargetMissilePool;
    [HideInInspector]
    public List<GameObject> circleBulletPool;

   
    /// <summary>
    /// Parent of every pooled object; it must be assigned before Awake, since CreatePool reads
    /// holder.transform for each instance.
    /// </summary>
    public Transform AllBulletHolder;

    /// <summary>
    /// Assigned on every Awake with no duplicate check, so the last manager to wake is the one
    /// other scripts reach.
    /// </summary>
    public static BulletPoolManager Instance;

    private void Awake()
    {
        Instance = this;

        // Prewarms 310 objects in all: 50 each for the three player pools, 25 each for the enemy
        // bullet and three missile pools, and 15 each for the last four.
        CreatePool(playerBulletPrefab, playerBulletPool, AllBulletHolder, 50);
        CreatePool(playerLongBulletPrefab, playerLongBulletPoll, AllBulletHolder, 50);
        CreatePool(playerMissilePrefab, playerMissilePool, AllBulletHolder,50);
        CreatePool(enemyBulletPrefab, enemyBulletPool, AllBulletHolder,25);
        CreatePool(missileTyp1Prefab, missileTyp1Pool, AllBulletHolder,25);
        CreatePool(missileTyp2Prefab, missileTyp2Pool, AllBulletHolder,25);
        CreatePool(missileTyp3Prefab, missileTyp3Pool, AllBulletHolder,25);
        CreatePool(circleBulletType1Prefab, circleBulletType1Pool, AllBulletHolder, 15);
        CreatePool(circleBulletType2Prefab, circleBulletType2Pool, AllBulletHolder, 15);
        CreatePool(playerTargetMissilePrefab, playerTargetMissilePool, AllBulletHolder, 15);
        CreatePool(circleBulletPrefab, circleBulletPool, AllBulletHolder, 15);

    }

    /// <summary>
    /// Instantiates size copies of prefab, parents them under holder and deactivates each so it
    /// waits unseen until handed out. The loop runs 1..size, so a size of 0 makes none.
    /// </summary>
    void CreatePool(GameObject prefab, List<GameObject> pool, Transform holder, int size)
    {
        for (int i = 1; i <= size; i++)
        {
            GameObject newObject = Instantiate(prefab);
            pool.Add(newObject);
            newObject.transform.parent = holder.transform;
            newObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the prefab and pool for the type and defers to GrabObject. A type with no branch, such
    /// as None, falls through to null, as does GrabObject when it can make nothing.
    /// </summary>
    public GameObject GetObject(BulletType type)
    {
        if (type == BulletType.PlayerBullet)
        {
            return GrabObject(type, playerBulletPrefab, playerBulletPool);
        }

        if (type == BulletType.PlayerMissile)
        {
            return GrabObject(type, playerMissilePrefab, playerMissilePool);
        }

        if (type == BulletType.EnemyBullet)
        {
            return GrabObject(type, enemyBulletPrefab, enemyBulletPool);
        }

        if (type == BulletType.MissileType1)
        {
            return GrabObject(type, missileTyp1Prefab, missileTyp1Pool);
        }

        if (type == BulletType.MissileType2)
        {
            return GrabObject(type, missileTyp2Prefab, missileTyp2Pool);
        }

        if (type == BulletType.MissileType3)
        {
            return GrabObject(type, missileTyp3Prefab, missileTyp3Pool);
        }
        if (type == BulletType.CircleBulletType1)
        {
            return GrabObject(type, circleBulletType1Prefab, circleBulletType1Pool);
        }
        if (type == BulletType.CircleBulletType2)
        {
            return GrabObject(type, circleBulletType2Prefab, circleBulletType2Pool);
        }
        if (type == BulletType.PlayerTargetMissile)
        {
            return GrabObject(type, playerTargetMissilePrefab, playerTargetMissilePool);
        }

        if (type == BulletType.PlayerLongBullet)
        {
            return GrabObject(type, playerLongBulletPrefab, playerLongBulletPoll);
        }
        if(type == BulletType.CircleBullet)
        {
            return GrabObject(type, circleBulletPrefab, circleBulletPool);
        }
        return null;
    }
    /// <summary>
    /// Takes from the front of the list while ReturnObject appends at the back, so objects are
    /// reused oldest-returned first.
    /// </summary>
    GameObject GrabObject(BulletType type, GameObject prefab, List<GameObject> pool)
    {
        if (pool.Count > 0)
        {
            GameObject pooledObject = pool[0];
            // An entry that compares equal to null skips positioning but is still removed and
            // returned, so a caller can get null even though the pool had items.
            if (pooledObject != null)
            {
                pooledObject.transform.position = gameObject.transform.position;
            }
            pool.RemoveAt(0);
            return pooledObject;
        }
        else
        {
            // With the pool empty, a new instance is made but not added to any list; it joins its
            // pool only when ReturnObject is later called for it. A null prefab gives null.
            if (prefab != null)
            {
                GameObject newObject = Instantiate(prefab);
                newObject.transform.parent = AllBulletHolder;
                newObject.transform.position = gameObject.transform.position;
                // Left inactive to match pooled objects, so every caller activates what it
                // receives either way.
                newObject.SetActive(false);
                return newObject;

            }
        }
        return null;
    }

    /// <summary>
    /// Moves the object to this manager's position, parents it under AllBulletHolder, appends it to
    /// the pool for type and deactivates it. The type picks which pool it rejoins. Returning the
    /// same object twice lists it twice, so it could be handed to two callers. A type with no case
    /// leaves the object untouched.
    /// </summary>
    public void ReturnObject(GameObject obj, BulletType type)
    {
        switch (type)
        {
            case BulletType.PlayerBullet:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                // Only player bullets get their scale reset on return, to 0.5 by 0.5 by 1.
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                playerBulletPool.Add(obj);
                obj.SetActive(false);
                break;
            case BulletType.PlayerLongBullet:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                playerLongBulletPoll.Add(obj);
                obj.SetActive(false);
                break;

            
            case BulletType.PlayerMissile:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                playerMissilePool.Add(obj);
                obj.SetActive(false);
                break;

            case BulletType.EnemyBullet:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                enemyBulletPool.Add(obj);
                obj.SetActive(false);
                break;

            case BulletType.MissileType1:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                missileTyp1Pool.Add(obj);
                obj.SetActive(false);
                break;

            case BulletType.MissileType2:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                missileTyp2Pool.Add(obj);
                obj.SetActive(false);
                break;
            case BulletType.MissileType3:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                missileTyp3Pool.Add(obj);
                obj.SetActive(false);
                break;
            case BulletType.CircleBulletType1:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                circleBulletType1Pool.Add(obj);
                obj.SetActive(false);
                break;

            case BulletType.CircleBulletType2:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                circleBulletType2Pool.Add(obj);
                obj.SetActive(false);
                break;
            case BulletType.PlayerTargetMissile:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                playerTargetMissilePool.Add(obj);
                obj.SetActive(false);
                break;
            case BulletType.CircleBullet:
                obj.transform.position = gameObject.transform.position;
                obj.transform.parent = AllBulletHolder;
                circleBulletPool.Add(obj);
                obj.SetActive(false);
                break;
        }
    }
}
