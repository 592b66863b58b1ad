using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays the engine's part: runs frames and turns typed commands into touches, keys and button presses.
public static class Host
{
    private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    public static void Run(TextReader input)
    {
        Start("SplashScene");
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    // Loads the scene as the first of the run.
    public static void Start(string scene)
    {
        Time.timeScale = 1;
        Application.quitRequested = false;
        Engine.Load(scene);
        Console.WriteLine("scene: " + scene);
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, invariant, out float seconds):
                Wait(seconds);
                break;
            case "touch" when words.Length == 2:
                if (Point(words[1]) is Vector2 at)
                {
                    Touch(at);
                }
                break;
            case "drag" when words.Length == 3:
                if (Point(words[1]) is Vector2 from && Point(words[2]) is Vector2 to)
                {
                    Drag(from, to);
                }
                break;
            case "escape":
                Escape();
                break;
            case "click" when words.Length == 2:
                if (!Click(words[1]))
                {
                    Console.WriteLine("no button shown: " + words[1]);
                }
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("not understood: " + line);
                break;
        }
    }

    // Runs one frame and tells of a scene switch.
    public static void Frame()
    {
        string before = SceneManager.GetActiveScene().name;
        Engine.Step();
        if (SceneManager.GetActiveScene().name != before)
        {
            Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        }
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.step) && !Application.quitRequested; i++)
        {
            Frame();
        }
    }

    public static void Touch(Vector2 position)
    {
        Input.SetTouch(position, TouchPhase.Began);
        Frame();
        Input.SetTouch(position, TouchPhase.Ended);
        Frame();
    }

    public static void Drag(Vector2 from, Vector2 to)
    {
        Input.SetTouch(from, TouchPhase.Began);
        Frame();
        Input.SetTouch(to, TouchPhase.Moved);
        Frame();
        Input.SetTouch(to, TouchPhase.Ended);
        Frame();
    }

    public static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        Frame();
    }

    // Presses the named button when it is shown, then runs a frame.
    public static bool Click(string name)
    {
        Button button = Active().Where(o => o.name == name).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null)
        {
            return false;
        }
        button.onClick();
        Frame();
        return true;
    }

    public static string Show()
    {
        var screen = new StringBuilder();
        screen.AppendLine(string.Format(invariant, "{0} at {1:0.00} s", SceneManager.GetActiveScene().name, Time.timeSinceLevelLoad));
        foreach (GameObject obj in Active())
        {
            Vector3 pos = obj.transform.position;
            Vector3 scale = obj.transform.localScale;
            screen.Append(string.Format(invariant, "  {0} [{1}] at ({2:0.##}, {3:0.##}) scale ({4:0.##}, {5:0.##})",
                obj.name, obj.tag, pos.x, pos.y, scale.x, scale.y));
            Text text = obj.GetComponent<Text>();
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            if (text != null)
            {
                screen.Append(string.Format(invariant, " text \"{0}\" alpha {1:0.##}", text.text.Replace("\n", "\\n"), text.alpha));
            }
            else if (sprite != null)
            {
                screen.Append(string.Format(invariant, " sprite {0} alpha {1:0.##}", sprite.sprite?.name, sprite.color.a));
            }
            screen.AppendLine();
        }
        return screen.ToString();
    }

    // "x,y", or the name or tag of an active object, which stands for its position.
    public static Vector2? Point(string arg)
    {
        string[] xy = arg.Split(',');
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, invariant, out float x)
            && float.TryParse(xy[1], NumberStyles.Float, invariant, out float y))
        {
            return new Vector2(x, y);
        }
        GameObject obj = Active().FirstOrDefault(o => o.name == arg) ?? Active().FirstOrDefault(o => o.CompareTag(arg));
        if (obj == null)
        {
            Console.WriteLine("no object: " + arg);
            return null;
        }
        return obj.transform.position;
    }

    private static System.Collections.Generic.IEnumerable<GameObject> Active()
    {
        return Engine.sceneObjects.Where(o => o.activeInHierarchy);
    }
}
