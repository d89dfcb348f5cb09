/*
 * Base for pooled pickups. On pick, an item records its spawn position as base, draws random
 * wobble offsets and becomes active. Play grows it from 0.01 scale to full over 0.2 s and
 * schedules a 0.5 s shrink after 5–20 s, followed by Kill. Touching an Airplane-layer collider
 * runs the subclass OnTrigger and then Kill. Kill stops coroutines, fires OnDestroyed and returns
 * the item to the pool. On return, tweens are stopped and subscribers cleared, so managers
 * subscribe again after each pick.
 */
using System;
using System.Collections;
using UnityEngine;
using ActionEngine;

[RequireComponent(typeof(Rigidbody2D))]
public abstract class MovableItem : PoolObjectBehavior
{
  public event Action<MovableItem> OnDestroyed;

  public Vector3 basePos;
  public float sinOffset;
  public float cosOffset; 

  /// <summary>
  /// Set on pick and cleared on pool; the trigger handler ignores contacts while it is false.
  /// </summary>
  public bool isActive;
  /// <summary>
  /// Tracks renderer visibility so managers can skip moving off-screen items.
  /// </summary>
  public bool isVisible;

  Vector3 baseScale;
  ActionInstance birthActionInstance = new ActionInstance();
  ActionInstance deathActionInstance = new ActionInstance();

  protected ParticlePool particlePool;
  protected Rigidbody2D rbody;

  protected override void OnInitialize () {
    baseScale = transform.localScale;
    particlePool = ServiceLocator.GetService<ParticlePool>();
    rbody = GetComponent<Rigidbody2D>();
  }

  protected override void OnPicked () {
    basePos = transform.position;
    sinOffset = UnityEngine.Random.Range(-100.0f, 100.0f);
    cosOffset = UnityEngine.Random.Range(-100.0f, 100.0f);
    isActive = true;

    // to prevent strange action
    transform.localScale = baseScale;
  }

  public void Play () {
    const float birthDuration = 0.2f;
    transform.localScale = Vector3.one * 0.01f;
    AE.Play(transform.AEScale(baseScale, birthDuration), birthActionInstance);
    StartCoroutine(DestroySmoothly(UnityEngine.Random.Range(5.0f, 20.0f)));
  }

  protected override void OnPooled () {
    birthActionInstance.Kill();
    deathActionInstance.Kill();
    // Dropping subscribers stops a reused object from notifying a previous owner.
    OnDestroyed = null;
    isActive = false;
  }

  void OnBecameVisible () {
    isVisible = true;
  }

  void OnBecameInvisible () {
    isVisible = false;
  }

  public void MoveTo (Vector2 pos) {
    rbody.MovePosition(pos);
  }

  void OnTriggerEnter2D (Collider2D other) {
    if (!isActive) {
      return;
    }

    if (other.gameObject.layer != Layers.AirplaneLayer) {
      return;
    }

    // Searches parents because the collider that was hit may sit on a child of the airplane.
    Airplane airplane = other.GetComponentInParent<Airplane>();
    if (airplane != null) {
      OnTrigger(airplane);
      Kill();
    }
  }

  IEnumerator DestroySmoothly (float duration) {
    yield return new WaitForSeconds(duration);

    var seq = AE.Sequence(
      transform.AEScale(0.05f, 0.5f)
    );
    yield return AE.Play(seq, deathActionInstance).WaitForCompletion();

    Kill();
  }

  void Kill () {
    // Stops the pending DestroySmoothly so it cannot call Kill a second time after a pickup.
    StopAllCoroutines();
    OnDestroyed?.Invoke(this);
    PoolSelf();
  }

  protected virtual void OnTrigger (Airplane airplane) {
  }
}
