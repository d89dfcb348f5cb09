/*
 * Resolves layer indices by name on first access and caches them.
 */
using UnityEngine;

public static class Layers
{
  static int airplaneLayer = -1;
  static int threedUiLayer = -1;

  public static int AirplaneLayer {
    get => GetLayer(ref airplaneLayer, "Airplane");
  }

  public static int ThreeDUILayer {
    get => GetLayer(ref threedUiLayer, "3DUI");
  }

  /// <summary>
  /// A cache below zero means unresolved; NameToLayer returns -1 for an unknown name, so such a
  /// lookup repeats.
  /// </summary>
  static int GetLayer (ref int cache, string layerName) {
    if (cache < 0) {
      cache = LayerMask.NameToLayer(layerName);
    }

    return cache;
  }
}
