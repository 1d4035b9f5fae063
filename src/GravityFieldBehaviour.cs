/*
 * Runs a timed gravity field. Once enabled, FixedUpdate raises a fill amount from 0 to 1 over
 * _fillTime seconds, then counts down _enableTime seconds before switching the field off. The
 * collider is on only while the fill is exactly 1. The visual grows or shrinks through the Show
 * and Hide coroutines, which change the size by 0.15 each physics step. fillAmount, currentSize
 * and visibleTime are shared between FixedUpdate, DisableField and those coroutines.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class GravityFieldBehaviour : MonoBehaviour
{
    [SerializeField] private Collider2D _collider;

    [Header("Field Times"), SerializeField] private float _enableTime = 1f;
    [SerializeField] private float _fillTime = 0.1f;
    private float fillAmount = 1f;

    [Header("Gravity Field Properties"), SerializeField] private bool enableOnStart;
    [SerializeField] private bool visibleOnStart;
    private bool gravityFieldEnabled;

    [Header("Size"), SerializeField, Range(1f, 10f)] private float size = 1f;
    private float currentSize = 1f;

    private float visibleTime;

    [SerializeField] GravityFieldAnimation gravityFieldAnimation;

    void Awake()
    {
        visibleTime = _enableTime;

        if (visibleOnStart)
        {
            fillAmount = 1f;
            currentSize = 1f;
            
            gravityFieldAnimation.UpdateSize(size * currentSize);
        }
        else
        {
            currentSize = 0f;
            fillAmount = 0f;

            gravityFieldAnimation.UpdateSize(0f);
        }


        if (enableOnStart)
        {
            EnableGravityField();
        }
    }

    public void EnableGravityField()
    {
        gravityFieldEnabled = true;
    }

    public void DisableGravityField()
    {
        gravityFieldEnabled = false;
        DisableField();
    }

    void FixedUpdate()
    {
        if (!gravityFieldEnabled) return;

        if (fillAmount < 1f)
        {
            // With _fillTime 0.1 and a 0.02 s physics step, each step adds 0.2, so the fill
            // reaches 1 after five steps. Clamp01 makes the exact equality check below reachable.
            fillAmount = Mathf.Clamp01(fillAmount + (Time.fixedDeltaTime / _fillTime));

            if (fillAmount == 1f)
            {
                visibleTime = _enableTime;
            }
        }
        else
        {
            visibleTime -= Time.fixedDeltaTime;

            if (visibleTime <= 0f)
            {
                // This resets the fill to 0 but leaves the field enabled, so the next steps start
                // filling again and the cycle repeats until DisableGravityField is called.
                DisableField();
            }
        }

        UpdateGravityField();
    }

    private void UpdateGravityField()
    {
        if (_collider)
            _collider.enabled = fillAmount == 1f;

        // Growing starts only from a fully hidden size. Show raises the size before its first
        // yield, so later steps do not start a second coroutine.
        if (fillAmount == 1f && currentSize == 0f)
            StartCoroutine(Show());
    }

    private void DisableField()
    {
        fillAmount = 0f;

        if (_collider)
            _collider.enabled = false;

        // Hide starts only once the field has reached full size.
        if (currentSize >= 1f)
            StartCoroutine(Hide());
    }

    private void OnValidate()
    {
        gravityFieldAnimation.SetSize(size);
    }

    private IEnumerator Show()
    {
        Singleton<AudioController>.instance.Play("snd_force_field_activate");

        while (currentSize < 1f)
        {
            // At 0.15 per step the size reaches 1 after seven steps (1.05, clamped to 1).
            currentSize = Mathf.Clamp01(currentSize + 0.15f);

            gravityFieldAnimation.UpdateSize(currentSize * size);

            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator Hide()
    {
        Singleton<AudioController>.instance.Play("snd_force_field_deactivate");

        while (currentSize > 0f)
        {
            currentSize = Mathf.Clamp01(currentSize - 0.15f);

            gravityFieldAnimation.UpdateSize(currentSize * size);

            yield return new WaitForFixedUpdate();
        }
    }
}
