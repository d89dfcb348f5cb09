/*
 * Keeps up to maxHeartCount pooled heart boxes alive. Start spawns that many at random safe-zone
 * positions. Each time one is destroyed, by pickup or by timing out, the manager unsubscribes from
 * it and spawns a replacement while below the cap. Unlike cubes, hearts are not moved after
 * spawning.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class HeartBoxManager : MonoBehaviour
{
  public int maxHeartCount = 50;


  List<HeartBox> aliveHearts = new List<HeartBox>(100);
  SafeZone safeZone;
  ObjectPool objectPool;

  void Awake () {
    safeZone = ServiceLocator.GetService<SafeZone>();
    objectPool = ServiceLocator.GetService<ObjectPool>();
  }

  void Start () {
    RebalanceHearts();
  }

  void RebalanceHearts () {
    for (int i = 0; i < maxHeartCount; ++i) {
      CreateHeartOnRandomPos();
    }
  }

  void CreateHeartOnRandomPos () {
    Vector2 pos = safeZone.PickRandomPosition();
    CreateHeart(pos);
  }

  void CreateHeart (Vector2 pos) {
    GameObject heartObject = objectPool.Pick("HeartBox", false, pos, Quaternion.identity);
    heartObject.transform.SetParent(transform, true);
    heartObject.SetActive(true);

    HeartBox heart = heartObject.GetComponent<HeartBox>();
    heart.OnDestroyed += HandleHeartDestroyed;
    heart.Play();

    aliveHearts.Add(heart);
  }
  
  /// <summary>
  /// The pooled object clears its subscribers on return, so the explicit unsubscribe keeps this
  /// list and the event consistent.
  /// </summary>
  void HandleHeartDestroyed (MovableItem heart) {
    heart.OnDestroyed -= HandleHeartDestroyed;
    aliveHearts.Remove(heart as HeartBox);

    if (aliveHearts.Count < maxHeartCount) {
      CreateHeartOnRandomPos();
    }
  }
}
