/*
 * Highlights one of three tab buttons by giving it its selected sprite and the other two their
 * non-selected sprites. Indexes 0, 1 and 2 are used by the pilot, power-ups and medals methods.
 * Each array needs at least three entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSwitch : MonoBehaviour {

    public Sprite[] nonSelected;
    public Sprite[] selected;
    public Image[] buttons;

    /// <summary>
    /// The medals tab is highlighted every time this object is enabled.
    /// </summary>
    private void OnEnable() {
        OnMedalsButtonSwitch();
    }

    public void OnPilotButtonSwitch() {
        buttons[1].sprite = nonSelected[1];
        buttons[2].sprite = nonSelected[2];
        buttons[0].sprite = selected[0];
    }

    public void OnPowerupsButtonSwitch() {
        buttons[0].sprite = nonSelected[0];
        buttons[2].sprite = nonSelected[2];
        buttons[1].sprite = selected[1];
    }

    public void OnMedalsButtonSwitch() {
        buttons[0].sprite = nonSelected[0];
        buttons[1].sprite = nonSelected[1];
        buttons[2].sprite = selected[2];
    }

    void SpriteEnabler(bool type1, bool type2, bool type3) {
    }
}
