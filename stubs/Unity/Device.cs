// Stand-in for the Unity engine (UnityEngine): screen, camera, rendering components, input, sound,
// settings and the device services; what the device would do is reported to the host.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 750 by 1334, unlike Unity, which reports the device's screen.
        /// </summary>
        public static int width => 750;
        public static int height => 1334;
    }

    // Orthographic: orthographicSize is half the screen height in world units.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Takes the first object with any Camera, while Unity picks the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c is not null);

        float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - Screen.width / 2f) * unitsPerPixel,
            transform.position.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) / unitsPerPixel + Screen.width / 2f,
            (p.y - transform.position.y) / unitsPerPixel + Screen.height / 2f, p.z);
    }

    public class Sprite : Object
    {
        public Rect rect;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color32 color = new Color32(255, 255, 255, 255);
        public int sortingOrder;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public int sortingOrder;
        public float startWidth, endWidth;
        public Color32 startColor, endColor;

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Engine.Report("sound: " + clip.name);
    }

    // The host sets the pointer; pressed and released hold for one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool pressed, released;

        /// <summary>
        /// Only button 0 is read; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void OpenURL(string url) => Engine.Report("link opened: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Report("log: " + message);
    }

    // Kept in a file, one key=value a line, so that progress survives a restart.
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static void Open(string path)
        {
            file = path;
            values = File.Exists(path)
                ? File.ReadLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;

        /// <summary>
        /// Values reach the file only here; Unity also writes them out when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
