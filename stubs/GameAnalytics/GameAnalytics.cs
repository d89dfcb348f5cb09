// Stand-in for the GameAnalytics SDK's GameAnalyticsSDK.GameAnalytics and GAProgressionStatus: not the real SDK.
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// The status of a progression event.
    /// </summary>
    public enum GAProgressionStatus
    {
        Start,
        Complete
    }

    /// <summary>
    /// GameAnalytics: events are recorded (host side) and logged; nothing is sent.
    /// </summary>
    public static class GameAnalytics
    {
        /// <summary>
        /// Host side: events in order, as "design eventId", "design eventId value" or
        /// "progression Status progression".
        /// </summary>
        public static readonly List<string> Events = new List<string>();

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void SubscribeReset()
        {
            EngineHost.OnReset += Events.Clear;
        }
#pragma warning restore CA2255

        public static void Initialize()
        {
            Debug.Log("GameAnalytics: initialized");
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("design " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record("design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Record("progression " + progressionStatus + " " + progression01);
        }

        private static void Record(string entry)
        {
            Events.Add(entry);
            Debug.Log("GameAnalytics: " + entry);
        }
    }
}
