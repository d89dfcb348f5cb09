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
                // Any read, decrypt or parse error keeps the unreadable file as save_data.bak,
                // then falls through and writes starting data.
                Debug.LogException(e);
                File.Move(savePath, savePath + ".bak", true);
            }
        }

        // create new save data.
        var initialData = initializer();
        Save(initialData);
        return initialData;
    }

    /// <summary>
    /// Returns false when the file could not be written.
    /// </summary>
    public bool Save(SaveData data)
    {
        var path = GetSavePath();

        try
        {
            var json = JsonUtility.ToJson(data);
            var bytes = Application.isEditor ? Encoding.UTF8.GetBytes(json) : CryptoUtils.EncryptStringToBytes(json);
            File.WriteAllBytes(path, bytes);
            return true;
        }
        catch (Exception e)
        {
            // Write errors are logged and reported, so the caller stays dirty and tries again.
            Debug.LogException(e);
            return false;
        }
    }

    private string GetSavePath()
    {
        return Path.Combine(Application.persistentDataPath, "save_data");
    }
}
