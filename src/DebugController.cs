using UnityEngine;

public class DebugController : MonoBehaviour {

    public GUIStyle customButton;

    public int UnlockedLevels;
    public bool unlockLevels;

    bool disableRest;

    //Singleton for the debug controller
    static DebugController instance;

    public float m_refreshTime= 0.1f;
    int m_frameCounter;

    float m_timeCounter;

    float m_lastFramerate;

    /// <summary>
    /// Removes this object as soon as it loads.
    /// </summary>
    void Awake() {
        Destroy(gameObject);
    }

    private void Update() {
        if(m_timeCounter < m_refreshTime) {
            m_timeCounter += Time.deltaTime;
            ++m_frameCounter;
        }
        else {
            //This code will break if you set your m_refreshTime to 0, which makes no sense.
            m_lastFramerate = (float)m_frameCounter/m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
        }
    }
}
