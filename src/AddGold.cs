/*
 * Sets the saved TotalMedals to the number typed into the medal field, and writes LifeTimeMedals
 * back with the value it already had.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddGold : MonoBehaviour {

    public InputField medalField;
    public void MoreGold() {
        // Give some Gold

        int TotalMadals = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalMedals"]);
        int LifeTimeMedals = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["LifeTimeMedals"]);

        // int.Parse throws on empty or non-numeric text, so in that case neither value is saved.
        TotalMadals = int.Parse(medalField.text);

        DatabaseManager.Instance.SaveValue("TotalMedals", TotalMadals.ToString());
        DatabaseManager.Instance.SaveValue("LifeTimeMedals", LifeTimeMedals.ToString());
    }
}
