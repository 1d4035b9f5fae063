/*
 * One-shot trigger button. The first collider to enter runs the linked UnityEvent, swaps in the
 * pressed sprite, plays a sound and disables its own collider so it cannot fire again.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonBehaviour : MonoBehaviour 
{
    public UnityEvent linkedAction;
    public Sprite buttonStandby;
    public Sprite buttonPress;

    private SpriteRenderer sprRen;
    private Collider2D col;


    private void Awake() 
    {
        // The renderer is searched on this object and its parents. The collider is forced to be a
        // trigger so that OnTriggerEnter2D is called.
        sprRen = gameObject.GetComponentInParent<SpriteRenderer>();
        sprRen.sprite = buttonStandby;
        col = gameObject.GetComponent<Collider2D>();
        col.isTrigger = true;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        linkedAction.Invoke();
        SpriteSwitch();
        Singleton<AudioController>.instance.Play("snd_activate_button");
        gameObject.GetComponent<Collider2D>().enabled = false;
        
    }

    private void SpriteSwitch() 
    {
        sprRen.sprite = buttonPress;
    }

}
