/*
 * Pressing Escape on the thanks window closes it and frees the curtain.
 */
namespace MIVEFEN.Rater.Implementation
{
    public class RaterThanksBack : SystemBack
    {
        protected override void OnEscapeClicked()
        {
            RaterManager.Instance.HideThanksWindow();
        }
    }
}
