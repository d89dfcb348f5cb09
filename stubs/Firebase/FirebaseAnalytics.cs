// Stand-in for the Firebase SDK's Firebase.Analytics (FirebaseAnalytics, Parameter): not the real SDK.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// An event parameter. The game only passes arrays of them along, it never makes one.
    /// </summary>
    public sealed class Parameter
    {
    }

    /// <summary>
    /// Analytics: each call is recorded (host side) and logged; nothing is sent.
    /// </summary>
    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Host side: the collection switch as last set.
        /// </summary>
        public static bool CollectionEnabled { get; private set; }

        /// <summary>
        /// Host side: logged events in order, as "name" or "name parameterName=parameterValue"
        /// (events with a Parameter array: "name" followed by " (n parameters)").
        /// </summary>
        public static readonly List<string> Events = new List<string>();

        /// <summary>
        /// Host side: user properties as last set.
        /// </summary>
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void SubscribeReset()
        {
            EngineHost.OnReset += Reset;
        }
#pragma warning restore CA2255

        private static void Reset()
        {
            CollectionEnabled = false;
            Events.Clear();
            UserProperties.Clear();
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            CollectionEnabled = enabled;
            Debug.Log("FirebaseAnalytics: collection enabled: " + enabled);
        }

        public static void SetUserProperty(string name, string property)
        {
            UserProperties[name] = property;
            Debug.Log("FirebaseAnalytics: user property " + name + "=" + property);
        }

        public static void LogEvent(string name)
        {
            Record(name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Record(name + " (" + parameters.Length + " parameters)");
        }

        private static void Record(string entry)
        {
            Events.Add(entry);
            Debug.Log("FirebaseAnalytics: event " + entry);
        }
    }
}
