using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy plane health for the tier of a level (ten levels a tier), read from EnemyDataList. The
/// values are static so they outlive this menu object; GameObjectPooling gives them to the enemies
/// it spawns.
/// </summary>
public class EnemyPlaneBalance : MonoBehaviour
{
    public static EnemyPlaneBalance Instance;

    /// <summary>
    /// Health by enemy type (EnemyType1..4 at 0..3); 0 until loaded, which leaves the prefab's own.
    /// </summary>
    public static int[] enemyHealth = new int[4];

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Levels 1-10 are tier 0, 11-20 tier 1, and so on up to tier 3.
    /// </summary>
    public void LoadHpBalanceDataForTier(int levelId)
    {
        int tier = (levelId - 1) / 10;
        for (int i = 0; i < enemyHealth.Length; i++)
        {
            IDictionary enemyData = (IDictionary)DatabaseManager.Instance.enemyDataDictionary["EnemyType" + (i + 1)];
            enemyHealth[i] = int.Parse((string)((IList)enemyData["Health"])[tier]);
        }
    }
}
