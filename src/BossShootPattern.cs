/// <summary>
/// Entry type of BossFighter's bossPattern list; the patterns themselves come from the level table
/// through CSVManager.GetBossPattern, so it holds nothing.
/// </summary>
[System.Serializable]
public class BossShootPattern
{
}
