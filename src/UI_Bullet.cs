/*
 * One ammo icon that shows the loaded sprite from Awake and switches to the empty husk sprite when
 * UseBullet is called.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UI_Bullet : MonoBehaviour
{
    [SerializeField] private Sprite bulletSprite;
    [SerializeField] private Sprite bulletHuskSprite;

    private Image bulletImage;

	private void Awake()
	{
        bulletImage = GetComponent<Image>();

        bulletImage.sprite = bulletSprite;
    }

    public void UseBullet()
	{
        bulletImage.sprite = bulletHuskSprite;
	}
}
