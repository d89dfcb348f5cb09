/*
 * Makes the attached camera render a depth texture, in edit mode as well as at runtime.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public sealed class CameraDepthTexture : MonoBehaviour {
    void Awake() {
        var cam = GetComponent<Camera>();

        if (cam) {
            cam.depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
