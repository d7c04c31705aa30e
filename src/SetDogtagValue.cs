/*
 * Saves the input field's text, unparsed, as the DogTagValue entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetDogtagValue : MonoBehaviour {
    public InputField inp;

    public void SetDogValue () {
        DatabaseManager.Instance.SaveValue("DogTagValue", inp.text);
    }
}
