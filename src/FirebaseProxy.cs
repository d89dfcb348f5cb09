/*
 * Wraps Firebase startup, remote config and analytics behind static calls. Initialize checks
 * dependencies asynchronously. If they are available, it enables analytics, starts a remote config
 * fetch and requests the instance token. Either way the config load is eventually marked done, and
 * ConfigLoadHandlers run once on the main thread. The typed getters return their defaults unless
 * the fetch succeeded and the key was fetched, and LogEvent calls are dropped until initialization
 * succeeds.
 */
using Firebase;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Firebase.Extensions;
using Firebase.InstanceId;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FirebaseProxy
{
    /// <summary>
    /// Set only once dependencies are available; it gates every LogEvent overload.
    /// </summary>
    private static bool isInitialized = false;

    private static bool isConfigLoadSuccess = false;
    /// <summary>
    /// Becomes true when the load attempt ends, whether or not it succeeded; isConfigLoadSuccess
    /// tells which.
    /// </summary>
    private static bool isConfigInitialized = false;
    private static HashSet<string> remoteConfigKeys = new HashSet<string>();

    public static bool IsConfigLoaded { get { return isConfigInitialized; } }
    public static event Action ConfigLoadHandlers;

    public static void Initialize()
    {
        Debug.Log("FirebaseProxy: Initialize");

        FirebaseApp.CheckAndFixDependenciesAsync()
            .ContinueWithOnMainThread(task =>
            {
                // ContinueWithOnMainThread runs this on Unity's main thread, so Unity APIs and
                // game handlers may be called here.
                Debug.LogFormat("FirebaseProxy: Initialized: {0}", task.Result);

                if (task.Result == DependencyStatus.Available)
                {
                    FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
                    StartFetchConfig();
                    FetchInstanceId();
                    isInitialized = true;
                }
                else
                {
                    // Marks the config done even on failure, so code waiting on ConfigLoadHandlers
                    // still proceeds, with getters returning defaults.
                    MarkConfigLoaded(false);
                }
            });
    }

    private static void StartFetchConfig()
    {
        Debug.Log("FirebaseProxy: StartFetchConfig");

        remoteConfigKeys.Clear();

        // A zero cache expiration asks the server for fresh values rather than using a cached
        // copy.
        FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero)
            .ContinueWithOnMainThread(task =>
            {
                Debug.Log("FirebaseProxy: RemoteConfig initialized");

                bool success = (
                    task.IsCanceled == false &&
                    task.IsFaulted == false &&
                    task.IsCompleted);

                if (success)
                {
                    FirebaseRemoteConfig.ActivateFetched();
                    Debug.Log("FirebaseProxy: RemoteConfig has been activated");

                    foreach (string key in FirebaseRemoteConfig.Keys)
                    {
                        remoteConfigKeys.Add(key);
                        Debug.LogFormat("FirebaseProxy: RemoteConfig Key: {0}", key);
                    }
                }
                
                // Called on failure too, so waiting handlers run once the fetch ends.
                MarkConfigLoaded(success);
            });
    }

    private static void MarkConfigLoaded(bool success)
    {
        Debug.LogFormat("FirebaseProxy: MarkConfigLoaded: {0}", success);
        isConfigLoadSuccess = success;

        isConfigInitialized = true;
        if (ConfigLoadHandlers != null)
        {
            ConfigLoadHandlers();
            // Handlers are cleared after one call; code that subscribes after the load is not
            // called, so it should check IsConfigLoaded first.
            ConfigLoadHandlers = null;
        }
    }

    private static void FetchInstanceId()
    {
        var task = FirebaseInstanceId.DefaultInstance.GetTokenAsync();
        task.ContinueWithOnMainThread(t =>
        {
            if (t.IsCanceled == false && t.IsFaulted == false && t.IsCompleted)
            {
                Debug.LogFormat("FirebaseProxy: Instance ID Token {0}", task.Result);
            }
        });
    }

    public static string GetStringConfig(string key, string defaultValue = null)
    {
        if (!_ConfigContainsKey(key))
        {
            return defaultValue;
        }
        return FirebaseRemoteConfig.GetValue(key).StringValue;
    }

    public static int GetIntConfig(string key, int defaultValue = 0)
    {
        if (!_ConfigContainsKey(key))
        {
            return defaultValue;
        }
        // The long is narrowed to int, so values outside the int range wrap.
        return (int)FirebaseRemoteConfig.GetValue(key).LongValue;
    }

    public static float GetFloatConfig(string key, float defaultValue = 0f)
    {
        if (!_ConfigContainsKey(key))
        {
            return defaultValue;
        }
        return (float)FirebaseRemoteConfig.GetValue(key).DoubleValue;
    }

    public static bool GetBoolConfig(string key, bool defaultValue = false)
    {
        if (!_ConfigContainsKey(key))
        {
            return defaultValue;
        }
        return FirebaseRemoteConfig.GetValue(key).BooleanValue;
    }

    private static bool _ConfigContainsKey(string key)
    {
        return isConfigLoadSuccess && remoteConfigKeys.Contains(key);
    }

    public static void LogEvent(string name)
    {
        if (isInitialized)
        {
            FirebaseAnalytics.LogEvent(name);
        }
    }

    public static void LogEvent(string name, string parameterName, string parameterValue)
    {
        if (isInitialized)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }
    }

    public static void LogEvent(string name, params Parameter[] parameters)
    {
        if (isInitialized)
        {
            FirebaseAnalytics.LogEvent(name, parameters);
        }
    }
}
