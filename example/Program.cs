using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads "Menu" and plays it from commands read one a line: tap NAME, tap X Y, set NAME VALUE,
/// wait SECONDS, show, quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Player.Load("Menu");
        Player.Frame();
        string line;
        while (!Player.Quitted && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line.Trim());
            }
            if (words[0] == "quit")
            {
                break;
            }
            Run(words);
        }
    }

    private static void Run(string[] words)
    {
        float x, y;
        var culture = CultureInfo.InvariantCulture;
        if (words[0] == "tap" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, culture, out x) && float.TryParse(words[2], NumberStyles.Float, culture, out y))
        {
            if (!Player.Tap(new Vector2(x, y)))
            {
                Console.WriteLine("nothing to tap at " + x + " " + y);
            }
        }
        else if (words[0] == "tap" && words.Length == 2)
        {
            if (!Player.Tap(words[1]))
            {
                Console.WriteLine("no active object named " + words[1]);
            }
        }
        else if (words[0] == "set" && words.Length == 3)
        {
            Set(words[1], words[2]);
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, culture, out x))
        {
            Player.Run(x);
        }
        else if (words[0] == "show" && words.Length == 1)
        {
            Show();
        }
        else
        {
            Console.WriteLine("unknown command: " + string.Join(" ", words));
        }
    }

    private static void Set(string name, string value)
    {
        var go = GameObject.Find(name);
        var slider = go == null ? null : go.GetComponent<Slider>();
        var toggle = go == null ? null : go.GetComponent<Toggle>();
        float number;
        bool on;
        if (slider != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            slider.value = number;
        }
        else if (toggle != null && bool.TryParse(value, out on))
        {
            toggle.isOn = on;
        }
        else
        {
            Console.WriteLine("no active slider or toggle named " + name + " to set to " + value);
        }
    }

    /// <summary>
    /// Every active Text and TextMesh, one "name: text" line each.
    /// </summary>
    private static void Show()
    {
        foreach (var go in Player.Objects.ToArray())
        {
            var text = go.GetComponent<Text>();
            var mesh = go.GetComponent<TextMesh>();
            if (go.activeInHierarchy && (text != null || mesh != null))
            {
                Console.WriteLine(go.name + ": " + (text != null ? text.text : mesh.text));
            }
        }
    }
}
