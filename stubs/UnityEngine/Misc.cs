// Stand-in for the rest of Unity's API that the scripts call: input (set by the host), time,
// logging, prefs kept in a file, rendering and effect objects, audio, vibration and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Q,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// Input of the current frame, set by the host. Presses, releases, keys and touches last one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouse, mouseDown, mouseUp;
        public static KeyCode key;
        public static Touch[] touches = new Touch[0];
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetMouseButton(int button) => mouse;
        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetMouseButtonUp(int button) => mouseUp;
        public static bool GetKeyDown(KeyCode code) => key == code;
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool isPlaying = true, isEditor;
    }

    public static class Handheld
    {
        public static int vibrations;
        public static void Vibrate() => vibrations++;
    }

    /// <summary>
    /// Integers kept as key=value lines in the file at path.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Read() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(Shader shader) => name = shader.name;
        public Material(Material source) => (name, color) = (source.name, source.color);
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        bool owned;

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!owned) (sharedMaterial, owned) = (new Material(sharedMaterial), true);
                return sharedMaterial;
            }
            set => (sharedMaterial, owned) = (value, false);
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public ParticleSystem main => this;
    }

    public class Texture2D : Object
    {
        public int width, height;
        Color[] pixels;
        public Texture2D(int width, int height) => (this.width, this.height, pixels) = (width, height, new Color[width * height]);
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string pending;

        // The scene is built by the host at the next frame.
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}

namespace UnityEditor
{
}
