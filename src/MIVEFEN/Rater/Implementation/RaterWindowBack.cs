/*
 * Pressing Escape on the rating window counts as choosing later.
 */
namespace MIVEFEN.Rater.Implementation
{
    public  class RaterWindowBack : SystemBack
    {
        protected override void OnEscapeClicked()
        {
            RaterManager.Instance.RateLater();
        }
    }
}
