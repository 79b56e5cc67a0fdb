// The start: a console host that does the engine host's part. It registers the scenes, loads the main
// menu and runs frames of a fixed step; each input line is a command, and after each it prints what
// the screen shows. It ends at the end of its input, or when the game asks to quit.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load(0);
        Engine.Frame();
        Show();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Command(line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // As the engine does, an exception in a script is written out and the game goes on.
                Console.WriteLine("error: " + e.Message);
            }
            Show();
        }
    }

    static void Command(string[] words)
    {
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "tap": Engine.Press(KeyCode.Mouse0); break;
            case "esc": Engine.Press(KeyCode.Escape); break;
            case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
            case "click": Engine.Send(GameObject.Find(words[1]), "OnClick"); break;
            default: Call(words[0]); break;
        }
        Engine.Frame();
    }

    // Calls the public method of that name on the active behaviour that has it, as an NGUI button does.
    static void Call(string method)
    {
        foreach (GameObject g in Engine.Objects)
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m == null) continue;
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        Console.WriteLine("no such command: " + method);
    }

    static void Show()
    {
        Console.WriteLine("-- scene " + Application.loadedLevel);
        foreach (GameObject g in Engine.Objects)
        {
            string text = g.GetComponent<UILabel>()?.text ?? g.GetComponent<TextMesh>()?.text;
            if (!string.IsNullOrEmpty(text)) Console.WriteLine("  " + g.name + ": " + text.Replace('\n', ' '));
        }
        if (SA_StatusBar.text != "") Console.WriteLine("  status: " + SA_StatusBar.text);
    }
}
