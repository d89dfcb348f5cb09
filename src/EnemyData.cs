/*
 * Loads enemy display names from a JSON text asset at Awake and hands out random ones. The JSON
 * must be an object whose names field is an array; entries that are not strings are stored as
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class EnemyData : MonoBehaviour
{
    public readonly List<string> names = new List<string>(250);

    public TextAsset peopleJson;

    void Awake()
    {
        ReadNames();
    }

    private void ReadNames()
    {
        names.Clear();

        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(peopleJson.text)
            as Dictionary<string, object>;

        foreach (object nameObject in (dict["names"] as List<object>))
        {
            names.Add(nameObject as string);
        }
    }

    public string PickRandomName()
    {
        int index = UnityEngine.Random.Range(0, names.Count);
        return names[index];
    }
}
