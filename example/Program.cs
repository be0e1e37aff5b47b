// The start: builds the startup objects of the game's first scene and sets them going, then reads
// commands from standard input, one a line, stepping frames after each (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Frames stepped after each command: long enough for a screen's open animation.</summary>
    const int FramesPerCommand = 25;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        StartGame();
        PlayerLoop.Step(FramesPerCommand);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try { Run(line.Trim()); }
            catch (Exception e) { Debug.LogException(e); }
            PlayerLoop.Step(FramesPerCommand);
        }
    }

    /// <summary>AudioManager, UIMgr, CheckLastLogIn, VideoPanel, then GameManager, woken in that order.</summary>
    public static GameObject StartGame() => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/First"));

    public static void Run(string line)
    {
        var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        switch (parts[0])
        {
            case "click": Click(parts[1]); break;
            case "type": Find(parts[1]).GetComponent<InputField>().text = parts.Length > 2 ? parts[2] : ""; break;
            case "key": Input.KeysDown.Add(Enum.Parse<KeyCode>(parts[1])); PlayerLoop.Step(); Input.KeysDown.Clear(); break;
            case "wait": PlayerLoop.Wait(float.Parse(parts[1])); break;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("commands: click NAME, type NAME TEXT, key KEYCODE, wait SECONDS, show, quit"); break;
        }
    }

    /// <summary>Clicks a button as a player would, or flips a toggle.</summary>
    public static void Click(string name)
    {
        var go = Find(name);
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) toggle.isOn = !toggle.isOn;
        else go.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
    }

    /// <summary>An active object by name or by the end of its path; NAME#N is the N-th of them in the order Show lists them.</summary>
    public static GameObject Find(string name)
    {
        var hash = name.LastIndexOf('#');
        if (hash < 0 || !int.TryParse(name[(hash + 1)..], out var n))
            return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
        var key = name[..hash];
        return Listed().Select(l => l.t).Where(t => t.name == key || Path(t).EndsWith("/" + key)).Skip(n - 1).FirstOrDefault()?.gameObject
            ?? throw new ArgumentException("no active object " + name);
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>The active objects with their depth, in the order Show lists them.</summary>
    static IEnumerable<(Transform t, int depth)> Listed() =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(root => Listed(root, 0));

    static IEnumerable<(Transform t, int depth)> Listed(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy) yield break;
        yield return (t, depth);
        foreach (Transform child in t)
            foreach (var listed in Listed(child, depth + 1)) yield return listed;
    }

    /// <summary>The active UI: names, texts, sprites, disabled buttons and field values.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        foreach (var (t, depth) in Listed()) Show(t, depth, text);
        return text.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder text)
    {
        text.Append(' ', depth * 2).Append(t.name);
        if (t.GetComponent<Text>() is Text label && label.text != "") text.Append(" \"").Append(label.text).Append('"');
        if (t.GetComponent<Image>() is Image image && image.sprite != null) text.Append(" [").Append(image.sprite.name).Append(']');
        if (t.GetComponent<Button>() is Button button && !button.interactable) text.Append(" (disabled)");
        if (t.GetComponent<InputField>() is InputField field) text.Append(" = \"").Append(field.text).Append('"');
        if (t.GetComponent<Toggle>() is Toggle toggle) text.Append(toggle.isOn ? " [x]" : " [ ]");
        if (t.GetComponent<Slider>() is Slider slider) text.Append(" = ").Append(slider.value);
        text.AppendLine();
    }
}
