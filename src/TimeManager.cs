using UnityEngine;

public static class TimeManager
{
    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    public static void ResetTimeScale()
    {
        Time.timeScale = 1f;
    }
}
