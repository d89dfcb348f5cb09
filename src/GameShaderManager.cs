/*
 * Creates and caches copies of materials that use invincibleShader, one per base material name,
 * and destroys them when the manager is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class GameShaderManager : MonoBehaviour {
    public Shader invincibleShader;

    private readonly Dictionary<string, Material> invincibleMaterials = new Dictionary<string, Material>();

    void OnDestroy() {
        foreach (KeyValuePair<string, Material> pair in invincibleMaterials) {
            Destroy(pair.Value);
        }

        invincibleMaterials.Clear();
    }

    // Public Methods

    public Material GetInvincibleMaterial(Material baseMat) {
        // The cache is keyed by name, so different materials with the same name share one copy.
        var key = baseMat.name;
        Material mat;

        if (!invincibleMaterials.TryGetValue(key, out mat)) {
            mat = CreateInvincibleMaterial(baseMat);
            invincibleMaterials.Add(key, mat);
        }

        return mat;
    }

    // Private Methods

    private Material CreateInvincibleMaterial(Material baseMat) {
        var mat = new Material(baseMat);

        // HideAndDontSave hides the copy and keeps it from being saved or unloaded automatically,
        // which is why OnDestroy destroys it explicitly.
        mat.hideFlags = HideFlags.HideAndDontSave;
        mat.shader = invincibleShader;

        return mat;
    }
}
