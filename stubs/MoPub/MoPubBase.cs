// Stand-in for the MoPub SDK's MoPubBase and its nested settings types: not the real SDK.
using System.Collections.Generic;

/// <summary>
/// The SDK's shared types: positions, log levels, the SDK configuration and mediated networks.
/// </summary>
public class MoPubBase
{
    /// <summary>
    /// Where a banner sits on the screen.
    /// </summary>
    public enum AdPosition
    {
        TopRight
    }

    /// <summary>
    /// How much the SDK logs.
    /// </summary>
    public enum LogLevel
    {
        MPLogLevelDebug
    }

    /// <summary>
    /// The settings InitializeSdk takes.
    /// </summary>
    public struct SdkConfiguration
    {
        public string AdUnitId;
        public LogLevel LogLevel;
        public MediatedNetwork[] MediatedNetworks;
    }

    /// <summary>
    /// An ad network that MoPub mediates, with its settings.
    /// </summary>
    public class MediatedNetwork
    {
        public Dictionary<string, object> MediationSettings { get; set; }
    }

    /// <summary>
    /// The networks the SDK knows.
    /// </summary>
    public static class SupportedNetwork
    {
        /// <summary>AdMob.</summary>
        public class AdMob : MediatedNetwork
        {
        }

        /// <summary>Facebook Audience Network.</summary>
        public class Facebook : MediatedNetwork
        {
        }

        /// <summary>Unity Ads.</summary>
        public class Unity : MediatedNetwork
        {
        }

        /// <summary>ironSource.</summary>
        public class IronSource : MediatedNetwork
        {
        }
    }
}
