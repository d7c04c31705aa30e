/*
 * Holds the game data table parsed from a CSV text asset and answers per-level questions from it:
 * boss gun patterns, fire rates and resource spawning. Each query finds a column by header name
 * and a row by the player's SelectedLevel, then reads GameDataCSV[column, row]. The SelectedLevel
 * value is read fresh from DatabaseManager on every access. One instance persists across scenes,
 * and later copies destroy themselves.
 */
using System.Globalization;
using UnityEngine;

public class CSVManager : MonoBehaviour {

    public enum BossHealth
    {
        High=0,
        Medium=1,
        Low=2
    }

    
    [HideInInspector] public static CSVManager Instance;

    [SerializeField] private TextAsset _gameDataCSV;
    public string[,] GameDataCSV;

    #region Monobehaviour Call backs

    /// <summary>
    /// Recomputed on each read, so a change to SelectedLevel in the player data takes effect on the
    /// next query without reparsing the table. DatabaseManager.Instance and its player data must
    /// already exist.
    /// </summary>
    int _selectedLevelIndex
    {
        get { return CSVReader.GetIndexOfRowByName(GameDataCSV, (string)DatabaseManager.Instance.playerDataDictionary["SelectedLevel"]); }
    }

    void Awake ()
    {
        //Setting singleton
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this);


        // Parsed once here; every getter below reads from this grid rather than from the text
        // asset.
        GameDataCSV = CSVReader.SplitCsvGrid(_gameDataCSV.text);

       
    }
    #endregion

    #region Public Functions

    /// <summary>
    /// Maps High, Medium and Low to the columns pattern_1, pattern_2 and pattern_3, then loads the
    /// prefab named in that cell from Resources under Guns Patterns/ and returns a new instance of
    /// it.
    /// </summary>
    public GameObject GetBossPattern(BossHealth bossHp)
    {
        int headerIndex = -1;
        switch (bossHp)
        {
            case BossHealth.High:
                headerIndex = CSVReader.GetIndexOfColumnByName(GameDataCSV, "pattern_1");
                break;
            case BossHealth.Medium:
                headerIndex = CSVReader.GetIndexOfColumnByName(GameDataCSV, "pattern_2");

                break;
            case BossHealth.Low:
                headerIndex = CSVReader.GetIndexOfColumnByName(GameDataCSV, "pattern_3");

                break;
        }

        Debug.Log(headerIndex + "," + _selectedLevelIndex);
        string prefabName = GameDataCSV[headerIndex, _selectedLevelIndex];

        Debug.Log("Guns Patterns/" + prefabName);
        
        return Instantiate(Resources.Load("Guns Patterns/"+ prefabName, typeof(GameObject))) as GameObject;
    }

    public float GetROF()
    {
        int index = CSVReader.GetIndexOfColumnByName(GameDataCSV, "boss_cannon_rof");
        // The table's numbers use '.' whatever the device's culture.
        return float.Parse(GameDataCSV[index, _selectedLevelIndex], CultureInfo.InvariantCulture);
    }

    public float GetROFMissles()
    {
        // Same lookup as GetROF, but for the boss_missile_rof column; the remaining getters differ
        // only in column name.
        int index = CSVReader.GetIndexOfColumnByName(GameDataCSV, "boss_missile_rof");
        return float.Parse(GameDataCSV[index, _selectedLevelIndex], CultureInfo.InvariantCulture);
    }

    public float GetResourceSpawnDelay()
    {
        int index = CSVReader.GetIndexOfColumnByName(GameDataCSV, "resource_spawn_delay");
        return float.Parse(GameDataCSV[index, _selectedLevelIndex], CultureInfo.InvariantCulture);
    }

    public float GetResourcePercentage()
    {
        int index = CSVReader.GetIndexOfColumnByName(GameDataCSV, "resource_percentage");
        return float.Parse(GameDataCSV[index, _selectedLevelIndex], CultureInfo.InvariantCulture);
    }

    #endregion

	
}
