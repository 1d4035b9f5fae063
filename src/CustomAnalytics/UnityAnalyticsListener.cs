/*
 * Reports the same gameplay events to Unity Analytics through Analytics.CustomEvent, building an
 * event name and a small parameter dictionary on each call. Numeric ids are sent as prefixed
 * strings, so skin 7 arrives as "SkinId_7" rather than as the number 7. Level completion is
 * recorded twice under two event names, and the revive and skip events each carry a constant 1 as
 * their only parameter.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace CustomAnalytics
{
    public class UnityAnalyticsListener : IAnalyticsListener
    {
        public void OnBuySkin(int skinId)
        {
            var eventName = "Buy Skin";
            var parameters = new Dictionary<string, object>()
            {
                { "SkinId", "SkinId_" + skinId}
            };

            Analytics.CustomEvent(eventName, parameters);
        }

        public void OnAmmunitionDepleted(int levelId)
        {
            var eventName = "Ammunition Depleted";
            var parameters = new Dictionary<string, object>()
            {
                { "LevelId", "LevelId_" + levelId }
            };
            
            Analytics.CustomEvent(eventName, parameters);
        }

        /// <summary>
        /// Logs two events with identical parameters, first "Special Progress" and then "Player
        /// Progress". For Hostage mode level 3, both events carry "GameMode_Hostage", because the
        /// enum is turned into its name when joined to the string, and both carry
        /// "LevelFinished_3".
        /// </summary>
        public void OnLevelFinished(GameMode gameMode, int levelId)
        {
            var eventName = "Special Progress";
            var parameters = new Dictionary<string, object>()
            {
                { "GameMode", "GameMode_" + gameMode},
                { "LevelFinished", "LevelFinished_" + levelId}
            };

            Analytics.CustomEvent(eventName, parameters);

            eventName = "Player Progress";
            parameters = new Dictionary<string, object>()
            {
                { "GameMode", "GameMode_" + gameMode},
                { "LevelFinished", "LevelFinished_" + levelId}
            };

            Analytics.CustomEvent(eventName, parameters);
        }

        public void OnRevivePressed()
        {
            // Revive events put a constant 1 under a key that names the outcome, so each call
            // counts as one occurrence.
            var eventName = "Revive Pressed";
            var parameters = new Dictionary<string, object>()
            {
                { "RevivePressed", 1}
            };

            Analytics.CustomEvent(eventName, parameters);
        }

        public void OnReviveGranted()
        {
            var eventName = "Revive Granted";
            var parameters = new Dictionary<string, object>()
            {
                { "ReviveGranted", 1}
            };

            Analytics.CustomEvent(eventName, parameters);
        }

        public void OnReviveDenied()
        {
            var eventName = "Revive Denied";
            var parameters = new Dictionary<string, object>()
            {
                { "ReviveDenied", 1}
            };

            Analytics.CustomEvent(eventName, parameters);
        }

        public void OnSkipLevelDenied()
        {
            var eventName = "Skip Level Denied";
            // Here the parameter key is the same as the event name, spaces included, unlike the
            // joined keys used by the revive events.
            var parameters = new Dictionary<string, object>()
            {
                { "Skip Level Denied", 1}
            };

            Analytics.CustomEvent(eventName, parameters);
        }

        public void OnSkipLevelGranted()
        {
            var eventName = "Skip Level Granted";
            var parameters = new Dictionary<string, object>()
            {
                { "Skip Level Granted", 1}
            };

            Analytics.CustomEvent(eventName, parameters);
        }
    }
}
