using System;
using UnityEngine;

/// <summary>The start: the first scene, then one typed command a line until quit or the end of input.</summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Engine.Reset();
        FirstScene.Build();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Console.Write(Engine.Execute(line));
        Engine.End();
    }
}
