namespace MIVEFEN.Rater.Controller
{
    /// <summary>
    /// The player's answer to the rater window.
    /// </summary>
    public enum RaterResult
    {
        NotShown,
        Later,
        Low,
        High,
        CameBackAfterHigh
    }
}
