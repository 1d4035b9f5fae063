/*
 * Round countdown shown as a filling circle and whole seconds. Once started, Update subtracts
 * frame time, recolors the circle by the fraction left and plays a tick each time the shown second
 * changes at 5 or below. It raises OnTimeEnd when it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Timer : MonoBehaviour
{
    public Color circleFull;
    public Color circleHalf;
    public Color circleEmpty;
    public GameObject fillCircle;

    private float roundTime;
    private float maxTime;
    private bool countingTime;
    private Text fillText;
    private Image fillImage;

    public float RoundTime
    {
        get { return roundTime; }
        private set { roundTime = value; }
    }

    public bool CountingTime
    {
        get { return countingTime; }
        private set { countingTime = value; }
    }

    public void Awake()
    {
        fillImage = fillCircle.GetComponent<Image>();
        fillText = fillCircle.GetComponentInChildren<Text>();
    }

    public void SetTimer(float timeToSet)
    {
        RoundTime = timeToSet;
        maxTime = timeToSet;
    }

    public void StartTimer()
    {
        CountingTime = true;
    }

    public void StopTimer()
    {
        CountingTime = false;
    }

    public void Update()
    {
        if (CountingTime)
        {
            RoundTime -= Time.deltaTime;
            // Clamped to 0 and stopped, so OnTimeEnd is raised once until StartTimer runs again.
            if (RoundTime <= 0)
            {
                RoundTime = 0;
                StopTimer();
                GameActions.OnTimeEnd.Rise();
            }            

            // Fill is the fraction left: 15 of 60 seconds gives 0.25.
            fillImage.fillAmount = RoundTime / maxTime;
            int roundedTime = Mathf.FloorToInt(roundTime);

            // Comparing with last frame's text plays the tick once per new second, at 5, 4 and so
            // on down to 0.
            if (!(roundedTime.ToString() + "<size=40>s</size>").Equals(fillText.text) && roundedTime <= 5)
            {
                Singleton<AudioController>.instance.Play("snd_time_end");
            }

            fillText.text = roundedTime.ToString() + "<size=40>s</size>";

            // Checked in order so the lowest band wins: 0.3 gives circleHalf and 0.2 gives
            // circleEmpty.
            if (fillImage.fillAmount >= 0.5f)
            {
                fillImage.color = circleFull;
            }
            if (fillImage.fillAmount < 0.5f)
            {
                fillImage.color = circleHalf;
            }
            if (fillImage.fillAmount < 0.25f)
            {
                fillImage.color = circleEmpty;
            }
        }
    }
}
