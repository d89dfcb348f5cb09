/*
 * Enlarges a mesh's bounds, and so the box used for culling, without changing its vertices.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public sealed class ReshapeBounds : MonoBehaviour
{
    public Vector3 expandSize;

    private MeshFilter meshFilter;
    private Mesh mesh;

    private void Start()
    {
        meshFilter = GetComponent<MeshFilter>();
        // Works on a copy, so other objects sharing the mesh keep their bounds; OnDestroy frees
        // the copy.
        mesh = Instantiate(meshFilter.sharedMesh);
        mesh.hideFlags = HideFlags.DontSave;

        mesh.bounds = Reshape(mesh.bounds);

        meshFilter.sharedMesh = mesh;
    }

    private void OnDestroy()
    {
        if (mesh != null)
        {
            DestroyImmediate(mesh);
        }
    }

    private Bounds Reshape(Bounds bounds)
    {
        // Adds expandSize to the total size, half on each side.
        bounds.Expand(expandSize);

        return bounds;
    }
}
