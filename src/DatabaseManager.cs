/*
 * Loads game and enemy data from JSON text assets in Resources and keeps the player's data as a
 * JSON dictionary stored Base64-encoded in PlayerPrefs. Awake sets up a persistent singleton and
 * calls InitializeDataBase, which seeds player data from the PlayerDataList asset on first run and
 * otherwise decodes the stored copy. OnEnable then picks the level detail entry for the selected
 * level. SaveValue changes one key and writes the whole dictionary back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DatabaseManager : MonoBehaviour
{
    public IDictionary playerDataDictionary;
    public IDictionary gameDataDictionary;
    public IDictionary enemyDataDictionary;
    public IDictionary levelDetailDict;

    public string playerDataKey = "PlayerDataList";

    /// <summary>
    /// When set, Awake wipes all PlayerPrefs before loading, so on that start the player data is
    /// rebuilt from the default asset.
    /// </summary>
    public bool clearData;


    public bool isTutorialRunning;

    public List<Sprite> allEnemyPlanes;


    public static DatabaseManager Instance;

    void Awake()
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
        
        if (clearData)
        {
            //for clearing the player data on each backup load
            PlayerPrefs.DeleteAll();
        }
        InitializeDataBase();

    }
    /// <summary>
    /// Runs after Awake on the same object, so the player and game data GetLevelDetails reads are
    /// already loaded. It runs again each time the object is re-enabled.
    /// </summary>
    private void OnEnable()
    {
        GetLevelDetails();

    }

    #region database functions

    public void InitializeDataBase()
    {
        LoadGameData();

        LoadEnemyData();

        string playerDatasAsString = PlayerPrefs.GetString(playerDataKey);
        if (string.IsNullOrEmpty(playerDatasAsString))
        {
            CreateDefaultPlayerDetails();
        }
        else
            LoadPlayerDetails();

    }

    void LoadGameData()
    {
        string gameDataAsString = string.Empty;

        TextAsset asset = (TextAsset)Resources.Load("DataLists/GameDataList", typeof(TextAsset));
        gameDataAsString = asset.text; //this is the content as string

        gameDataDictionary = (IDictionary)MiniJSON.Json.Deserialize(gameDataAsString);

    }

    void LoadEnemyData()
    {
        string enemyDataAsString = string.Empty;


        TextAsset asset = (TextAsset)Resources.Load("DataLists/EnemyDataList", typeof(TextAsset));
        enemyDataAsString = asset.text; //this is the content as string

        enemyDataDictionary = (IDictionary)MiniJSON.Json.Deserialize(enemyDataAsString);
    }

    /// <summary>
    /// Stores the default asset text encoded, then loads it back through LoadPlayerDetails, so the
    /// dictionary always comes from the stored string.
    /// </summary>
    public void CreateDefaultPlayerDetails()
    {
        string playerDatasAsString = string.Empty;

        TextAsset asset = (TextAsset)Resources.Load("DataLists/PlayerDataList", typeof(TextAsset));
        playerDatasAsString = asset.text; //this is the content as string

        PlayerPrefs.SetString(playerDataKey, Encode(playerDatasAsString));
        LoadPlayerDetails();
    }

    public void LoadPlayerDetails()
    {
        string playerDatasAsString = string.Empty;

        playerDatasAsString = PlayerPrefs.GetString(playerDataKey);
        
        playerDataDictionary = (IDictionary)MiniJSON.Json.Deserialize(Decode(playerDatasAsString));

    }

    /// <summary>
    /// The whole dictionary is serialized and stored on every call, replacing the previously saved
    /// copy.
    /// </summary>
    public void SaveValue(string key, string value)
    {
        playerDataDictionary[key] = value;
        string itemsAsString = MiniJSON.Json.Serialize(playerDataDictionary);

        SaveData(playerDataKey, itemsAsString);
    }


    /// <summary>
    /// The cast expects a string; a key whose JSON value is a number or an object would make it
    /// throw.
    /// </summary>
    public string GetValue(string key)
    {
        return (string)playerDataDictionary[key];
    }

    public void SaveData(string keyToStore, string stringToStore)
    {
        PlayerPrefs.SetString(keyToStore, Encode(stringToStore));
    }


    /// <summary>
    /// Deletes every PlayerPrefs key, not only the player data, and leaves the dictionaries already
    /// loaded in memory unchanged.
    /// </summary>
    public void ResetDataBase()
    {
        PlayerPrefs.DeleteAll();
    }
    #endregion

    #region encrypt & decrypt

    /// <summary>
    /// Base64 of the UTF-8 bytes, so Decode exactly reverses it. Decode throws a FormatException on
    /// text that is not valid Base64.
    /// </summary>
    public string Encode(string text)
    {
        var textBytes = System.Text.Encoding.UTF8.GetBytes(text);
        string base64String = System.Convert.ToBase64String(textBytes);
        return base64String;
    }

    public string Decode(string text)
    {
        var textBytes = System.Convert.FromBase64String(text);
        string decodedString = System.Text.Encoding.UTF8.GetString(textBytes);
        return decodedString;
    }
    #endregion

    /// <summary>
    /// SelectedLevel must hold a string of digits. For "3" it passes tier 3 to EnemyPlaneBalance
    /// when one exists and takes LevelDetails["3"] from the game data. It reads through Instance,
    /// so a copy being destroyed still uses the surviving instance's data.
    /// </summary>
    public void GetLevelDetails()
    {
        int LevelId = int.Parse((string)Instance.playerDataDictionary["SelectedLevel"]);        

        if (EnemyPlaneBalance.Instance)
        {
            EnemyPlaneBalance.Instance.LoadHpBalanceDataForTier(LevelId);  
        }       

        IDictionary tempData = (IDictionary)Instance.gameDataDictionary["LevelDetails"];


        Debug.Log("Some1 get level details");
        levelDetailDict = (IDictionary)tempData[LevelId.ToString()];
    }

}

/// <summary>
/// Inspector pairs of an enemy prefab and a count; the four classes differ only in their field
/// names.
/// </summary>
[System.Serializable]
public class EnemyType1
{
    public GameObject enemyType1Prefab;
    public int Count;
}
[System.Serializable]
public class EnemyType2
{
    public GameObject enemyType2Prefab;
    public int Count;
}
[System.Serializable]
public class EnemyType3
{
    public GameObject enemyType3Prefab;
    public int Count;
}
[System.Serializable]
public class EnemyType4
{
    public GameObject enemyType4Prefab;
    public int Count;
}
