/*
 * Stores a flag, set by callers, telling whether multiple scenes are in use; it starts as false.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    private bool multipleScenes;

    public void SetMultipleScenes(bool b) {
        multipleScenes = b;
    }

    public bool IfMultipleScenes() {
        return multipleScenes;    
    }
}
