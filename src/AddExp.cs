/*
 * Saves the input field's text, unparsed, as the DogTagLevel value and logs the stored dictionary
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddExp : MonoBehaviour {

    public InputField inputField;

    public void SetLevel() {
        DatabaseManager.Instance.SaveValue("DogTagLevel", inputField.text);
        Debug.Log(DatabaseManager.Instance.playerDataDictionary["DogTagLevel"]);
    }
}
