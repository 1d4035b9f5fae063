/*
 * Sends each analytics event to a fixed list holding the Unity and Facebook listeners. Each public
 * method wraps its call in a lambda that captures the arguments, and Send applies it to every
 * listener in list order. The consent flag in Globals is checked on every call, so events are
 * dropped while consent is off and flow again as soon as it is granted.
 */
using System;
using System.Collections.Generic;

namespace CustomAnalytics
{
    /// <summary>
    /// Forwards each game event to every listener, once the player has given consent.
    /// </summary>
    public static class AnalyticsController
    {
        private static List<IAnalyticsListener> listeners = new List<IAnalyticsListener>()
        {
            new UnityAnalyticsListener(),
            new FacebookAnalyticsListener()
        };

        private static void Send(Action<IAnalyticsListener> analyticsEvent)
        {
            // When consent is off the event is discarded, not queued, so it is never sent later.
            if (!Singleton<Globals>.instance.AnalyticsAllowed)
            {
                return;
            }

            foreach (IAnalyticsListener listener in listeners)
            {
                analyticsEvent(listener);
            }
        }

        public static void OnBuySkin(int skinId) { Send(x => x.OnBuySkin(skinId)); }
        public static void OnAmmunitionDepleted(int levelId) { Send(x => x.OnAmmunitionDepleted(levelId)); }
        public static void OnLevelFinished(GameMode gameMode, int levelId) { Send(x => x.OnLevelFinished(gameMode, levelId)); }
        public static void OnRevivePressed() { Send(x => x.OnRevivePressed()); }
        public static void OnReviveGranted() { Send(x => x.OnReviveGranted()); }
        public static void OnReviveDenied() { Send(x => x.OnReviveDenied()); }
        public static void OnSkipLevelDenied() { Send(x => x.OnSkipLevelDenied()); }
        public static void OnSkipLevelGranted() { Send(x => x.OnSkipLevelGranted()); }
    }
}
