/*
 * Rate-limits life loss: once a life is lost, any further loss within one second is refused.
 */
using UnityEngine;

public class CharacterLifes : MonoBehaviour
{
    private const float SAFE_TIME = 1.0f;

    private float lastLifeLostTime;

    public bool OnLifeLost()
    {
        // lastLifeLostTime starts at zero, so calls during the first second of game time are
        // refused too.
        if(Time.time - lastLifeLostTime < SAFE_TIME)
        {
            return false;
        }

        GameActions.OnPlayerLostLife.Rise();
        lastLifeLostTime = Time.time;
        return true;
    }
}
