using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A fresh world for each test: the engine and every stand-in reset, the game's own static state
/// cleared, its own persistent data folder and, where given, its own remote-config file. Then the
/// example's start (layers, prefabs, scenes) and, unless asked not to, the lobby.
/// </summary>
public abstract class TestWorld : IDisposable
{
    protected readonly string dataPath;

    protected TestWorld()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("REMOTE_CONFIG", null);
    }

    /// <summary>Resets everything and boots the example; loads the lobby when asked.</summary>
    protected void StartGame(string remoteConfigJson = null, bool loadLobby = true, bool editor = false)
    {
        if (remoteConfigJson != null)
        {
            string file = Path.Combine(dataPath, "remote-config.json");
            File.WriteAllText(file, remoteConfigJson);
            Environment.SetEnvironmentVariable("REMOTE_CONFIG", file);
        }

        EngineHost.Reset();
        ResetFirebaseProxy();
        EngineHost.IsEditor = editor;
        EngineHost.PersistentDataPath = dataPath;
        Example.Game.Boot();
        if (loadLobby)
        {
            EngineHost.LoadScene(Example.Game.Lobby);
            EngineHost.Run(0.5f);
        }
    }

    /// <summary>The save file the game reads and writes in the persistent data folder.</summary>
    protected string SavePath => Path.Combine(dataPath, "save_data");

    /// <summary>Writes a device save (pilot "Ace") as an earlier launch would have left it, then starts.</summary>
    protected void StartWith(string remoteConfigJson, Action<SaveData> edit)
    {
        var data = new SaveData { playerName = "Ace" };
        edit(data);
        File.WriteAllBytes(SavePath, CryptoUtils.EncryptStringToBytes(JsonUtility.ToJson(data)));
        StartGame(remoteConfigJson);
    }

    /// <summary>Boots and loads GameScene straight away, without the lobby, and runs its first 0.1 s.</summary>
    protected void StartInGameScene()
    {
        StartGame(loadLobby: false);
        EngineHost.LoadScene(Example.Game.Play);
        EngineHost.Run(0.1f);
    }

    /// <summary>A second launch over the same persistent data folder.</summary>
    protected void Relaunch(string remoteConfigJson = null)
    {
        StartGame(remoteConfigJson);
    }

    /// <summary>
    /// FirebaseProxy keeps its load state in static fields, which a real launch starts fresh:
    /// flags false, no keys, no waiting handlers.
    /// </summary>
    private static void ResetFirebaseProxy()
    {
        foreach (var field in typeof(FirebaseProxy).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            field.SetValue(null, field.FieldType == typeof(bool) ? false : field.FieldType == typeof(HashSet<string>) ? new HashSet<string>() : null);
        }
    }

    /// <summary>Runs one typed command through the example, as a user would.</summary>
    protected static string Do(string line)
    {
        return Example.Game.Execute(line);
    }

    protected static T Get<T>() where T : Component
    {
        return ServiceLocator.GetService<T>();
    }

    protected static GameObject Find(string name)
    {
        return EngineHost.Find(name);
    }

    protected static string Screen()
    {
        return Example.ScreenPrinter.Print();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("REMOTE_CONFIG", null);
        try
        {
            Directory.Delete(dataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
