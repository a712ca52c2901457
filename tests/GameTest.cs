// Each test starts from a fresh engine stand-in, a temporary data folder and the game's statics as at launch.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Relaunch();
    }

    // The game started anew on the same data folder: what it saved stays, everything in memory is gone.
    protected void Relaunch()
    {
        Host.Reset(dataPath);
        GoogleMobileAds.AdsHost.Reset();
        foreach (Type type in typeof(StateKeeper).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition) continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral) field.SetValue(null, null);
            if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
        }
    }

    protected static GameObject Make(string name, params Type[] components)
    {
        return new GameObject(name, components);
    }

    // The engine logs what a message or coroutine throws and goes on, as Unity does: a test fails on it.
    public void Dispose()
    {
        Assert.DoesNotContain(Host.Logs, line => line.StartsWith("Exception"));
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
