using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The program: starts the game at the lobby and reads commands, one a line, from standard
    /// input, echoing each with what it did. End of input quits.
    /// Options: --editor (run as in the Unity editor: keyboard steering, plain-text save),
    /// --data &lt;folder&gt; (the persistent data folder holding the save).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The persistent data folder when --data is not given. The editor keeps its own (its save
        /// is plain text, a device's is encrypted, and neither reads the other).
        /// </summary>
        public static string DefaultDataPath(bool editor)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(root, editor ? "air-combat-editor" : "air-combat");
        }

        public static int Main(string[] args)
        {
            bool editor = false;
            string dataPath = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--editor")
                {
                    editor = true;
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataPath = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: dotnet run --project example -- [--editor] [--data <folder>]");
                    return 2;
                }
            }

            dataPath = dataPath ?? DefaultDataPath(editor);
            EngineHost.Reset();
            EngineHost.IsEditor = editor;
            EngineHost.PersistentDataPath = dataPath;
            Console.WriteLine("Air combat (data: " + dataPath + (editor ? ", editor" : "") + "). Commands: " + string.Join(", ", Game.Commands));
            Game.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                if (line.Split(' ')[0].ToLowerInvariant() == "quit")
                {
                    break;
                }
                Console.WriteLine(Game.Execute(line));
            }
            Console.WriteLine("bye");
            return 0;
        }
    }
}
