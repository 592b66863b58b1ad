// Stand-in for the Unity engine's scene loading: the host registers a builder for each scene name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string pending;
        private static Scene active;

        public static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Switches at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        internal static bool SwitchIfPending()
        {
            if (pending == null)
            {
                return false;
            }
            active = new Scene { name = pending };
            pending = null;
            Engine.Clear();
            builders[active.name]();
            return true;
        }
    }
}
