/*
 * Win screen. Initialize sets the artwork, the star hole and shadow colors and the description
 * right away, while money and gems go to the prize display in Start, so Initialize is expected
 * before Start or the prize shows zero. Once the panel fade-in reports that it is shown, stars are
 * revealed one at a time, each with its own sound. Stars that finish animating are counted through
 * the static UI_WinStar subject, and the buttons raise the matching game events.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_WinPanel : MonoBehaviour
{
    [SerializeField]
    private UI_WinStarsLayout starsLayout;

    [SerializeField]
    private UI_WinArtwork artwork;

    [SerializeField]
    private WinPanelColorsData colorsData;

    [SerializeField]
    private UI_WinPrize prize;

    [SerializeField]
    private UI_WinDescription description;

    private float betweenStarsTime = 0.15f;

    private CanvasPanelAnimation panelAnimation;

    private int visibleStars;

    private int stars;
    private int money;
    private int gems;

    private void Awake()
    {
        panelAnimation = GetComponent<CanvasPanelAnimation>();
        // The subject is static and outlives this panel, which is why OnDestroy unregisters the
        // handler.
        UI_WinStar.OnStarVisible.Register(OnStarVisible);
        GameEndPermissions.ShowSpecialPanel();
    }

    private void Start()
    {
        prize.SetMoney(money);
        prize.SetGems(gems);
        panelAnimation.FadeIn();
        // ShowStars unregisters itself, so the reveal runs only once.
        panelAnimation.OnPanelShow.Register(ShowStars);
    }

    public void Initialize(int stars, int money, int gems)
    {
        this.stars = stars;
        this.money = money;
        this.gems = gems;

        artwork.UpdateArtworkForStars(stars);


        StarColorData colors = colorsData.GetColors(stars);
        starsLayout.SetStarHolesColors(colors.holeColor);
        starsLayout.SetStarShadowsColors(colors.shadowColor);

        description.SetWinDescription(stars);
    }


    private void ShowStars()
    {
        StartCoroutine(ShowStars(stars));
        panelAnimation.OnPanelShow.Unregister(ShowStars);
    }

    private System.Collections.IEnumerator ShowStars(int count)
    {
        // One scaled-time wait of 0.15 s is reused for every gap.
        WaitForSeconds waitEnumerator = new WaitForSeconds(betweenStarsTime);

        for (int i = 0; i < count; i++)
        {
            starsLayout.ShowNext();
            // Sound ids count from 1; the third star plays "snd_star_3".
            Singleton<AudioController>.instance.Play("snd_star_"+(i+1));
            yield return waitEnumerator;
        }
    }

    private void OnStarVisible()
    {
        // Counts each star whose animation reaches exactly 1.
        ++visibleStars;
    }

    private void OnDestroy()
    {
        UI_WinStar.OnStarVisible.Unregister(OnStarVisible);
    }

    public void OnPlayNext()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        GameActions.OnPlayNext.Rise();
    }

    public void OnBackToMenu()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        GameActions.OnBackToMenu.Rise();
    }
    public void OnRestartLevel()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        GameActions.OnRestartLevel.Rise();
    }
}
