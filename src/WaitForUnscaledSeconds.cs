using UnityEngine;

/// <summary>
/// Waits the given seconds of real time, so it also ends while Time.timeScale is 0.
/// </summary>
public class WaitForUnscaledSeconds : CustomYieldInstruction
{
    private float m_endTime;

    public WaitForUnscaledSeconds(float seconds)
    {
        m_endTime = Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < m_endTime; }
    }
}
