// The harness: every test starts the game as example/ does, on a fresh data folder.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = DataPath;
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }

    /// <summary>A launch, as a new process: the game's plain singletons start empty, then the first
    /// scene's startup objects and half a second of frames.</summary>
    protected static void Launch()
    {
        foreach (var type in new[] { typeof(PlayerData), typeof(ChapterManager) })
            type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(HuaweiLogin).GetField("BHuaweiLogin", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        PlayerLoop.Reset();
        Program.StartGame();
        PlayerLoop.Wait(0.5f);
    }

    /// <summary>Launches, accepts the agreement, signs in as a visitor and presses Start.</summary>
    protected static void EnterMainMenu()
    {
        Launch();
        PlayerPrefs.SetInt("Toggle_agreement", 1);
        Launch();
        Click("VisitLoginBtn");
        Click("StartBtn");
        PlayerLoop.Wait(3);
    }

    /// <summary>Clicks as the start does, then steps half a second of frames.</summary>
    protected static void Click(string name)
    {
        Program.Click(name);
        PlayerLoop.Wait(0.5f);
    }

    /// <summary>Clicks a button as a player would, then steps half a second of frames.</summary>
    protected static void Press(GameObject button)
    {
        button.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        PlayerLoop.Wait(0.5f);
    }

    /// <summary>Runs the action with the console captured and returns what was logged.</summary>
    protected static string Logged(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    /// <summary>Sets or reads a script's field as the inspector or the script itself would.</summary>
    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    protected static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static bool Shown(string name) => Find(name) != null;
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static T Screen<T>(UIType type) where T : BaseView => (T)UIMgr.Instance.UIDic[type];
}
