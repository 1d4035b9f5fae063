/*
 * Treats any safe area shorter than the full screen height as a notch.
 */
using UnityEngine;

public static class NotchFinder
{
    const bool useNotchInEditor = false;

    public static bool IsNotch()
    {
        return Screen.safeArea.height < Screen.height;
    }
}
