/*
 * Makes a text blink by fading its colour between blue and yellow, moving blinkProgress by 0.05
 * each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextAnim : MonoBehaviour
{
    public Text blinkingText;
    float blinkProgress = 0f;
    float blinkStep = 0.05f;

    private void OnEnable()
    {
        StartCoroutine(ShowAnimation());
    }
    IEnumerator ShowAnimation()
    {
        while (true)
        {
            // The direction flips only after progress has left 0..1, so it overshoots by one step,
            // to about 1.05. Color.Lerp clamps t, so that frame shows plain yellow.
            if (blinkProgress > 1 || blinkProgress < 0)
            {
                blinkStep *= -1;
            }
            blinkProgress = blinkProgress + blinkStep;

            blinkingText.color = Color.Lerp(Color.blue, Color.yellow, blinkProgress);

            yield return null;
        }
    }

}
