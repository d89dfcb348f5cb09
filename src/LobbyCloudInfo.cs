/*
 * Per-cloud state: renderer, transform, starting alpha and a random base drift speed.
 */
using UnityEngine;

public sealed class LobbyCloudInfo
{
  public SpriteRenderer renderer;
  public Transform transform;
  public float baseAlpha;
  public float baseSpeed;
}
