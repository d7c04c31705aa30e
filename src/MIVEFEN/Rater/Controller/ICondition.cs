namespace MIVEFEN.Rater.Controller
{
    /// <summary>
    /// A rater condition that AppRaterController checks before showing the window.
    /// </summary>
    public interface ICondition
    {
        bool IsSatisfied();
        string GetDebugString();
    }
}
