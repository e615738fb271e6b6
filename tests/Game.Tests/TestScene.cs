using System;
using System.IO;
using UnityEngine;

/// <summary>A fresh engine scene over a fresh data folder, for each test.</summary>
public static class TestScene
{
    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "fishtank-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("FISHTANK_DATA", dir);
        Engine.Reset();
        return dir;
    }
}
