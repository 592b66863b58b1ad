// Stand-in for the Unity engine: input, time, saved records, quitting, sprites, sounds and clip events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The host sets touch 0 and the keys pressed for the next frame; both clear after it.
    public static class Input
    {
        private static Touch? touch;
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static int touchCount => touch == null ? 0 : 1;

        public static Touch GetTouch(int index)
        {
            return touch.Value;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            touch = new Touch { position = position, phase = phase };
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static void EndFrame()
        {
            touch = null;
            keys.Clear();
        }
    }

    public static class Time
    {
        // Outlives a scene switch, as in the engine.
        public static float timeScale = 1f;
        internal static double levelTime;

        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad => (float)levelTime;
    }

    // Kept in a file in the working folder, so a later run sees the records of an earlier one.
    public static class PlayerPrefs
    {
        private const string file = "PlayerPrefs.txt";
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int value) ? value : 0;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        // Set by Quit, for the host to end the run.
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    // A blank placeholder with a name.
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // There is no speaker: playing prints one line naming the sound's object.
    public class AudioSource : Component
    {
        public void Play()
        {
            Console.WriteLine("sound: " + name);
        }
    }

    // A clip of the given length that sends its event to the object's behaviours when it ends.
    public class Animation : MonoBehaviour
    {
        public float length;
        public string endEvent;
        private float played;
        private bool ended;

        private void Update()
        {
            played += Time.deltaTime;
            if (!ended && played >= length)
            {
                ended = true;
                gameObject.SendMessage(endEvent);
            }
        }
    }
}
