using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the average frames per second over each updateInterval, written to easyText as "60.00
/// FPS".
/// </summary>
public class HUDFPS : MonoBehaviour
{
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    public float updateInterval = 0.5f;
    public Text easyText;

    // Use this for initialization
    void Start()
    {
        timeleft = updateInterval;
        
    }

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Dividing timeScale by deltaTime gives an instantaneous rate; at timeScale 0 deltaTime is
        // zero too, so zero is added and a paused game reads 0 FPS.
        accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            var fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);

            easyText.text = format;

            // Resetting all three together starts a clean interval; leaving accum set would mix
            // two intervals into one average.
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
       
    }
}
