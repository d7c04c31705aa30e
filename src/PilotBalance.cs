/// <summary>
/// Design values of the five pilots. Unlock tables are indexed by pilot (0..4). Upgrade tables are
/// indexed [pilot, current rank 0..2] and give the medals and dog-tag level of the next rank. Boost
/// tables are indexed [pilot, rank 0..3] and hold the share added on top (0.1 = +10%): experience
/// to each score award, cool-down to the power-up timers' drain speed.
/// </summary>
public static class PilotBalance
{
    public static int[] pilotUnlockPrices = { 0, 5000, 15000, 30000, 60000 };
    public static int[] pilotUnlockLevelRequirements = { 0, 3, 7, 12, 18 };

    public static int[,] pilotUpgradesPrices =
    {
        { 1000, 3000, 8000 },
        { 2000, 5000, 12000 },
        { 4000, 9000, 20000 },
        { 6000, 14000, 30000 },
        { 10000, 22000, 45000 }
    };

    public static int[,] pilotUpgradeLevelRequirement =
    {
        { 2, 5, 9 },
        { 5, 9, 14 },
        { 9, 14, 20 },
        { 14, 20, 27 },
        { 20, 27, 35 }
    };

    public static float[,] pilotExpBoost =
    {
        { 0f, 0.1f, 0.2f, 0.3f },
        { 0.05f, 0.15f, 0.25f, 0.35f },
        { 0.1f, 0.2f, 0.3f, 0.4f },
        { 0.15f, 0.25f, 0.35f, 0.45f },
        { 0.2f, 0.3f, 0.4f, 0.5f }
    };

    public static float[,] pilotCdBoost =
    {
        { 0f, 0.1f, 0.2f, 0.3f },
        { 0.05f, 0.15f, 0.25f, 0.35f },
        { 0.1f, 0.2f, 0.3f, 0.4f },
        { 0.15f, 0.25f, 0.35f, 0.45f },
        { 0.2f, 0.3f, 0.4f, 0.5f }
    };
}
