/*
 * Shows the consent panel until consent is stored; otherwise tells Globals that consent was
 * already given.
 */
using UnityEngine;

public static class RODO
{
	public static void TryOpenRODOPanel()
	{
		if (!Singleton<UserPreferences>.instance.playerData.RODOAccepted)
		{
            GameObject.Instantiate(Resources.Load("RODO_Info"));
		}
		else
		{
			Singleton<Globals>.instance.OnRodoAccepted();
		}
	}
}
