/*
 * Reports gameplay events to Facebook app events, one FB.LogAppEvent call per IAnalyticsListener
 * method, building a fresh parameter dictionary for each call. Most events log a value of 1 with a
 * single flag parameter, so each call counts one occurrence.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace CustomAnalytics
{
    public class FacebookAnalyticsListener : IAnalyticsListener
    {
        public void OnBuySkin(int skinId)
        {
            var parameters = new Dictionary<string, object>();
            parameters["skin"] = skinId;
            FB.LogAppEvent("Buy Skin", 1, parameters);
        }

        public void OnAmmunitionDepleted(int levelId)
        {
            var parameters = new Dictionary<string, object>();
            parameters["LevelId"] = levelId;
            FB.LogAppEvent("Ammunition Depleted", 1f, parameters);
        }

        public void OnLevelFinished(GameMode gameMode, int levelId)
        {
            var parameters = new Dictionary<string, object>();
            parameters["GameMode"] = gameMode.ToString();
            parameters["Level"] = levelId;
            // The level is sent three ways: as a raw integer, as a string such as "Level_5" for
            // level 5, and under the SDK's standard level parameter name.
            parameters["Level_String"] = "Level_" + levelId;
            parameters[AppEventParameterName.Level] = levelId;

            // The level id is also the value to sum, so finishing level 5 adds 5 to the event
            // total, where the other events add 1.
            FB.LogAppEvent("Level Finished", levelId, parameters);
        }

        public void OnRevivePressed()
        {
            var parameters = new Dictionary<string, object>();
            parameters["Pressed"] = 1;
            FB.LogAppEvent("Revive Pressed", 1, parameters);
        }

        public void OnReviveGranted()
        {
            var parameters = new Dictionary<string, object>();
            parameters["Granted"] = 1;
            FB.LogAppEvent("Revive Granted", 1, parameters);
        }

        public void OnReviveDenied()
        {
            var parameters = new Dictionary<string, object>();
            parameters["Denied"] = 1;
            FB.LogAppEvent("Revive Denied", 1, parameters);
        }

        public void OnSkipLevelDenied()
        {
            // No parameters are attached, so only the event name and a value of 1 are logged.
            FB.LogAppEvent("Skip Level Denied", 1, null);
        }

        public void OnSkipLevelGranted()
        {
            FB.LogAppEvent("Skip Level Granted", 1, null);
        }
    }

}
