// The example that does the engine's part: it puts the scene's root object (World) in the scene, runs the
// frames, and turns each line of standard input into the engine's input. The game's logic is all in src/.
// Standard output is the screen; what the engine logs goes to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Code;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    private static TextWriter screenOut;
    private static InputField focused;
    // As the engine's input field does, a field that takes the focus has its text selected, so typing replaces it.
    private static bool selected;

    public static int Main(string[] args)
    {
        screenOut = Console.Out;
        Console.SetOut(Console.Error);

        new GameObject("World").AddComponent<World>();
        Runtime.frame();
        string line;
        while (!Application.quitRequested && (line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
            {
                break;
            }
            if (line != "")
            {
                command(line);
            }
        }
        return 0;
    }

    private static void command(string line)
    {
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        if (verb == "click" || verb == "rclick")
        {
            GameObject target = find(arg);
            if (target == null)
            {
                screenOut.WriteLine("Nothing named " + arg + " on the screen.");
                return;
            }
            click(target, verb == "click" ? 0 : 1);
        }
        else if (verb == "key" && Enum.TryParse(arg, true, out KeyCode key))
        {
            Input.pressKey(key);
            Event.current = new Event { type = EventType.KeyDown, keyCode = key };
            if (key == KeyCode.Return && focused != null)
            {
                InputField field = focused;
                focused = null;
                send(delegate { field.onEndEdit.Invoke(field.text); });
            }
            Runtime.frame();
        }
        else if (verb == "type" && focused != null)
        {
            focused.text = (selected ? "" : focused.text) + arg;
            selected = false;
            Runtime.frame();
        }
        else if (verb == "frames" && int.TryParse(arg, out int n))
        {
            for (int i = 0; i < n; i++)
            {
                Runtime.frame();
            }
        }
        else if (verb == "screen")
        {
            foreach (GameObject root in new List<GameObject>(Runtime.roots))
            {
                show(root.transform, null);
            }
        }
        else
        {
            screenOut.WriteLine("Not understood: " + line + " (click NAME, rclick NAME, key KEYCODE, type TEXT, frames N, screen, quit; type needs a clicked input field)");
        }
    }

    /// <summary>
    /// The pointer moves onto the target and the mouse button goes down for one frame. A left click presses the
    /// button it is on and focuses the input field it is on; what else a click does, the game reads from the
    /// pointer and the mouse button.
    /// </summary>
    private static void click(GameObject target, int mouseButton)
    {
        EventSystem.underPointer.Clear();
        EventSystem.underPointer.Add(target);
        Input.pressMouseButton(mouseButton);
        if (mouseButton == 0)
        {
            focused = target.GetComponentInParent<InputField>();
            selected = true;
            Button button = target.GetComponentInParent<Button>();
            if (button != null && button.enabled && button.interactable)
            {
                send(delegate { button.onClick.Invoke(); });
            }
        }
        Runtime.frame();
    }

    /// <summary>As in the engine, an exception in a handler is logged and the program goes on.</summary>
    private static void send(UnityEngine.Events.UnityAction handler)
    {
        try
        {
            handler();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// The active object named name, else the active button whose label reads name; of several, the last in
    /// hierarchy order, which is drawn on top.
    /// </summary>
    private static GameObject find(string name)
    {
        GameObject named = null;
        GameObject labelled = null;
        foreach (GameObject root in Runtime.roots)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                GameObject g = t.gameObject;
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                if (g.name == name)
                {
                    named = g;
                }
                Button button = g.GetComponent<Button>();
                if (button != null && label(g) != null && flat(words(label(g))) == flat(name))
                {
                    labelled = g;
                }
            }
        }
        return named != null ? named : labelled;
    }

    /// <summary>What a person sees, in hierarchy order: each text, each button as [its label], each input field as [name: its text].</summary>
    private static void show(Transform t, Component shownLabel)
    {
        GameObject g = t.gameObject;
        if (!g.activeSelf)
        {
            return;
        }
        if (g.GetComponent<Button>() != null && label(g) != null)
        {
            shownLabel = label(g);
            screenOut.WriteLine("[" + flat(words(shownLabel)) + "]");
        }
        InputField field = g.GetComponent<InputField>();
        if (field != null && field.enabled)
        {
            screenOut.WriteLine("[" + g.name + ": " + field.text + "]");
        }
        foreach (Component c in new Component[] { g.GetComponent<Text>(), g.GetComponent<TMP_Text>() })
        {
            if (c != null && c != shownLabel && ((Behaviour)c).enabled && words(c) != "")
            {
                screenOut.WriteLine(words(c));
            }
        }
        foreach (Transform child in t)
        {
            show(child, shownLabel);
        }
    }

    /// <summary>A button's label: the first active text in it.</summary>
    private static Component label(GameObject button)
    {
        foreach (MaskableGraphic c in button.GetComponentsInChildren<MaskableGraphic>())
        {
            if ((c is Text || c is TMP_Text) && c.gameObject.activeInHierarchy && c.enabled)
            {
                return c;
            }
        }
        return null;
    }

    private static string words(Component text)
    {
        return text is Text t ? t.text : ((TMP_Text)text).text;
    }

    /// <summary>Labels are matched with their line breaks and runs of spaces read as one space.</summary>
    private static string flat(string s)
    {
        return string.Join(" ", s.Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries));
    }
}
