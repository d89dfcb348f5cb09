/*
 * Pickup that, on airplane contact, restores healthIncrement health (3 by default) and plays a
 * heart particle effect.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public sealed class HeartBox : MovableItem
{
  public float healthIncrement = 3.0f;


  protected override void OnTrigger (Airplane airplane) {
    airplane.Health.IncreaseHealth(healthIncrement);
    particlePool.Play("HeartEffect", transform.position);
  }
}
