/*
 * Keeps a field of pooled cubes near maxCubeCount and makes them wobble. Start fills the field at
 * random safe-zone positions. Each destroyed cube unsubscribes and is replaced while the list is
 * below the cap. GenerateCubes adds extra cubes in a disc around a point, and those cubes share
 * the same list. Update moves the visible, active cubes along a small sine and cosine path around
 * each cube's base position, at most about twenty times a second.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class CubeManager : MonoBehaviour
{
  public int maxCubeCount = 1000;


  /// <summary>
  /// Mirrors aliveCubes.Count after every add and remove so the count can be inspected.
  /// </summary>
  public int debug_currentCubeCount;

  List<Cube> aliveCubes = new List<Cube>(100);
  SafeZone safeZone;
  ObjectPool objectPool;
  float lastUpdateTime;

  void Awake () {
    safeZone = ServiceLocator.GetService<SafeZone>();
    objectPool = ServiceLocator.GetService<ObjectPool>();
  }

  void Start () {
    RebalanceCubes();
  }

  void RebalanceCubes () {
    for (int i = 0; i < maxCubeCount; ++i) {
      CreateCubeOnRandomPos();
    }
  }

  public void GenerateCubes (Vector2 center, float radius, int count) {
    for (int i = 0; i < count; ++i) {
      // The distance is drawn uniformly in [0, radius] rather than by square root, so points land
      // more densely near the center than near the edge.
      float angle = Random.Range(0.0f, 360.0f) * Mathf.Deg2Rad;
      float spawnRange = Random.Range(0.0f, radius);
      float x = Mathf.Cos(angle) * spawnRange;
      float y = Mathf.Sin(angle) * spawnRange;
      Vector2 randomPos = center + new Vector2(x, y);
      CreateCube(randomPos);
    }
  }

  void CreateCubeOnRandomPos () {
    Vector2 pos = safeZone.PickRandomPosition();
    CreateCube(pos);
  }

  void CreateCube (Vector2 pos) {
    GameObject cubeObject = objectPool.Pick("Cube", false, pos, Quaternion.identity);
    cubeObject.transform.SetParent(transform, true);
    cubeObject.SetActive(true);

    Cube cube = cubeObject.GetComponent<Cube>();
    cube.OnDestroyed += HandleCubeDestroyed;
    cube.Play();

    aliveCubes.Add(cube);
    // Places the cube on its wobble path at once; basePos was set to the spawn point when it was
    // picked, so the cube sits up to 1 unit off pos on each axis.
    UpdateCubePos(cube, Time.time);

    debug_currentCubeCount = aliveCubes.Count;
  }

  void HandleCubeDestroyed (MovableItem cube) {
    cube.OnDestroyed -= HandleCubeDestroyed;
    aliveCubes.Remove(cube as Cube);

    debug_currentCubeCount = aliveCubes.Count;

    // Only refills below the cap, so cubes added by GenerateCubes beyond maxCubeCount are not
    // replaced until the count drops under it.
    if (aliveCubes.Count < maxCubeCount) {
      CreateCubeOnRandomPos();
    }
  }

  void Update () {
    // Throttles movement to roughly every 0.05 s; for example, with frames 0.02 s apart, the cubes
    // move on about every third frame.
    if (Time.time - lastUpdateTime > 0.05f) {
      UpdateCubes();
      lastUpdateTime = Time.time;
    }
  }

  void UpdateCubes () {
    float currentTime = Time.time;

    for (int i = 0; i < aliveCubes.Count; ++i) {
      Cube cube = aliveCubes[i];
      // Skipped cubes keep their last position until they are active and visible again.
      if (cube == null || !cube.isActive || !cube.isVisible) {
        continue;
      }

      UpdateCubePos(cube, currentTime);
    }
  }

  void UpdateCubePos (Cube cube, float t) {
    // Each axis stays in [-1, 1]. For example, at t = 2 with sinOffset = -2, x is sin(0) = 0.
    Vector2 delta = new Vector2(
      Mathf.Sin(t + cube.sinOffset), 
      Mathf.Cos(t + cube.cosOffset));

    cube.MoveTo(cube.basePos.ToVec2() + delta);
  }
}
