// Stand-in for the Firebase SDK's Firebase.RemoteConfig (legacy static FirebaseRemoteConfig, ConfigValue): not the real SDK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    /// <summary>
    /// One remote value, kept as text (a JSON string's content, or a number's or bool's literal)
    /// and read as the caller asks.
    /// </summary>
    public struct ConfigValue
    {
        private readonly string text;

        internal ConfigValue(string text)
        {
            this.text = text;
        }

        public string StringValue
        {
            get { return text ?? ""; }
        }

        /// <summary>
        /// The whole number, or a decimal number truncated; 0 if it is no number.
        /// </summary>
        public long LongValue
        {
            get
            {
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value))
                {
                    return value;
                }
                return (long)DoubleValue;
            }
        }

        /// <summary>
        /// The number; 0 if it is no number.
        /// </summary>
        public double DoubleValue
        {
            get
            {
                double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value);
                return value;
            }
        }

        /// <summary>
        /// true for "true" (any case) or a number other than 0; false otherwise.
        /// </summary>
        public bool BooleanValue
        {
            get
            {
                if (bool.TryParse(text, out bool value))
                {
                    return value;
                }
                return DoubleValue != 0;
            }
        }
    }

    /// <summary>
    /// Remote config. FetchAsync reads the JSON object in the file that the environment variable
    /// REMOTE_CONFIG names (no variable or no file: no keys); ActivateFetched makes the fetched
    /// values the ones Keys and GetValue give.
    /// </summary>
    public static class FirebaseRemoteConfig
    {
        private static Dictionary<string, string> fetched;
        private static Dictionary<string, string> active = new Dictionary<string, string>();

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void SubscribeReset()
        {
            EngineHost.OnReset += () =>
            {
                fetched = null;
                active = new Dictionary<string, string>();
            };
        }
#pragma warning restore CA2255

        public static IEnumerable<string> Keys
        {
            get { return active.Keys; }
        }

        /// <summary>
        /// A finished task; faulted when the file is not a JSON object.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            string path = Environment.GetEnvironmentVariable("REMOTE_CONFIG");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.Log("FirebaseRemoteConfig: no config file, no keys");
                fetched = new Dictionary<string, string>();
                return Task.CompletedTask;
            }

            try
            {
                fetched = Read(File.ReadAllText(path));
                Debug.Log("FirebaseRemoteConfig: fetched " + fetched.Count + " keys from " + path);
                return Task.CompletedTask;
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is IOException)
            {
                Debug.Log("FirebaseRemoteConfig: fetch failed: " + e.Message);
                fetched = null;
                return Task.FromException(e);
            }
        }

        /// <summary>
        /// True if there were fetched values to activate.
        /// </summary>
        public static bool ActivateFetched()
        {
            if (fetched == null)
            {
                return false;
            }
            active = fetched;
            fetched = null;
            return true;
        }

        /// <summary>
        /// The active value; an empty value for a missing key.
        /// </summary>
        public static ConfigValue GetValue(string key)
        {
            active.TryGetValue(key, out string text);
            return new ConfigValue(text);
        }

        private static Dictionary<string, string> Read(string json)
        {
            var values = new Dictionary<string, string>();
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    JsonElement value = property.Value;
                    values[property.Name] = value.ValueKind == JsonValueKind.String
                        ? value.GetString()
                        : value.GetRawText();
                }
            }
            return values;
        }
    }
}
