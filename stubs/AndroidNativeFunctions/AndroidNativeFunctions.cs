// Stand-in for the AndroidNativeFunctions plugin (phone vibration): not the real plugin.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The native plugin; a vibration is recorded (host side) and logged.
/// </summary>
public static class AndroidNativeFunctions
{
    /// <summary>
    /// Host side: each vibration's length in milliseconds, in order.
    /// </summary>
    public static readonly List<int> Vibrations = new List<int>();

#pragma warning disable CA2255
    [ModuleInitializer]
    internal static void SubscribeReset()
    {
        EngineHost.OnReset += Vibrations.Clear;
    }
#pragma warning restore CA2255

    public static void Vibrate(int milliseconds)
    {
        Vibrations.Add(milliseconds);
        Debug.Log("AndroidNativeFunctions: vibrate " + milliseconds + " ms");
    }
}
