// Host side of the MoPub stand-in (not part of the MoPub SDK): records, the failure switch, reset.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// What the MoPub stand-in did, for tests and the example, and the switch that makes ad requests
/// fail. Cleared (switch off, no ads, no handlers) when the engine resets.
/// </summary>
public static class MoPubHost
{
    /// <summary>
    /// When true, every interstitial and rewarded video request answers with its failed event,
    /// and a shown rewarded video fails to play.
    /// </summary>
    public static bool FailRequests;

    /// <summary>
    /// Every MoPubAndroid call in order, as "Method arg1 arg2".
    /// </summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>
    /// The banners that exist, by ad unit id: true while shown.
    /// </summary>
    public static readonly Dictionary<string, bool> Banners = new Dictionary<string, bool>();

    internal static readonly HashSet<string> LoadedInterstitials = new HashSet<string>();
    internal static readonly HashSet<string> LoadedVideos = new HashSet<string>();

#pragma warning disable CA2255
    [ModuleInitializer]
    internal static void SubscribeReset()
    {
        EngineHost.OnReset += () =>
        {
            FailRequests = false;
            Calls.Clear();
            Banners.Clear();
            LoadedInterstitials.Clear();
            LoadedVideos.Clear();
            MoPubManager.ClearHandlers();
        };
    }
#pragma warning restore CA2255

    internal static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("MoPub: " + call);
    }
}
