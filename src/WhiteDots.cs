/*
 * Tints every dot light blue when unlocked and white when locked; Locked also logs the object's
 * name once per dot.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhiteDots : MonoBehaviour
{
    public SpriteRenderer[] dots;

    public void Unlocked()
    {
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].color = new Color(0.4f, 0.68f, 1f);
        }
    }

    public void Locked()
    {
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].color = Color.white;
            Debug.Log(gameObject.name);
        }
    }
}
