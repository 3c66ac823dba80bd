using UnityEngine;

/// <summary>
/// Stops and restarts game time through Time.timeScale.
/// </summary>
public class TimeManager
{
    public static TimeManager Instance
    {
        get
        {
            return Singleton<TimeManager>.Instance;
        }
    }

    public void Stop()
    {
        Time.timeScale = 0f;
    }

    public void Play()
    {
        Time.timeScale = 1f;
    }
}
