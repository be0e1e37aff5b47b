// The start: builds the startup objects of the game's first scene and sets them going, then reads
// commands from standard input, one a line, stepping frames after each (see README).
using System;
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

    /// <summary>An active object by name or by the end of its path.</summary>
    public static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>The active UI: names, texts, sprites, disabled buttons and field values.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            Show(root, 0, text);
        return text.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeInHierarchy) return;
        text.Append(' ', depth * 2).Append(t.name);
        if (t.GetComponent<Text>() is Text label && label.text != "") text.Append(" \"").Append(label.text).Append('"');
        if (t.GetComponent<Image>() is Image image && image.sprite != null) text.Append(" [").Append(image.sprite.name).Append(']');
        if (t.GetComponent<Button>() is Button button && !button.interactable) text.Append(" (disabled)");
        if (t.GetComponent<InputField>() is InputField field) text.Append(" = \"").Append(field.text).Append('"');
        if (t.GetComponent<Toggle>() is Toggle toggle) text.Append(toggle.isOn ? " [x]" : " [ ]");
        if (t.GetComponent<Slider>() is Slider slider) text.Append(" = ").Append(slider.value);
        text.AppendLine();
        foreach (Transform child in t) Show(child, depth + 1, text);
    }
}
