/*
 * Drifts the child clouds along +Z, moving higher clouds faster. Each cloud wraps from the far
 * edge of the generator's bounds back to the near edge and fades out as it approaches the far
 * edge. Start caches every child's renderer, alpha and random speed, and Update moves and recolors
 * the clouds each frame.
 */
using UnityEngine;

[RequireComponent(typeof(CloudsGenerator))]
public sealed class LobbyClouds : MonoBehaviour
{
  public float minSpeed;
  public float maxSpeed;
  public float heightScale = 0.2f;

  LobbyCloudInfo[] clouds;
  CloudsGenerator cloudsGenerator;
  Bounds bounds;

  void Awake () {
    cloudsGenerator = GetComponent<CloudsGenerator>();
  }

  void Start () {
    int cloudCount = transform.childCount;
    clouds = new LobbyCloudInfo[cloudCount];
    bounds = cloudsGenerator.GetBounds();

    for (int i = 0; i < cloudCount; ++i) {
      Transform cloud = transform.GetChild(i);
      SpriteRenderer renderer = cloud.GetComponent<SpriteRenderer>();
      
      var info = new LobbyCloudInfo {
        renderer = renderer,
        transform = cloud,
        baseAlpha = renderer.color.a,
        baseSpeed = Random.Range(minSpeed, maxSpeed)
      };

      clouds[i] = info;
    }
  }

  void Update () {
    for (int i = 0; i < clouds.Length; ++i) {
      LobbyCloudInfo cloud = clouds[i];
      Vector3 position = cloud.transform.position;
      Vector3 localPosition = cloud.transform.localPosition;

      // Example: baseSpeed 2, local y 5 and heightScale 0.2 give a speed of 3; clouds below local
      // y 0 get no bonus.
      float speed = cloud.baseSpeed + Mathf.Max(localPosition.y, 0.0f) * heightScale;
      position.z += speed * Time.deltaTime;

      if (position.z >= bounds.max.z) {
        // Carries the overshoot past max into the wrapped position so the spacing between clouds
        // is kept.
        position.z = bounds.min.z + (position.z - bounds.max.z);
      }

      float ratio = (position.z - bounds.min.z) / (bounds.max.z - bounds.min.z);
      // Ratio 0 at the near edge gives full alpha, 0.5 gives 0.75, and 1 gives 0.
      float alpha = Mathf.Clamp01(1.0f - ratio * ratio);

      cloud.transform.position = position;
      cloud.renderer.color = new Color(1.0f, 1.0f, 1.0f, cloud.baseAlpha * alpha);
    }
  }
}
