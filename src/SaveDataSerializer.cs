using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads and writes the save as JSON; outside the editor the bytes are encrypted.
/// </summary>
public sealed class SaveDataSerializer
{
    public delegate SaveData Initializer();

    public SaveData Load(Initializer initializer)
    {
        var savePath = GetSavePath();

        if (File.Exists(savePath))
        {
            try
            {
                var bytes = File.ReadAllBytes(savePath);
                // The editor stores plain text, so editor saves and device saves cannot be read by
                // each other.
                var savedJson = Application.isEditor ? Encoding.UTF8.GetString(bytes) : CryptoUtils.DecryptStringFromBytes(bytes);
                var savedData = JsonUtility.FromJson<SaveData>(savedJson);
                // A file holding the text null yields a null save here instead of the starting
                // data.
                return savedData;
            }
            catch (Exception e)
            {
                // Any read, decrypt or parse error falls through and overwrites the file with
                // starting data.
                Debug.LogException(e);
            }
        }

        // create new save data.
        var initialData = initializer();
        Save(initialData);
        return initialData;
    }

    public void Save(SaveData data)
    {
        var path = GetSavePath();

        try
        {
            var json = JsonUtility.ToJson(data);
            var bytes = Application.isEditor ? Encoding.UTF8.GetBytes(json) : CryptoUtils.EncryptStringToBytes(json);
            File.WriteAllBytes(path, bytes);
        }
        catch (Exception e)
        {
            // Write errors are only logged; the caller still clears its dirty flag.
            Debug.LogException(e);
        }
    }

    private string GetSavePath()
    {
        return Path.Combine(Application.persistentDataPath, "save_data");
    }
}
