namespace MIVEFEN.Rater.Controller
{
    /// <summary>
    /// Why the rater can or cannot be shown for a trigger; CanShow is the only positive answer.
    /// </summary>
    public enum RaterShowResult
    {
        CanShow,
        ConfigBeingDownloaded,
        AlreadyShown,
        IsNotEnabled,
        InactiveTrigger,
        AlreadyRated,
        SkippedTooMuchTimes,
        WindowNotReady,
        ConditionsNotSatisfied
    }
}
