using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine with a persistentDataPath of its own.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string dir = Directory.CreateTempSubdirectory().FullName;
    static readonly CultureInfo culture = CultureInfo.CurrentCulture;

    protected EngineTest()
    {
        Engine.Reset();
        CultureInfo.CurrentCulture = culture;
        Application.persistentDataPath = dir;
    }

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>Loads the scene as the engine does, at the end of a frame, then runs its first frame.</summary>
    protected static void Open(string name, Action build)
    {
        Engine.AddScene(name, build);
        Application.LoadLevel(name);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Clicks where the last frame drew the GUI button with this text.</summary>
    protected static void ClickButton(string text)
    {
        string[] at = Engine.Drawn.Single(d => d.StartsWith("button " + text + " at ")).Split(' ').Last().Split(',');
        Engine.Click(float.Parse(at[0]), float.Parse(at[1]));
        Engine.Frame();
    }
}
