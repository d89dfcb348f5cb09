/*
 * Fills a box with a random number of cloud sprites, placing the box relative to this object and
 * first removing any earlier clouds. Each cloud gets a random position, scale, transparency,
 * z-rotation and mirroring, and is then parented here.
 */
using UnityEngine;

public sealed class CloudsGenerator : MonoBehaviour
{
    public bool generateOnAwake = true;

    public Bounds bounds;

    public GameObject cloudPrefab;
    public float minScale = 10f;
    public float maxScale = 30f;
    public int minCount = 40;
    public int maxCount = 60;
    public float minAlpha = 0.1f;
    public float maxAlpha = 0.8f;

    void Awake()
    {
        if (generateOnAwake)
            CreateClouds();
    }

    public void CreateClouds()
    {
        TransformUtils.RemoveAllChildren(transform);

        // The integer overload of Random.Range excludes its upper bound, hence the +1: with 40 and
        // 60 the count is 40 to 60 inclusive.
        int cloudCount = Random.Range(minCount, maxCount + 1);
        for (int i = 0; i < cloudCount; i++)
        {
            var position = RandomPosition();
            float scale = Random.Range(minScale, maxScale);
            float alpha = Random.Range(minAlpha, maxAlpha);
            float rotation = Random.Range(-90f, 90f);

            CreateCloud(position, scale, alpha, rotation);
        }
    }

    void CreateCloud(Vector3 position, float scale, float alpha, float rotation)
    {
        var go = Instantiate(
            cloudPrefab,
            position,
            Quaternion.Euler(0f, 0f, rotation)
        );

        // Mathf.Sign returns only -1 or +1 (1 for zero), so about half the clouds get a negative
        // scale on every axis, which mirrors the sprite.
        float sign = Mathf.Sign(Random.Range(-1f, 1f));
        var sr = go.GetComponent<SpriteRenderer>();
        sr.color = new Color(1f, 1f, 1f, alpha);
        go.transform.localScale = Vector3.one * scale * sign;
        // With worldPositionStays true, the world position, rotation and scale chosen above are
        // kept, so this object's own transform does not shift or resize the cloud.
        go.transform.SetParent(transform, worldPositionStays: true);
    }

    Vector3 RandomPosition()
    {
        var bounds = GetBounds();
        var min = bounds.min;
        var max = bounds.max;

        float minX = min.x;
        float maxX = max.x;

        float minY = min.y;
        float maxY = max.y;

        float minZ = min.z;
        float maxZ = max.z;

        float x = Random.Range(minX, maxX);
        float y = Random.Range(minY, maxY);
        float z = Random.Range(minZ, maxZ);

        return new Vector3(x, y, z);
    }

    public Bounds GetBounds()
    {
        // The serialized bounds centre is an offset from this object's position and the size is
        // used as is, so this object's rotation and scale do not affect the box.
        return new Bounds(transform.position + bounds.center, bounds.size);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.1f, 0.2f, 1f, 1f);
        Gizmos.DrawWireCube(bounds.center + transform.position, bounds.size);
    }
}
