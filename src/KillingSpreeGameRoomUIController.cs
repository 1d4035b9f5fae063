/*
 * HUD for the KillingSpree mode with serialized references to hearts, bullets, a killed-enemies
 * counter and a timer. The restart and back buttons raise the same shared events as the normal
 * game room, and restart first calls the ad permission step, so either scene's controller handles
 * them the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillingSpreeGameRoomUIController : MonoBehaviour
{
	[SerializeField] private Button exitButton;
	[SerializeField] private Button restartButton;

	[SerializeField] private UI_CharacterLifes lifes;
	[SerializeField] private UI_BulletsList bullets;
	[SerializeField] private UI_EnemiesKilledCount enemiesKilled;
	[SerializeField] private UI_Timer timer;

	public Button ExitButton { get => exitButton; set => exitButton = value; }
	public Button RestartButton { get => restartButton; set => restartButton = value; }
	public UI_CharacterLifes Lifes { get => lifes; set => lifes = value; }
	public UI_BulletsList Bullets { get => bullets; set => bullets = value; }
	public UI_EnemiesKilledCount EnemiesKilled { get => enemiesKilled; set => enemiesKilled = value; }
	public UI_Timer Timer { get => timer; set => timer = value; }

	public void OnRestart()
	{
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
