// Stand-in for the Unity engine: UnityEngine.UI's Text, the SceneManager and the UnityEngine.Audio namespace.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // The host registers how a scene is built, as the scene file would hold it.
        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

        // Destroys every object not kept with DontDestroyOnLoad, then builds the scene again.
        public static void LoadScene(string sceneName) => Engine.Load(scenes[sceneName]);
    }
}

namespace UnityEngine.Audio
{
    // AudioPlay imports this namespace but uses nothing of it.
    internal static class Unused { }
}
