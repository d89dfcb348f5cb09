/*
 * Collectible that, on airplane contact, grants 0.1 experience and plays a cube particle effect.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public sealed class Cube : MovableItem
{
  protected override void OnTrigger (Airplane airplane) {
    airplane.IncreaseExp(0.1f);
    particlePool.Play("CubeEffect", transform.position);
  }
}
