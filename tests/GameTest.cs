using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine with the example's scenes, its output captured.</summary>
public abstract class GameTest
{
    protected readonly StringWriter Out = new StringWriter();

    protected GameTest()
    {
        Host.Reset();
        Console.SetOut(Out);
        Scenes.Register();
    }

    protected static void Open(string scene) { Host.Open(scene); Host.Frame(); }
    protected static void Click(params string[] names) { foreach (string n in names) Commands.Click(n); }
    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    protected static string TextOf(string name) { return Get<Text>(name).text; }
    protected static bool Shown(string name) { return Find(name) != null; }
    /// <summary>The star image a menu level button shows.</summary>
    protected static string Stars(int level) { return Find("Level" + level).transform.Find("Image").GetComponent<Image>().sprite.name; }
}
