// Stand-in for the Unity engine (not rebuilt): its services. Time, screen, input, prefs in a plain
// text file, resources read from XML beside the program, scene loading, logging, and the plain
// components (audio, physics, canvas group) that only hold what the scripts set or print what they do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// A fixed sixtieth of a second scaled by timeScale, so 0 while paused; Unity instead
        /// measures the real time since the last frame.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, where Unity reports the actual screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
        public static int touchCount { get { return Engine.touches.Count; } }
        public static Touch GetTouch(int index) { return Engine.touches[index]; }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", productName);
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string productName { get { return "HuntingGame"; } }
        public static string identifier { get { return "com.example.huntinggame"; } }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.loading = new AsyncOperation(name);
        }

        public static void Quit()
        {
            // Only prints and sets the flag the example's input loop checks, where Unity's player
            // would shut down.
            Console.WriteLine("[app] quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url) { Console.WriteLine("[app] open " + url); }
    }

    /// <summary>A scene load: its progress rises by a quarter a frame, then the scene switches.</summary>
    public class AsyncOperation
    {
        internal readonly string scene;
        public float progress { get; private set; }
        public bool isDone { get { return progress >= 1f; } }

        internal AsyncOperation(string scene) { this.scene = scene; }
        internal void Advance() { progress = Math.Min(1f, progress + 0.25f); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds only an .xml file under Resources beside the program and returns it as a
        /// TextAsset, or null. Unity loads any asset type from the project's Resources folders.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }
    }

    /// <summary>Kept in PlayerPrefs.txt in the persistent data folder, a key a line: key, type, value, tab-separated.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            prefs.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)).Where(f => f.Length == 3))
                prefs[f[0]] = f[1] == "int" ? int.Parse(f[2], CultureInfo.InvariantCulture)
                    : f[1] == "float" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t"
                + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("[audio] " + name + " plays " + clip?.name); }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class CapsuleCollider : Component
    {
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Ignores rect, pivot and pixels per unit and only copies the texture's name, where Unity
        /// cuts the sprite from that rect of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // GameUp imports this namespace and calls nothing in it; one type makes it exist.
    public interface ILeaderboard
    {
    }
}
