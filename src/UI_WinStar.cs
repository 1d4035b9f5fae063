/*
 * A single animated win star. It starts in its hidden pose. ShowStar has iTween tween a value from
 * 0 to 1 and call UpdateAnimation, which moves and scales the star from the hidden pose to the
 * visible one. When the value reaches exactly 1, it raises the static OnStarVisible subject.
 */
using UnityEngine;
using UnityEngine.UI;
using Observable;

public class UI_WinStar : MonoBehaviour
{
    public bool Visible { get { return visible; } set { visible = value; } }
    public static Subject OnStarVisible = new Subject();

    [Header("Animation")]
    [SerializeField]
    private Vector2 hidePosition = Vector3.zero;
    [SerializeField]
    private Vector2 visiblePosition = Vector3.zero;

    [SerializeField]
    private float hideScale = 2;

    [SerializeField]
    private float visibleScale = 1;

    [SerializeField]
    private iTween.EaseType easeType = iTween.EaseType.linear;
    [SerializeField]
    private float animationTime = 0.2f;

    [Header("Content")]
    [SerializeField]
    private RectTransform starTransform;
    [SerializeField]
    private Image shadowImage;

    private bool visible;


    private void Start()
    {
        UpdateAnimation(0f);
    }

    [ContextMenu("Show Star")]
    public void ShowStar()
    {
        visible = true;
        iTween.Stop(gameObject);
        // The update method is named by string, so renaming UpdateAnimation would stop the tween
        // from moving the star.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", animationTime,
            "onupdate", "UpdateAnimation",
            "easetype", easeType));
    }

    public void SetShadowColor(Color color)
    {
        shadowImage.color = color;
    }

    private void UpdateAnimation(float value)
    {
        // x moves linearly while y and scale follow a quartic ease. At value 0.5, x is halfway but
        // y has covered only 1/16 of its distance.
        starTransform.anchoredPosition = new Vector2(Mathf.Lerp(hidePosition.x, visiblePosition.x, value), EaseFuncion(hidePosition.y, visiblePosition.y, value));
        starTransform.localScale = Vector2.one*EaseFuncion(hideScale, visibleScale,value);


        // Exact comparison: the subject is raised only when an update passes exactly 1. The calls
        // from Start and ResetPosition pass 0 and never raise it.
        if(value == 1f)
        {
            OnStarVisible.Rise();
        }
    }

    private float EaseFuncion(float start, float end, float value)
    {
        // Computes start + (end - start) * value^4. For example, scale from 2 to 1 at value 0.5
        // gives 1.9375.
        end -= start;
        return end * value * value * value * value + start;
    }

    [ContextMenu("Reset Position")]
    private void ResetPosition()
    {
        UpdateAnimation(0f);
    }
}
