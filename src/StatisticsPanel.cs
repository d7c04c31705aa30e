/*
 * Fills the statistics screen from the player data dictionary. Most counters are shown as the
 * stored strings. Total play time is formatted as hours and minutes, and level completion is shown
 * both as a percentage and as a progress bar fill.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class StatisticsPanel : MonoBehaviour
{
    public Text lifeTimeSocreValueText;
    public Text lifeTimeMedalesValueText;
    public Text TotalEnemyDestoryedValueText;
    public Text TotalResourceCollectedText;
    public Text TotalPowerUpUsedText;
    public Text TotalTimeSpendText;
    public Text TotalBosskilledText;
    public Text TotalMedalSpentText;
    public Text LevelCompletion;
    public Image ProgressBar;
    int totalTime;
    TimeSpan timeFormat;

    private void OnEnable()
    {
        int levelunlocked = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["LevelUnlocked"]);
        // TotalTimeSpent is stored in seconds.
        totalTime = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalTimeSpent"]);
        timeFormat =  TimeSpan.FromSeconds(totalTime);
        TimeSpan time = TimeSpan.FromDays(Time.time);
        timeFormat.Add(time);
        // Completion counts the 40 levels: 15 levels unlocked gives (14 * 100) / 40 = 35%.
        int totalprogress = ((levelunlocked - 1) * 100) / 40;
        lifeTimeSocreValueText.text = (string)DatabaseManager.Instance.playerDataDictionary["GrandTotalScore"];
        lifeTimeMedalesValueText.text = (string)DatabaseManager.Instance.playerDataDictionary["LifeTimeMedals"];
        TotalEnemyDestoryedValueText.text = (string)DatabaseManager.Instance.playerDataDictionary["TotalEnemyDestroyed"];
        TotalResourceCollectedText.text = (string)DatabaseManager.Instance.playerDataDictionary["TotalResourceCollected"];
        TotalPowerUpUsedText.text = (string)DatabaseManager.Instance.playerDataDictionary["TotalPowerUpUsed"];
        // TotalHours is not capped at 24, so 3725 s shows "1:02" and 90000 s shows "25:00".
        TotalTimeSpendText.text = string.Format("{0}:{1:00}", (int)timeFormat.TotalHours, timeFormat.Minutes);
        TotalBosskilledText.text = (string)DatabaseManager.Instance.playerDataDictionary["TotalBossKilled"];
        TotalMedalSpentText.text = (string)DatabaseManager.Instance.playerDataDictionary["TotalMedalsSpent"];
        LevelCompletion.text = totalprogress.ToString() + "%";
        // The bar uses the same whole-number percentage as the label, so 35% fills 0.35 of the
        // image.
        ProgressBar.fillAmount = totalprogress / 100.0f ;
    }
}
