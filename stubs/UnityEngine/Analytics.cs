// Stand-in for Unity Analytics (UnityEngine.Analytics): plain, nothing is sent. While enabled, CustomEvent keeps each
// event (Analytics.events, for tests) and prints it through Debug.Log; the host's world reset clears them.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled
    }

    public static class Analytics
    {
        // The events sent while enabled, in order, with the values the caller passed.
        public static readonly List<(string name, IDictionary<string, object> eventData)> events =
            new List<(string name, IDictionary<string, object> eventData)>();

        static Analytics()
        {
            Host.WorldReset += Clear;
        }

        public static bool enabled { get; set; } = true;

        public static bool deviceStatsEnabled { get; set; } = true;

        // Prints "Analytics: name {key=value, ...}".
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (!enabled)
                return AnalyticsResult.AnalyticsDisabled;
            events.Add((customEventName, eventData));

            List<string> pairs = new List<string>();
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                    pairs.Add(pair.Key + "=" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", pairs) + "}");
            return AnalyticsResult.Ok;
        }

        private static void Clear()
        {
            events.Clear();
            enabled = true;
            deviceStatsEnabled = true;
        }
    }
}
