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
        /// <summary>The persistent data folder when --data is not given.</summary>
        public static string DefaultDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SkyFighters");
        }

        public static int Main(string[] args)
        {
            bool editor = false;
            string dataPath = DefaultDataPath();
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
                    Console.Error.WriteLine("usage: dotnet run --project example [-- --editor] [--data <folder>]");
                    return 2;
                }
            }

            Directory.CreateDirectory(dataPath);
            EngineHost.Reset();
            EngineHost.IsEditor = editor;
            EngineHost.PersistentDataPath = dataPath;
            Console.WriteLine("Sky Fighters (data: " + dataPath + (editor ? ", editor" : "") + "). Commands: " + string.Join(", ", Game.Commands));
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
