using UnityEngine;
using UnityEngine.SceneManagement;

public static class TimeManager
{
    /// <summary>
    /// A scale set while leaving a scene, such as 0 before a reload, lasts until the next scene
    /// is active.
    /// </summary>
    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
    }

    public static void ResetTimeScale()
    {
        Time.timeScale = 1f;
    }

    private static void OnActiveSceneChanged(Scene previous, Scene next)
    {
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        ResetTimeScale();
    }
}
