/*
 * Drives the game room HUD: in Awake it instantiates either the bombs or the bullets list prefab
 * under itself, depending on the current mode, and exposes its UI_BulletsList as Bullets for
 * GameController. The list's RectTransform is then passed to the notch adjustment component, which
 * must be on the same object. The two button handlers only raise the shared restart and
 * back-to-menu events.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRoomUIController : MonoBehaviour
{
	[Header("Bullets and Bombs List UI")]
	public GameObject bulletsUI;
	public GameObject bombsUI;

	[Space(10)]
	[SerializeField] private Button exitButton;
	[SerializeField] private Button restartButton;

	[SerializeField] private UI_CharacterLifes lifes;
	/// <summary>
	/// Not serialized because it is created at runtime in Awake.
	/// </summary>
	private UI_BulletsList bullets;

	public Button ExitButton { get => exitButton; set => exitButton = value; }
	public Button RestartButton { get => restartButton; set => restartButton = value; }
	public UI_CharacterLifes Lifes { get => lifes; set => lifes = value; }
	public UI_BulletsList Bullets { get => bullets; set => bullets = value; }

	private void Awake()
	{
		if (Singleton<Globals>.instance.gameData.Mode == GameMode.Grenade)
		{
			GameObject bombsUiObj = Instantiate(bombsUI, transform);
			Bullets = bombsUiObj.GetComponent<UI_BulletsList>();
		}
		else
		{
			GameObject bulletsUiObj = Instantiate(bulletsUI, transform);
			Bullets = bulletsUiObj.GetComponent<UI_BulletsList>();
		}

		GetComponent<GameRoomUINotchAdjustment>().AdjustGameRoomToNotch(Bullets.GetComponent<RectTransform>());
	}

	public void OnRestart()
	{
		// Restart first goes through the ad permission step, while leaving to the menu does not.
		GameEndPermissions.ShowOnlyAd();

		Singleton<AudioController>.instance.Play("snd_button");
		GameActions.OnRestartLevel.Rise();
	}

	public void OnBackToMainMenu()
	{
		Singleton<AudioController>.instance.Play("snd_button");
		GameActions.OnBackToMenu.Rise();
	}
}
