using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the player ship (found by its Player tag) and switches the shield and squadron power-ups
/// on for their time. The shield keeps PowerUpManager.isAGMonline set, which blocks all damage.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;

    [System.NonSerialized]
    public GameObject Player;

    public GameObject shield, squadron;
    public float shieldTime = 10f, squadronTime = 10f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Player = GameObject.FindWithTag("Player");
    }

    public void ActivateShield()
    {
        PowerUpManager.Instance.isAGMonline = true;
        StartCoroutine(PowerUpFor(shield, shieldTime));
    }

    public void ActivateSquadron()
    {
        StartCoroutine(PowerUpFor(squadron, squadronTime));
    }

    IEnumerator PowerUpFor(GameObject powerUp, float time)
    {
        powerUp.SetActive(true);
        yield return Yielders.Get(time);
        powerUp.SetActive(false);
        if (powerUp == shield)
            PowerUpManager.Instance.isAGMonline = false;
    }
}
