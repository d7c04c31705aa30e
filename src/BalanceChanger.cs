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

        int rows = data_str.GetLength(1);
        int costColumn = CSVReader.GetIndexOfColumnByName(data_str, "ReviveCost");
        int multColumn = CSVReader.GetIndexOfColumnByName(data_str, "ReviveMultCost");
        int hpColumn = CSVReader.GetIndexOfColumnByName(data_str, "PlayerPlaneHP");
        reviveCost = new int[rows];
        reviveMultCost = new float[rows];
        playerPlaneHP = new float[rows];

        // Rows whose name is not a level number (such as a trailing empty line) are skipped.
        for (int row = 1; row < rows; row++)
        {
            int level;
            if (int.TryParse(data_str[0, row], out level))
            {
                reviveCost[level - 1] = int.Parse(data_str[costColumn, row]);
                reviveMultCost[level - 1] = float.Parse(data_str[multColumn, row]);
                playerPlaneHP[level - 1] = float.Parse(data_str[hpColumn, row]);
            }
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
