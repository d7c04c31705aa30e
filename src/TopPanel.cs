/*
 * Fills the dog tag progress display whenever the panel is enabled. It reads the player's dog tag
 * level and value and looks up the level's point maximum in the DogtagDetails table. From these it
 * sets the level labels, remaining points, both fill bars and the medal count. Levels above 39
 * show MAX with full bars. CloseFullDogTag copies the full panel's fill back to the small meter
 * and, when a GameUIController exists, its level labels too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopPanel : MonoBehaviour
{
	int dogTagLevel;
	int dogTagValue;
	int maxDogTagValue;

	public Image dogTagMeterFillBar;
	public Image fullDogTagMeterFillBar;
	public Text DTLevelupMessage;
	public Text smallCurrentLevelText;
	public Text smallNextLevelText;
	public Text currentLevelText;
	public Text nextLevelText;
	public Text madelCountText;

	int nextLevelPoints;
	public Text nextLevelPointText;
	public GameObject planeForNextLevelPoints;
	public GameObject arrowsHolder;
	public Image startMission;
	public Sprite[] startMissionSprites;

	public GameObject fullDogTagPanel;

	void OnEnable()
	{
		dogTagLevel = int.Parse((string)DatabaseManager.Instance.playerDataDictionary ["DogTagLevel"]);
		Debug.Log (dogTagLevel + " Current dogtag level");
		dogTagValue = int.Parse((string)DatabaseManager.Instance.playerDataDictionary ["DogTagValue"]);

		IDictionary allValues = (IDictionary)DatabaseManager.Instance.gameDataDictionary ["DogtagDetails"];
		// The table is keyed by the level as a string; above 39, maxDogTagValue keeps its earlier
		// value, which is 0 on a first enable.
		if (dogTagLevel <= 39) 
		{
			maxDogTagValue = int.Parse ((string)allValues [dogTagLevel.ToString ()]);
		}
		currentLevelText.text = dogTagLevel.ToString();
		smallCurrentLevelText.text = currentLevelText.text;
		if (dogTagLevel > 39)
		{
			currentLevelText.text = "MAX";
			currentLevelText.fontSize = 40;
			nextLevelText.text = "MAX";
			dogTagMeterFillBar.fillAmount = 1f;
			fullDogTagMeterFillBar.fillAmount = 1f;
			planeForNextLevelPoints.SetActive(false);
			nextLevelPointText.gameObject.SetActive(false);
			DTLevelupMessage.text = "Congratulations!\nYou have reached max level!";
		}
		else 
		{
			nextLevelText.text = (dogTagLevel + 1).ToString ();
		}
		smallNextLevelText.text = nextLevelText.text;
		// At MAX this is still computed and written, but its text object was hidden above.
		nextLevelPoints = maxDogTagValue - dogTagValue;
		nextLevelPointText.text = nextLevelPoints.ToString ();
	

		if (dogTagLevel < 40)
		{
			// Integer division truncates the percent: 45 of 120 gives 4500 / 120 = 37, so the bars
			// fill to 0.37.
			int percent = (dogTagValue * 100) / (maxDogTagValue);
			dogTagMeterFillBar.fillAmount = 1f * percent / 100.0f;
			fullDogTagMeterFillBar.fillAmount = 1f * percent / 100.0f;
		}
		int madels = int.Parse ((string)DatabaseManager.Instance.playerDataDictionary ["TotalMedals"]);
		madelCountText.text = madels.ToString();
	}


	public void FullDogTag()
	{
		fullDogTagPanel.SetActive (true);
	}

	public void CloseFullDogTag()
	{
		dogTagMeterFillBar.fillAmount = fullDogTagMeterFillBar.fillAmount;
		if (GameUIController.Instance != null) 
		{
			smallCurrentLevelText.text = GameUIController.Instance.currentDogtagLevel.text;
			smallNextLevelText.text = GameUIController.Instance.nextDogtagLevel.text;	
		}
		
		fullDogTagPanel.SetActive (false);
	}



}
