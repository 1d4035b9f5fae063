/*
 * Shows kills as current over target, e.g. 3/10, rewriting the text on every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EnemiesKilledCount : MonoBehaviour
{
    [SerializeField] private Text enemiesKilledText = null;

    /// <summary>
    /// Both stay 0 until set, so the text starts as 0/0.
    /// </summary>
    private int targetCount;
    private int currentCount;

    public void SetTarget(int targetEnemiesKilled)
    {
        targetCount = targetEnemiesKilled;
        SetText();
    }

    public void SetCurrentCount(int currentEnemiesKilled)
    {
        currentCount = currentEnemiesKilled;
        SetText();
    }

    public void IncrementCurrentCount()
    {
        currentCount++;
        SetText();
    }

    private void SetText()
    {
        enemiesKilledText.text = currentCount + "/" + targetCount;
    }
}
