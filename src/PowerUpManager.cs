using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The oil, food and water the plane burns (0 to 100 each, draining per second of play) with their
/// bars and low-level alarms, the refill from a picked-up resource, and the B-17 call. A resource at
/// zero ends the game with isResourceEmpty set, so GameUIController names that reason.
/// </summary>
public class PowerUpManager : MonoBehaviour
{
    public static PowerUpManager Instance;

    public float oilResource = 100f, foodResource = 100f, waterResource = 100f;
    public float oilDrain = 1f, foodDrain = 0.8f, waterDrain = 1.2f;

    /// <summary>
    /// One alarm each for oil, food and water, active while that resource is under alarmLevel.
    /// </summary>
    public AudioSource[] alarmSounds;
    public float alarmLevel = 25f;

    public GameObject bSeventeen;
    public float bSeventeenTime = 6f;

    public bool isResourceEmpty;
    public bool isAGMonline;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        GameUIController ui = GameUIController.Instance;
        if (isResourceEmpty || ui.isGamePause || ui.isGameOver || ui.isGameWin)
            return;
        oilResource = Drain(oilResource, oilDrain, ui.oilResourceBar, 0);
        foodResource = Drain(foodResource, foodDrain, ui.foodResourceBar, 1);
        waterResource = Drain(waterResource, waterDrain, ui.waterResourceBar, 2);
        if (oilResource <= 0 || foodResource <= 0 || waterResource <= 0)
        {
            isResourceEmpty = true;
            ui.PlayerGameOver();
        }
    }

    float Drain(float resource, float drain, Image bar, int alarm)
    {
        resource -= drain * Time.deltaTime;
        bar.fillAmount = resource / 100f;
        alarmSounds[alarm].gameObject.SetActive(resource < alarmLevel);
        return resource;
    }

    /// <summary>
    /// Adds the level's resource_percentage to that resource, up to 100, and counts the pick-up in
    /// TotalResourceCollected.
    /// </summary>
    public void CollectResource(GameObjectPooling.ResourceType type)
    {
        float refill = CSVManager.Instance.GetResourcePercentage();
        if (type == GameObjectPooling.ResourceType.Oil)
            oilResource = Mathf.Clamp(oilResource + refill, 0f, 100f);
        else if (type == GameObjectPooling.ResourceType.Food)
            foodResource = Mathf.Clamp(foodResource + refill, 0f, 100f);
        else
            waterResource = Mathf.Clamp(waterResource + refill, 0f, 100f);
        int collected = int.Parse(DatabaseManager.Instance.GetValue("TotalResourceCollected")) + 1;
        DatabaseManager.Instance.SaveValue("TotalResourceCollected", collected.ToString());
    }

    public void BSeventeenCalled()
    {
        StartCoroutine(CallBSeventeen());
    }

    /// <summary>
    /// The B-17 places itself at its spawn point when enabled and flies up; it is put away after
    /// bSeventeenTime.
    /// </summary>
    IEnumerator CallBSeventeen()
    {
        bSeventeen.SetActive(true);
        yield return Yielders.Get(bSeventeenTime);
        bSeventeen.SetActive(false);
    }
}
