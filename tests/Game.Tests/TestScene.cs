using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A fresh engine scene over a fresh data folder, and the start program's first scene on it.</summary>
public static class TestScene
{
    const string Register = "UIRoot/RegisterWin/Container/";

    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "fishtank-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("FISHTANK_DATA", dir);
        Engine.Reset();
        return dir;
    }

    /// <summary>The first scene as the start program builds it, one second on.</summary>
    public static Server Start()
    {
        Server server = FirstScene.Build();
        Engine.Run(1);
        return server;
    }

    /// <summary>Engine.Reset over the same data folder, then the scene again.</summary>
    public static Server StartAgain()
    {
        Engine.Reset();
        return Start();
    }

    public static void RegisterAs(string name, int province)
    {
        Engine.Type(Register + "name", name);
        Engine.Select(Register + "Dropdown", province);
        Engine.Click(Register + "btn");
        Engine.Run(0.5f);
    }

    /// <summary>A new player, started and registered: the Avatar is the player and MainWin shows its data.</summary>
    public static Server StartLoggedIn(string name = "Nemo")
    {
        NewDataFolder();
        Server server = Start();
        RegisterAs(name, 0);
        return server;
    }

    public static string Text(string path) { return Engine.FindPath(path).GetComponent<Text>().text; }
    public static string Icon(string path) { return Engine.FindPath(path).GetComponent<Image>().sprite.name; }
    /// <summary>The object at the path is there and active.</summary>
    public static bool Shown(string path) { GameObject go = Engine.FindPath(path); return go != null && go.activeInHierarchy; }
}
