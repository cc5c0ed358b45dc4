using UnityEngine;

/// <summary>
/// Pauses and resumes game time.
/// </summary>
public static class TimeScale
{
    public static void SetPause(bool isPause)
    {
        Time.timeScale = isPause ? 0 : 1;
    }
}
