using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads "Menu" and plays it from commands read one a line: tap NAME, tap X Y, set NAME VALUE,
/// axis NAME VALUE, touch [X1 Y1 DX1 DY1 X2 Y2 DX2 DY2], wait SECONDS, show, quit. The start
/// argument --debug-initializer ticks the Menu's debug initializer.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Scenes.DebugInitializer = Array.IndexOf(args, "--debug-initializer") >= 0;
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
            Settle();
        }
        else if (words[0] == "tap" && words.Length == 2)
        {
            if (!Player.Tap(words[1]))
            {
                Console.WriteLine("no active object named " + words[1]);
            }
            Settle();
        }
        else if (words[0] == "set" && words.Length == 3)
        {
            Set(words[1], words[2]);
            Settle();
        }
        else if (words[0] == "axis" && words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, culture, out x))
        {
            Input.Axes[words[1]] = x;
        }
        else if (words[0] == "touch" && (words.Length == 1 || words.Length == 9))
        {
            SetTouches(words);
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

    /// <summary>
    /// Runs the frame that a tap or set falls in, and the next one when that frame loaded a scene,
    /// so that what the tap opened has run its Start before the next command.
    /// </summary>
    private static void Settle()
    {
        var scene = Player.Scene;
        Player.Frame();
        if (Player.Scene != scene)
        {
            Player.Frame();
        }
    }

    /// <summary>
    /// Two touches with their movement each frame, held until "touch" alone lifts them.
    /// </summary>
    private static void SetTouches(string[] words)
    {
        var numbers = new float[8];
        for (var i = 1; i < words.Length; i++)
        {
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]))
            {
                Console.WriteLine("not a number: " + words[i]);
                return;
            }
        }
        Input.Touches = words.Length == 1 ? new Touch[0] : new[]
        {
            new Touch { position = new Vector2(numbers[0], numbers[1]), deltaPosition = new Vector2(numbers[2], numbers[3]) },
            new Touch { position = new Vector2(numbers[4], numbers[5]), deltaPosition = new Vector2(numbers[6], numbers[7]) }
        };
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
    /// Every active Text and TextMesh, one "name: text" line each, then the main camera's position
    /// and size.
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
        var camera = Camera.main;
        if (camera != null)
        {
            var position = camera.transform.position;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: x {1:0.00}, y {2:0.00}, size {3:0.00}", camera.gameObject.name, position.x, position.y, camera.orthographicSize));
        }
    }
}
