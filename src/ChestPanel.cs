/*
 * Runs a daily chest pick. On enable it reads the saved next-open time from the player data,
 * enables the four chest buttons only if that time has passed, resets their sprites and layout,
 * and starts a random shake loop. Picking a chest disables every button, shows the opened sprite
 * and a star burst, and grants a scaled medal amount plus one to three of a random power-up. It
 * then stores a next-open time one day ahead and adds one to the chest count. Every count lives as
 * a string in the DatabaseManager dictionaries and is parsed with int.Parse on each use.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MIVEFEN.Notifications.Implementation;
using Random = UnityEngine.Random;

public class ChestPanel : MonoBehaviour 
{
	public Sprite[] chestImages;
	public Button[] chests;
	public Text winText;
	public Text winTextRewards;
	public GameObject coinImageToActivate;

	public GameObject powerUpToActivateB29;
	public GameObject powerUpToActivateShield;
	public GameObject powerUpToActivateSquadron;

	bool canOpenChest;

	public GameObject mainMenuPanel;

	public ParticleSystem[] stars;
	public ParticleSystem bigStar;
	void OnEnable()
	{
		string nextTime = (string)DatabaseManager.Instance.playerDataDictionary ["NextRewardOpen"];
		Debug.Log (nextTime);
		Debug.Log((string)DatabaseManager.Instance.playerDataDictionary ["TotalChests"]);
		// Parsed with the current culture, which matches the culture-dependent ToString that
		// SelectChest uses when it saves this value.
		DateTime t = Convert.ToDateTime(nextTime);
		Debug.Log (t);
		// The chests can be opened only once the saved time has passed.
		canOpenChest = DateTime.Now >= t;
		if (canOpenChest) {
			Debug.Log ("User can open chest");
		} 
		else 
		{
            Debug.Log("User can't open chest");
			Notifications.Instance.RemoveNextDailyNotif ();
		}
		PrepareChests ();
        ShakeChest();
    }

    public void ShakeChest()
    {
        // Shakes one random chest, and its OnComplete picks another, so shaking loops until DOKill
        // in SelectChest or in the next visit's PrepareChests.
        int i = Random.Range(0, 4);
      // Integer Random.Range excludes its upper bound, so i is 0 to 3; the one-second shake, run
      // twice as a yoyo, lasts about two seconds before the next chest is picked.
      chests[i].transform.DOShakePosition(1f, 5f, 10, 0, false, true)
            .SetLoops(2, LoopType.Yoyo)
            .OnComplete(ShakeChest);     
    }

	void PrepareChests()
	{
		// The x positions sit 110 units apart around x = 0; each visit restores these closed-chest
		// positions and sizes because SelectChest raises and enlarges the picked chest.
		int[] chestPos = { -165, -55, 55, 165 };
		for (int i = 0; i < 4; i++) {
			// Ends the shake chain left from a visit that picked no chest.
			chests [i].transform.DOKill ();
			// A disabled Button ignores clicks, so while the time has not passed the chests only
			// shake.
			chests [i].enabled = canOpenChest;

			// Index 0 is the sprite shown before a pick; SelectChest swaps in index 1 for the
			// chosen chest.
			chests [i].image.sprite = chestImages [0];

			chests [i].transform.localPosition = new Vector3 (chestPos [i], -150, 0);

			chests [i].GetComponent<RectTransform> ().sizeDelta = new Vector2 (100f, 61.4f);
		}
	}
	//Called when a chest is selected
	public void SelectChest(int number)
	{
		for (int i = 0; i < 4; i++) 
		{
			// Disabling all four buttons before the reward allows only one pick per visit.
			chests [i].enabled = false;
			stars [i].Stop ();
		}
		bigStar.transform.position = chests [number].transform.position;
		bigStar.Play ();

		chests [number].image.sprite = chestImages [1];
		RectTransform chestRecTransform = chests [number].gameObject.GetComponent<RectTransform> ();
		// The chosen chest is lifted to y = -137.7 and grown to 110 by 82.7, against the 100 by
		// 61.4 closed size set in PrepareChests.
		chestRecTransform.localPosition = new Vector3 (chestRecTransform.localPosition.x, -137.7f, 0);
		chestRecTransform.sizeDelta = new Vector2 (110f, 82.7f);

		GiveReward ();

		for (int i = 0; i < 4; i++) 
		{
			// DOKill without completing skips OnComplete, so the ShakeChest chain stops here.
			chests [i].transform.DOKill ();
		}

		if (DateTime.Now.Hour < Notifications.targetHourDaily ) {
			Notifications.Instance.RemoveNextDailyNotif ();
		}
		//Save that chest is opened
		DatabaseManager.Instance.SaveValue ("NextRewardOpen", DateTime.Now.AddDays(1).ToString());
		
		// int.Parse throws if the stored count is not an integer string.
		int totalChests = int.Parse ((string)DatabaseManager.Instance.playerDataDictionary ["TotalChests"]);
		totalChests = totalChests +1;
		DatabaseManager.Instance.SaveValue ("TotalChests", totalChests.ToString());
	}

	void GiveReward()
	{
		// The integer overload gives 100 to 399 medals before scaling.
		int rand = Random.Range (100, 400);
		// The factor comes from the balance table at column daily_reward_factor and the row named
		// by the LevelUnlocked value; invariant culture makes a dot the decimal separator.
		float factor = float.Parse (BalanceChanger.Instance.data_str [CSVReader.GetIndexOfColumnByName (BalanceChanger.Instance.data_str , "daily_reward_factor"), CSVReader.GetIndexOfRowByName (BalanceChanger.Instance.data_str ,(string)DatabaseManager.Instance.playerDataDictionary ["LevelUnlocked"])], CultureInfo.InvariantCulture);
		Debug.Log ("Rand money: " + rand + " * factor: " + factor);
		// The cast truncates, so 199 with factor 1.25 gives 248.75 and then 248.
		rand = (int)(rand * factor);
		Debug.Log ("Rand money * factor: " + rand);

		winText.text = "You won:\n";
		winText.alignment = TextAnchor.UpperCenter;
		// The medal line replaces an earlier visit's rewards; the power-up line is appended below.
		winTextRewards.text = rand.ToString () + " x\n";
		coinImageToActivate.SetActive (true);
		int totalMedals = int.Parse ((string)DatabaseManager.Instance.playerDataDictionary ["TotalMedals"]);
		int lifetimeMedals = int.Parse ((string)DatabaseManager.Instance.playerDataDictionary ["LifeTimeMedals"]);
		// The same amount is added to both spendable and lifetime medals.
		totalMedals = totalMedals + rand;
		lifetimeMedals = lifetimeMedals + rand;
		DatabaseManager.Instance.SaveValue ("TotalMedals", totalMedals.ToString());
		DatabaseManager.Instance.SaveValue ("LifeTimeMedals", lifetimeMedals.ToString());
		int b17, db, agm;
		b17 = int.Parse((string)DatabaseManager.Instance.playerDataDictionary ["B-17Count"]);
		db = int.Parse((string)DatabaseManager.Instance.playerDataDictionary ["DBCount"]);
		agm = int.Parse((string)DatabaseManager.Instance.playerDataDictionary ["AGMCount"]);
		// Picks one of three power-ups with 0 to 2, then grants 1 to 3 of it with r.
		int powerUpPick = Random.Range (0, 3);
		switch (powerUpPick) 
		{
		case 0:
			int r = Random.Range (1, 4);
			b17 = b17 + r;
			winTextRewards.text =winTextRewards.text + r.ToString () + " x";
			powerUpToActivateB29.SetActive (true);
			DatabaseManager.Instance.SaveValue ("B-17Count", b17.ToString());
			break;
		case 1:
			r = Random.Range (1, 4);
			db = db + r;
			winTextRewards.text =winTextRewards.text + r.ToString () + " x";
			powerUpToActivateShield.SetActive (true);
			DatabaseManager.Instance.SaveValue ("DBCount", db.ToString());
			break;
		case 2:
			r = Random.Range (1, 4);
			agm = agm + r;
			winTextRewards.text =winTextRewards.text + r.ToString () + " x";
			powerUpToActivateSquadron.SetActive (true);
			DatabaseManager.Instance.SaveValue ("AGMCount", agm.ToString());
			break;
		}
		// Refreshes the main menu medal display after the new total is saved.
		MainMenuUIController.Instance.UpdateMedalText ();
		Notifications.Instance.RemoveNextDailyNotif ();
	}

	public void Back()
	{
		gameObject.SetActive (false);
		mainMenuPanel.SetActive (true);
	}

}
