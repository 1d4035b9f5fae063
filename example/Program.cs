/*
 * Drives the game from a text console in place of the Unity editor and player. Start registers the
 * scenes and loads the boot scene. Main then reads one command per line and hands it to Run, which
 * maps it onto engine calls such as running time, clicking a button, moving the pointer, pressing
 * back, dumping the scene tree or resizing the screen. Every call goes through Capture, which
 * collects both the engine's printed lines and anything written to the console while the command
 * ran. Main prints those lines, so each command's output appears right after it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: starts the boot scene and runs one typed command a line, printing what the
/// engine printed.
/// </summary>
public static class Host
{
    public static void Main()
    {
        foreach (var line in Start()) Console.WriteLine(line);
        string command;
        // The loop stops when the engine asks to quit, when input ends (ReadLine gives null), or
        // on a line that reads "quit" once spaces are trimmed.
        while (!Engine.QuitRequested && (command = Console.ReadLine()) != null && command.Trim() != "quit")
            foreach (var line in Run(command)) Console.WriteLine(line);
    }

    /// <summary>Registers the scenes and prefabs and loads the boot scene.</summary>
    public static List<string> Start()
    {
        Scenes.Register();
        return Capture(() => Engine.LoadSceneNow("LoadingScene"));
    }

    public static List<string> Run(string command)
    {
        // Anything after "#" is dropped as a comment, so "wait 1 # settle" runs as "wait 1"; a
        // blank or comment-only line returns no output.
        string[] words = command.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return new List<string>();
        // Parses with the invariant culture, so "0.5" reads the same under any locale; a missing
        // or malformed argument throws inside the Capture action and is printed as an error line.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        return Capture(() =>
        {
            switch (words[0])
            {
                case "wait": Engine.Run(Number(1)); break;
                case "press": Press(string.Join(" ", words.Skip(1))); break;
                case "down": Pointer(Number(1), Number(2), true, false); break;
                case "move": Pointer(Number(1), Number(2), false, false); break;
                case "up": Pointer(Number(1), Number(2), false, true); break;
                case "back": Input.PressEscape(); Engine.Frame(); break;
                case "show": Show(); break;
                // The arguments are cast to int, which truncates, so "screen 1080.9 ..." passes
                // 1080.
                case "screen": Screen.Set((int)Number(1), (int)Number(2), (int)Number(3)); break;
                default: Engine.Print("unknown command: " + words[0]); break;
            }
        });
    }

    /// <summary>
    /// Console.Out is swapped for a buffer during the action and restored in finally, so even a
    /// failing command cannot leave output redirected. The engine's lines come first and are then
    /// cleared, and any console text is added as one final entry.
    /// </summary>
    static List<string> Capture(Action action)
    {
        var console = new StringWriter();
        var previous = Console.Out;
        Console.SetOut(console);
        try { action(); }
        catch (Exception e) { Engine.Print("error: " + e.GetType().Name + ": " + e.Message); }
        finally { Console.SetOut(previous); }
        var lines = Engine.Output.ToList();
        Engine.Output.Clear();
        if (console.ToString().Length > 0) lines.Add(console.ToString());
        return lines;
    }

    /// <summary>Clicks the newest active button of that name, unless a button over all of it takes the click.</summary>
    static void Press(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(b => b.name == name && b.enabled && b.interactable);
        if (button == null) { Engine.Print("no button " + name); return; }
        var size = (button.transform as RectTransform)?.sizeDelta;
        // GetComponentsInChildren includes the button itself, hence b != button; a descendant
        // button with the same sizeDelta counts as covering it, as with a mode tile's Locked
        // panel.
        var cover = button.GetComponentsInChildren<Button>().LastOrDefault(b => b != button && (b.transform as RectTransform)?.sizeDelta == size);
        (cover ?? button).onClick.Invoke();
        Engine.Frame();
    }

    static void Pointer(float x, float y, bool pressed, bool released)
    {
        var point = new Vector3(x, y, 0);
        // Coordinates are world units turned into screen pixels by the main camera; with no camera
        // they are used as screen coordinates unchanged.
        var screen = Camera.main != null ? Camera.main.WorldToScreenPoint(point) : point;
        Input.SetPointer(screen, pressed, released);
        Engine.Frame();
    }

    static void Show()
    {
        // Walks the tree from each parentless transform.
        foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Show(root, 0);
    }

    static void Show(Transform t, int depth)
    {
        // Only activeSelf is checked, so an inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf) return;
        string line = new string(' ', depth * 2) + t.name;
        // Newlines are escaped so each object stays on a single output line.
        foreach (var text in t.GetComponents<Text>()) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        foreach (var image in t.GetComponents<Image>()) if (image.enabled && image.sprite != null) line += " [" + image.sprite.name + "]";
        foreach (var sprite in t.GetComponents<SpriteRenderer>()) if (sprite.enabled && sprite.sprite != null) line += " [" + sprite.sprite.name + "]";
        if (t is RectTransform rect && rect.anchoredPosition != Vector2.zero)
            line += string.Format(CultureInfo.InvariantCulture, " @({0}, {1})", rect.anchoredPosition.x, rect.anchoredPosition.y);
        foreach (var text in t.GetComponents<TMPro.TextMeshPro>()) line += " \"" + text.text + "\"";
        var animator = t.GetComponent<Animator>();
        // Only the last entry of triggers is shown.
        if (animator != null && animator.triggers.Count > 0) line += " <" + animator.triggers.Last() + ">";
        Engine.Print(line);
        // Each level adds two spaces of indent.
        foreach (Transform child in t) Show(child, depth + 1);
    }
}
