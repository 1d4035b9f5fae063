/*
 * Shared game constants: layer names with matching layer indices, the starting hearts and bullets,
 * the money paid for 0 to 3 stars, the gem reward for finishing a world, and the revive and skip
 * prices. The layer index properties call LayerMask.NameToLayer on each access, and that call
 * returns -1 for a layer name the project does not define.
 */
using UnityEngine;

public class GameData
{
	public const string BULLET_LAYER_NAME = "Bullet";
	public const string ENEMY_LAYER_NAME = "Enemy";
	public const string ROCKET_LAYER_NAME = "Rocket";
	public const string PLAYER_LAYER_NAME = "Player";
	public const string GRENADE_LAYER_NAME = "Grenade";
	public const string TRAMPOLINE_LAYER_NAME = "Trampoline";

	public const int PLAYER_LIFES = 2;
	public const int NORMAL_BULLETS = 3;

	/// <summary>
	/// Read by GameplayeHelper.GetMoneyForStars, which maps any star count outside 1 to 3 to this
	/// value.
	/// </summary>
	public const int ZERO_STARS_MONEY = 0;
	public const int ONE_STAR_MONEY = 100;
	public const int TWO_STARS_MONEY = 200;
	public const int THREE_STARS_MONEY = 300;

	public const int GEMS_FOR_WORLD_END = 10;

	public const int REVIVE_PRICE = 600;
	public const int SKIP_LEVEL_PRICE = 10;

	public static int BULLET_LAYER => LayerMask.NameToLayer(BULLET_LAYER_NAME);
	public static int ENEMY_LAYER => LayerMask.NameToLayer(ENEMY_LAYER_NAME);
	public static int ROCKET_LAYER => LayerMask.NameToLayer(ROCKET_LAYER_NAME);
	public static int PLAYER_LAYER => LayerMask.NameToLayer(PLAYER_LAYER_NAME);
	public static int GRENADE_LAYER => LayerMask.NameToLayer(GRENADE_LAYER_NAME);
	public static int TRAMPOLINE_LAYER => LayerMask.NameToLayer(TRAMPOLINE_LAYER_NAME);
}
