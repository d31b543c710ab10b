using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start program joins it (its scenes and prefabs, the frame loop, the device
/// stand-in) in a fresh save folder, and reads what the screen stand-in printed.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly List<string> Lines = new List<string>();
    public readonly string Dir;

    public Play(string scene = "Title", string dir = null)
    {
        Dir = dir ?? Path.Combine(Path.GetTempPath(), "pmw-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        Application.dataPath = Dir;
        Application.persistentDataPath = Dir;
        Start(scene);
    }

    /// <summary>A new start of the program on the same save folder.</summary>
    public void Start(string scene)
    {
        Engine.Reset();
        Engine.ThrowErrors = true;
        Engine.Output = Lines.Add;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Engine.RunInitializeMethods(typeof(TitleManager).Assembly);
        if (scene != null) Engine.LoadScene(scene);
    }

    public void Run(int frames, params string[] held)
    {
        for (int i = 0; i < frames; i++) Engine.Step(held);
    }

    /// <summary>Presses a token for one frame, then waits.</summary>
    public void Tap(string token, int wait = 12)
    {
        Run(1, token);
        Run(wait);
    }

    /// <summary>Starts stage n from save slot 1; its talk counts as seen unless talk is set.</summary>
    public StageManager Stage(int n, bool talk = false, params (string key, object value)[] save)
    {
        var values = new List<(string, object)> { ("Stage", n) };
        if (!talk) values.Add(("Kidoku" + n, true));
        values.AddRange(save);
        Save(1, values.ToArray());
        Engine.LoadScene("Stage" + n.ToString("00"));
        Run(3);
        return Get<StageManager>();
    }

    public static IEnumerable<Enemy> Enemies => Engine.Objects.Select(o => o.GetComponent<Enemy>()).Where(e => e != null).ToArray();

    /// <summary>Takes the scene's enemies out but one, so one job can be watched alone.</summary>
    public void NoEnemies(Enemy keep = null)
    {
        foreach (Enemy e in Enemies.Where(e => e != keep)) UnityEngine.Object.Destroy(e.gameObject);
        Run(1);
    }

    public static PlayerMiko Miko => Find("PlayerMiko").GetComponent<PlayerMiko>();

    public static string Anim(Component c) => c.GetComponent<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0)?.Animation.Name;

    public static T Get<T>()
    {
        foreach (GameObject go in Engine.Objects)
        {
            var c = go.GetComponent<T>();
            if (c != null) return c;
        }
        return default;
    }

    public static GameObject Find(string name) => GameObject.Find(name);

    public static IEnumerable<GameObject> Named(string prefix) => Engine.Objects.Where(o => o.name.StartsWith(prefix) && o.activeInHierarchy);

    public bool Printed(string text) => Lines.Any(l => l.Contains(text));

    /// <summary>Writes values into save slot n (0 is the system file), as an earlier run would have.</summary>
    public static void Save(int file, params (string key, object value)[] values)
    {
        foreach (var (key, value) in values)
        {
            string path = "save/PMWsave0" + file + ".es3";
            switch (value)
            {
                case int i: ES3.Save(key, i, path); break;
                case float f: ES3.Save(key, f, path); break;
                case bool b: ES3.Save(key, b, path); break;
            }
        }
    }

    public static T Load<T>(int file, string key, T fallback) => ES3.Load(key, "save/PMWsave0" + file + ".es3", fallback);

    /// <summary>Calls one of a script's own methods, for the rules behind the jobs.</summary>
    public static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

    public static T Field<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    public void Dispose()
    {
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
