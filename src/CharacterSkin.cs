/*
 * On Awake, loads the current skin's sprites from Resources. The body sprite is always loaded. The
 * arm sprite is the gun or grenade variant, chosen by which controller is on the same GameObject.
 */
using UnityEngine;

public class CharacterSkin : MonoBehaviour 
{
    private const string bodyImageSuffix = "_skin_body";
    private const string gunArmImageSuffix = "_skin_arm_gun";
    private const string grenadeArmImageSuffix = "_skin_arm_grenade";

    public SpriteRenderer bodySpriteRenderer;
    public SpriteRenderer armSpriteRenderer;


    private void Awake()
    {
        SetCurrentSkin();
    }

    private void SetCurrentSkin()
    {
        SkinData data = Singleton<SkinsManager>.instance.GetCurrentSkinData();
        // A path is the skin id plus a fixed suffix; for example, id "red" loads "red_skin_body".
        // If neither controller is present, the arm sprite is left unchanged.
        bodySpriteRenderer.sprite = Resources.Load<Sprite>(data.skinId+bodyImageSuffix);

        if(GetComponent<CharacterController>() != null)
        {
            armSpriteRenderer.sprite = Resources.Load<Sprite>(data.skinId + gunArmImageSuffix);

        }
        else if(GetComponent<CharacterWithGrenadeController>() != null)
        {
            armSpriteRenderer.sprite = Resources.Load<Sprite>(data.skinId + grenadeArmImageSuffix);
        }
    }
}
