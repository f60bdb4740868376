using UnityEngine;

// Attach this script as a parent to the following GUIText
// (Favorably, use an invisible GUIText yourself off-bottom)

public class FPSDebugScript : MonoBehaviour
{
    /// <summary>
    /// Seconds between display updates.
    /// </summary>
    public float m_fUpdateInterval = 0.5F;

    private float m_fAccum = 0; // FPS accumulated over the interval
    private int m_iFrames = 0; // Frames drawn over the interval
    private float m_fTimeleft; // Left time for current interval

    /// <summary>
    /// The script disables itself when no GUIText is present, so Update never runs without one.
    /// </summary>
    public void Awake()
    {
        if (!GetComponent<GUIText>())
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        m_fTimeleft = m_fUpdateInterval;
    }

    private void Update()
    {
        m_fTimeleft -= Time.deltaTime;
        // Adds instant FPS scaled by timeScale, so a paused or slowed game shows lower values.
        m_fAccum += Time.timeScale / Time.deltaTime;
        ++m_iFrames;

        // Interval ended - update GUI text and start new interval
        if (m_fTimeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fFps = m_fAccum / m_iFrames;
            string sFormat = string.Format("{0:F2} FPS", fFps);
            GetComponent<GUIText>().text = sFormat;

            // Red below 10, yellow below 30, green otherwise.
            if (fFps < 10)
                GetComponent<GUIText>().material.color = Color.red;
            else
                if (fFps < 30)
                    GetComponent<GUIText>().material.color = Color.yellow;
                else
                    GetComponent<GUIText>().material.color = Color.green;
            m_fTimeleft = m_fUpdateInterval;
            m_fAccum = 0.0F;
            m_iFrames = 0;
        }
    }
}
