/*
 * Shows a countdown on a watch-ad button only when a rewarded video is cached and the device has a
 * network connection; otherwise the object turns itself off. When the countdown reaches zero, the
 * button stops responding and fades out, its scale grows threefold over 0.6 s, and the object is
 * then destroyed.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.Ads;

public class WatchAdCounter : MonoBehaviour
{
    public Text TimerText;
    public string PrefixForCountdown = "Time Left To Click: ";
    /// <summary>
    /// Decremented in place, so a second enable continues from the value left by the first.
    /// </summary>
    public int countdownLength = 5;

    private void OnEnable()
    {
        
        if (!MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.IsRewardedVideoCached()|| Application.internetReachability == NetworkReachability.NotReachable)
        {
            gameObject.SetActive(false);
        }
        else
        {
            TimerText.text = PrefixForCountdown + countdownLength;
            StartCoroutine(DecreaseCounter());
        }
    }

    IEnumerator DecreaseCounter()
    {
        while (true)
        {
            // Realtime waits keep counting while Time.timeScale is 0. Starting from 5, the text
            // shows 5, then 4 after one second, and 0 after five seconds; the fade starts on the
            // following tick.
            yield return new WaitForSecondsRealtime(1);
            if (countdownLength > 0)
            {
                countdownLength--;
                TimerText.text = PrefixForCountdown + countdownLength;
            }
            else
            {
                float time = .6f;
                transform.GetComponent<Button>().interactable = false;
                transform.GetComponent<Image>().DOFade(0, time);
                foreach (var item in GetComponentsInChildren<Text>())
                {
                    item.DOFade(0, time);
                }
                // The 0.6 s tween ends before the next one-second tick, so the object is destroyed
                // before the fade branch runs again.
                transform.DOScale(transform.localScale * 3, time).OnComplete(() => { Destroy(gameObject); });
            }
        }
    }
}
