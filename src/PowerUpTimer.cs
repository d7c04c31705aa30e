using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drains a fill image every 0.1 seconds, then re-enables the button and hides itself.
/// </summary>
public class PowerUpTimer : MonoBehaviour
{
    public float coolDownSpeed;
    public Image visibleTimer;
    public Button enableBTN;
    float baseCoolDownSpeed;

    private void Awake()
    {
        baseCoolDownSpeed = coolDownSpeed;
    }

    private void OnEnable()
    {
        // SelectedPilot is saved 1-based; less one it indexes both the upgrade list and the
        // cooldown boost table, so it must be between 0 and 4.
        int selectedPilot = int.Parse(DatabaseManager.Instance.playerDataDictionary["SelectedPilot"] as string) - 1;
        IList pilotUpgrades = (IList)DatabaseManager.Instance.playerDataDictionary["PilotUpgrades"];        
        int[] pilotUpgradeNos = new int[5];
        for (int i = 0; i < 5; i++)
        {
            pilotUpgradeNos[i] = int.Parse(Convert.ToString(pilotUpgrades[i]));
        }

        Debug.Log("CooldownSpeen before upgrade - " + coolDownSpeed);
        // The boost scales the inspector's drain step on each enable; a boost of 0.2 turns a 0.01
        // step into 0.012.
        coolDownSpeed = baseCoolDownSpeed + (baseCoolDownSpeed * PilotBalance.pilotCdBoost[selectedPilot, pilotUpgradeNos[selectedPilot]]);
        Debug.Log("CooldownSpeen afrer upgrade - " + coolDownSpeed);

        StartCoroutine(PowerTimer());

    }

    public IEnumerator PowerTimer()
    {
        visibleTimer.fillAmount -= coolDownSpeed;
        yield return Yielders.Get(0.1f);
        if (visibleTimer.fillAmount <= 0)
        {
            // The fill is reset before the object is hidden, so the next enable starts full.
            visibleTimer.fillAmount = 1;
            enableBTN.interactable = true;
            gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(PowerTimer());
        }
    }
}
