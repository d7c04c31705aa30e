using MIVEFEN.Ads;
using MIVEFEN.ProjectPluginParameters;
using UnityEngine;

/// <summary>
/// The game's ads over AdManagerBase: ad unit ids from the platform parameters, a switch that a
/// purchase turns off for good, and an in-game interstitial at most once every GamesPerInGameAd games.
/// </summary>
public class AdManager : AdManagerBase<AdManager>
{
    const string AdsEnabledKey = "AdsEnabled";
    const int GamesPerInGameAd = 2;

    bool inited;

    /// <summary>
    /// Games counted since the last in-game ad; starts at 1 so the first game already counts.
    /// </summary>
    int gameCounter = 1;

    public override bool AdsEnabled
    {
        get { return PlayerPrefs.GetInt(AdsEnabledKey, 1) == 1; }
    }

    /// <summary>
    /// Every loading screen calls this when it wakes; only the first call sets the ads up. A later
    /// call means the splash loader is over, so the in-game interstitial may be requested.
    /// </summary>
    public void Init()
    {
        if (inited)
        {
            if (AdsEnabled)
            {
                MarkLoaderFinished();
            }
            return;
        }
        inited = true;
        Init(ParameterManager.Instance.Get("ads_mopub_fs_entry"),
             ParameterManager.Instance.Get("ads_mopub_fs_ingame"),
             ParameterManager.Instance.Get("ads_mopub_fs_video"));
    }

    public static bool ShowEntryAd()
    {
        return Instance.AdsEnabled && Instance.TryShowEntryInterstitial();
    }

    /// <summary>
    /// The counter is reset only when an ad is shown, so refused attempts keep their count.
    /// </summary>
    public static bool ShowInGameAd()
    {
        bool shown = Instance.AdsEnabled && Instance.gameCounter >= GamesPerInGameAd && Instance.TryShowGameInterstitial();
        if (shown)
        {
            Instance.gameCounter = 0;
        }
        return shown;
    }

    public void IncrementGameCounter()
    {
        gameCounter++;
    }

    /// <summary>
    /// Saved at once so the choice outlives the app being closed.
    /// </summary>
    public static void DisableAds()
    {
        PlayerPrefs.SetInt(AdsEnabledKey, 0);
        PlayerPrefs.Save();
    }
}
