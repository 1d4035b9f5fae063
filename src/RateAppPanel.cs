/*
 * Spawns the rating panel for players who have not rated yet. It appears once completed levels
 * reach the first threshold, on each multiple of the show frequency. With a threshold of 5 and a
 * frequency of 3, it appears at 6, 9 and 12.
 */
using UnityEngine;

public static class RateAppPanel
{
	public static void TryToShowRateAppPanel()
	{
		if (!Singleton<UserPreferences>.instance.playerData.gameRated)
		{
			var levelsCompleted = Singleton<UserPreferences>.instance.playerData.levelsCompleted;

			if (levelsCompleted >= Singleton<Globals>.instance.rateAppPanelFirstAppearAfterLevel
				&& levelsCompleted % Singleton<Globals>.instance.rateAppPanelShowFrequency == 0)
			{
				Object.Instantiate(Resources.Load("Prefabs/UI/RateAppPanel"));
			}
		}
	}
}
