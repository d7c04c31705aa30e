/*
 * Places the gameplay HUD on either side. Start reads the saved GameplayUI setting and applies the
 * left layout for "left" and the right layout for any other value, including a missing choice.
 * Left and Right apply the same two layouts on demand, and neither writes the setting. The left
 * layout anchors the distance slider to the right edge and the power-up panel to the left edge.
 * The right layout swaps these and mirrors the power-up images and texts with an x scale of -1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamePlayUIPlacement : MonoBehaviour
{
    public RectTransform distanceSlider, powerUpPanel;
    public Image[] powerUpImages;
    public Transform[] texts;

    void Start()
    {
       
        string selectedUI = (string)DatabaseManager.Instance.playerDataDictionary ["GameplayUI"];
        if (selectedUI == "left") 
        {
            // Equal min and max anchors pin the slider to the middle of the right edge, so the
            // anchored position is an offset from that point: -60 moves it 60 units inward.
            distanceSlider.anchorMax = new Vector2 (1f, 0.5f);
			distanceSlider.anchorMin = new Vector2 (1f, 0.5f);
            distanceSlider.anchoredPosition = new Vector2 (-60, 0) ;

			powerUpPanel.anchorMax = new Vector2 (0f, 0.5f);
			powerUpPanel.anchorMin = new Vector2 (0f, 0.5f);
			powerUpPanel.anchoredPosition = new Vector2(50f, -80f);

			for (int i = 0; i < powerUpImages.Length; i++) {
				// Resetting scale to one undoes the mirroring a right layout may have applied
				// earlier.
				powerUpImages [i].transform.localScale = Vector3.one;

			}
			for (int i = 0; i < texts.Length; i++) {
				texts [i].localScale = new Vector3 (1f, 1f, 1f);
			}
		} 
		else 
		{
			distanceSlider.anchorMax = new Vector2 (0f, 0.5f);
			distanceSlider.anchorMin = new Vector2 (0f, 0.5f);
            distanceSlider.anchoredPosition = new Vector2 (60, 0) ;
            Debug.Log(distanceSlider.localPosition + "  new pos");
			powerUpPanel.anchorMax = new Vector2 (1f, 0.5f);
			powerUpPanel.anchorMin = new Vector2 (1f, 0.5f);
			powerUpPanel.anchoredPosition = new Vector2(-5f, -80f);

			for (int i = 0; i < powerUpImages.Length; i++) {
				// An x scale of -1 flips each image horizontally; the left layout restores it to
				// one, so switching back and forth stays consistent.
				powerUpImages [i].transform.localScale = new Vector3 (-1f, 1f, 1f);;

			}
			for (int i = 0; i < texts.Length; i++) {
				texts [i].localScale = new Vector3 (-1f, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// Same layout as the "left" branch of Start.
	/// </summary>
	public void Left()
	{
		distanceSlider.anchorMax = new Vector2 (1f, 0.5f);
		distanceSlider.anchorMin = new Vector2 (1f, 0.5f);
        distanceSlider.anchoredPosition = new Vector2 (-60, 0) ;

		powerUpPanel.anchorMax = new Vector2 (0f, 0.5f);
		powerUpPanel.anchorMin = new Vector2 (0f, 0.5f);
        powerUpPanel.anchoredPosition = new Vector2(50f, -80f);

		for (int i = 0; i < powerUpImages.Length; i++) {
			powerUpImages [i].transform.localScale = Vector3.one;
		}
		for (int i = 0; i < texts.Length; i++) {
			texts [i].localScale = new Vector3 (1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Same layout as the non-"left" branch of Start.
	/// </summary>
	public void Right()
	{
        distanceSlider.anchorMax = new Vector2 (0f, 0.5f);
		distanceSlider.anchorMin = new Vector2 (0f, 0.5f);
        distanceSlider.anchoredPosition = new Vector2 (60, 0) ;
        Debug.Log(distanceSlider.localPosition + "  new pos");
		powerUpPanel.anchorMax = new Vector2 (1f, 0.5f);
		powerUpPanel.anchorMin = new Vector2 (1f, 0.5f);
		powerUpPanel.anchoredPosition = new Vector2(-5f, -80f);

		for (int i = 0; i < powerUpImages.Length; i++) {
			powerUpImages [i].transform.localScale = new Vector3 (-1f, 1f, 1f);;
		}
		for (int i = 0; i < texts.Length; i++) {
			texts [i].localScale = new Vector3 (-1f, 1f, 1f);
		}
	}
}
