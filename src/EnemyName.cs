/*
 * Shows an enemy's name on its TextMesh; SetName relies on Awake having cached the component.
 */
using UnityEngine;

public sealed class EnemyName : MonoBehaviour
{
    private TextMesh textMesh;

    void Awake()
    {
        textMesh = GetComponent<TextMesh>();
    }

    public void SetName(string name)
    {
        textMesh.text = name;
    }
}
