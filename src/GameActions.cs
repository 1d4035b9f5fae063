/*
 * Shared static event channels that let gameplay objects, UI buttons and the game controller
 * signal each other without holding references. Any script can raise a subject or register a
 * handler on it. Most carry no payload; OnSpecificEnemyDie passes the dying object and
 * OnInputEnableChanged passes whether input is on. Because the fields are static, handlers stay
 * registered until removed, which is why GameController unregisters in OnDestroy.
 */
using UnityEngine;

public class GameActions
{
	public static Observable.Subject OnPlayerShoot = new Observable.Subject();
	public static Observable.Subject OnPlayerLostLife = new Observable.Subject();

	public static Observable.Subject OnEnemyDie = new Observable.Subject();
	/// <summary>
	/// Raised alongside the payload-free enemy death event when a listener needs the exact object
	/// that died.
	/// </summary>
	public static Observable.Subject<GameObject> OnSpecificEnemyDie = new Observable.Subject<GameObject>();

	public static Observable.Subject OnHostageDie = new Observable.Subject();
	public static Observable.Subject OnBulletDestroyed = new Observable.Subject();
	public static Observable.Subject<bool> OnInputEnableChanged = new Observable.Subject<bool>();

	public static Observable.Subject OnReviveUsed = new Observable.Subject();

	public static Observable.Subject OnPlayNext = new Observable.Subject();
	public static Observable.Subject OnBackToMenu = new Observable.Subject();
	public static Observable.Subject OnRestartLevel = new Observable.Subject();
	public static Observable.Subject OnSkipLevel = new Observable.Subject();

	//KillingSpree Specific
	public static Observable.Subject OnTargetDisappear = new Observable.Subject();
	public static Observable.Subject OnTimeEnd = new Observable.Subject();
}
