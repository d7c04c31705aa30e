/*
 * Maps the window's three buttons to the rater outcomes, then hides the window.
 */
using MIVEFEN.Rater.Standard;
using UnityEngine;

namespace MIVEFEN.Rater.Example
{
    public class RaterWindow : MonoBehaviour
    {
        /// <summary>
        /// 0 means later, 1 a low rating and 2 a high one; any other value does nothing and leaves
        /// the window open.
        /// </summary>
        public void RateAction(int i)
        {
            switch (i)
            {
                case 0:
                    StandardRaterBase<StandardRater>.Instance
                        .NoAction();
                    gameObject.SetActive(false);
                    break;
                case 1:
                    StandardRaterBase<StandardRater>.Instance
                    .LowAction();
                    gameObject.SetActive(false);
                    break;
                case 2:
                    StandardRaterBase<StandardRater>.Instance
                    .HighAction();
                    gameObject.SetActive(false);
                    break;
            }
        }
    }
}
