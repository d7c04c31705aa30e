using UnityEngine;

/// <summary>
/// The map (0..3) of the chosen level. The level map panel sets it to the map being viewed, and the
/// pilot screen and play-side art (boss, anti-aircraft, targets) pick their per-map sprites by it.
/// </summary>
public class TierChanger
{
    public static int tier;

    public static readonly TierChanger Instance = new TierChanger();

    /// <summary>
    /// The boss's numbers come from the level table (BossFighter reads them), so nothing is
    /// changed here; the pairing is only reported.
    /// </summary>
    public void BalanceBoss(int level)
    {
        Debug.Log("Boss of level " + level + " on map " + tier);
    }
}
