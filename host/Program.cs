// The start: does the Unity player's part for this game. It registers the scenes and prefabs, runs the
// [RuntimeInitializeOnLoadMethod] methods, loads "Title" and runs frames on standard input:
// "N tokens..." holds the tokens for N frames, "look" prints the active objects.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStub;

public static class Program
{
    public static int Main()
    {
        Application.dataPath = Directory.GetCurrentDirectory();
        Application.persistentDataPath = Directory.GetCurrentDirectory();
        Scenes.Register();
        Engine.RunInitializeMethods(typeof(TitleManager).Assembly);
        Engine.LoadScene("Title");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
            if (parts[0] == "look")
            {
                Engine.Print("look");
                Engine.Look();
                continue;
            }
            string[] tokens = parts.Skip(1).ToArray();
            string bad = tokens.FirstOrDefault(t => !UnityEngine.Input.IsToken(t));
            if (!int.TryParse(parts[0], out int frames) || bad != null)
            {
                Console.Error.WriteLine("input line not understood: " + line);
                continue;
            }
            for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step(tokens);
        }
        Engine.Drain();
        if (Engine.QuitRequested) Engine.Print("quit");
        return 0;
    }
}
