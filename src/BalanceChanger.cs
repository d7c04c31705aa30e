using UnityEngine;

/// <summary>
/// Per-level balance read from the level table that CSVManager reads too (grid [column, row], row 0
/// the header, column 0 the level names). The static arrays are indexed by level - 1 and stay filled
/// for GamePlay after the Menu is gone.
/// </summary>
public class BalanceChanger : MonoBehaviour
{
    public static BalanceChanger Instance;

    public static int[] reviveCost;
    public static float[] reviveMultCost;
    public static float[] playerPlaneHP;

    public string[,] data_str;

    void Awake()
    {
        Instance = this;
        data_str = CSVReader.SplitCsvGrid(Resources.Load<TextAsset>("DataLists/LevelTable").text);

        int levels = data_str.GetLength(1) - 1;
        int costColumn = CSVReader.GetIndexOfColumnByName(data_str, "ReviveCost");
        int multColumn = CSVReader.GetIndexOfColumnByName(data_str, "ReviveMultCost");
        int hpColumn = CSVReader.GetIndexOfColumnByName(data_str, "PlayerPlaneHP");
        reviveCost = new int[levels];
        reviveMultCost = new float[levels];
        playerPlaneHP = new float[levels];

        // Row n of the table holds level n.
        for (int i = 0; i < levels; i++)
        {
            reviveCost[i] = int.Parse(data_str[costColumn, i + 1]);
            reviveMultCost[i] = float.Parse(data_str[multColumn, i + 1], System.Globalization.CultureInfo.InvariantCulture);
            playerPlaneHP[i] = float.Parse(data_str[hpColumn, i + 1], System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// BossFighter reads the boss's numbers from the same table when it appears, so the chosen
    /// level's boss health is only reported here.
    /// </summary>
    public void BalanceBoss(int level)
    {
        Debug.Log("Level " + level + " boss hp: " + data_str[CSVReader.GetIndexOfColumnByName(data_str, "boss_hp"), CSVReader.GetIndexOfRowByName(data_str, level.ToString())]);
    }
}
