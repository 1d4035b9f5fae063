// Stand-in for Facebook's SDK (Facebook.Unity): app events are printed, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class AppEventParameterName
    {
        public const string Level = "fb_level";
    }

    public static class FB
    {
        /// <summary>Prints "analytics event value=v key=value ...".</summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string data = parameters == null ? "" : string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value));
            Engine.Print("analytics " + logEvent + " value=" + valueToSum + data);
        }
    }
}
