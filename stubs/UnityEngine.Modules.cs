// Stand-in for the rest of the Unity engine the scripts call: PlayerPrefs (real, saved to a file),
// scenes, audio, animation, sprites, cameras, lights, particles, Application and the Android bridge
// (a plain device whose package manager knows only the packages the host installs). Nothing here
// plays sound or draws; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Keys and values kept for the player; Save writes them to the file at path.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        /// <summary>Host: the saved file, by default PlayerPrefs.txt in the working folder.</summary>
        public static string path { get; set; } =
            Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt");

        static Dictionary<string, object> Values => values ??= Load();

        static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            if (!File.Exists(path)) return loaded;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t', 3);
                string key = Uri.UnescapeDataString(parts[1]), text = Uri.UnescapeDataString(parts[2]);
                loaded[key] = parts[0] == "int" ? int.Parse(text) : (object)text;
            }
            return loaded;
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllLines(path, Values.Select(kv =>
            (kv.Value is int ? "int" : "string") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.ToString())));

        /// <summary>Host: forgets what is held so the next read comes from the file, as in a new process.</summary>
        public static void Reload() => values = null;
    }

    public static class Application
    {
        /// <summary>Host: every address OpenURL was asked to open; nothing is opened.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    /// <summary>A Java object on the device stand-in: the activity, its package manager and intents.</summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Host: the packages installed on the device.</summary>
        public static readonly HashSet<string> installedPackages = new HashSet<string>();
        /// <summary>Host: the package of every intent startActivity was given.</summary>
        public static readonly List<string> startedActivities = new List<string>();

        internal readonly string kind;
        internal readonly string package;

        internal AndroidJavaObject(string kind, string package = null)
        {
            this.kind = kind;
            this.package = package;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result = null;
            if (kind == "activity" && methodName == "getPackageManager") result = new AndroidJavaObject("packageManager");
            else if (kind == "packageManager" && methodName == "getLaunchIntentForPackage")
                result = installedPackages.Contains((string)args[0]) ? new AndroidJavaObject("intent", (string)args[0]) : null;
            else throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return (T)result;
        }

        public void Call(string methodName, params object[] args)
        {
            if (kind != "activity" || methodName != "startActivity") throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            startedActivities.Add(((AndroidJavaObject)args[0]).package);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (kind == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("activity");
            throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }

    public class Sprite : Object
    {
        /// <summary>Its place in the texture, in pixels; the host gives it.</summary>
        public Rect rect { get; set; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays its clip for the clip's length in real time; a looping source plays until stopped.</summary>
    public sealed class AudioSource : Behaviour
    {
        float startedAt = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying => clip != null && (loop ? startedAt > float.NegativeInfinity : Time.realtimeSinceStartup < startedAt + clip.length);

        public void Play()
        {
            if (clip != null) startedAt = Time.realtimeSinceStartup;
        }

        public void Stop() => startedAt = float.NegativeInfinity;
    }

    public sealed class AnimationClip : Object { }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>The clips; the host gives them.</summary>
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>Keeps the parameters the scripts set; a trigger reads as true until reset.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public sealed class Light : Behaviour { }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Emit(int count) => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    /// <summary>A camera whose screen points are world points.</summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Host.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    public struct Ray { }
}

namespace UnityEngine.Audio
{
    /// <summary>Named only because Sound.cs imports this namespace.</summary>
    public sealed class AudioMixer : Object { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
    }

    /// <summary>Loads happen at the start of the next frame; see Host.AddScene.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
        public static Scene GetActiveScene() => Host.ActiveScene();
    }
}
