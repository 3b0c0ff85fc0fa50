// Stand-in for the Unity engine (UnityEngine): the clock, the log, the application, PlayerPrefs (kept in a file
// under Application.persistentDataPath), Resources (from the Resources folder beside the program), and the plain
// components and devices the project names: camera, audio, animator, the render-plugin call GL.IssuePluginEvent,
// Android's Java bridge (to plug-in stand-ins only) and WWW (a real HTTP request through .NET).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)s_clock.Elapsed.TotalSeconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.log.WriteLine(message);
        public static void LogWarning(object message) => Engine.log.WriteLine("Warning: " + message);
        public static void LogError(object message) => Engine.log.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Engine.log.WriteLine("Exception: " + exception);
        public static void Break() { }
    }

    public static class Application
    {
        public static string identifier { get; set; } = AppDomain.CurrentDomain.FriendlyName;
        // The setting that chooses where PlayerPrefs are kept (environment UNITY_PERSISTENT_DATA_PATH, or set it).
        public static string persistentDataPath { get; set; } = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);
        public static void Quit() => Engine.quit = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_map;
        static string s_file;

        // Lines "key=<type letter><value>", both parts escaped; read again when the folder setting changes.
        static Dictionary<string, string> Map
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_map != null && s_file == file) return s_map;
                s_file = file;
                s_map = new Dictionary<string, string>();
                if (File.Exists(file))
                    foreach (var l in File.ReadAllLines(file))
                    {
                        int i = l.IndexOf('=');
                        if (i > 0) s_map[Uri.UnescapeDataString(l.Substring(0, i))] = Uri.UnescapeDataString(l.Substring(i + 1));
                    }
                return s_map;
            }
        }

        static string Get(string key, char type) => Map.TryGetValue(key, out var v) && v[0] == type ? v.Substring(1) : null;
        static void Set(string key, char type, string value) { Map[key] = type + value; Save(); }

        public static bool HasKey(string key) => Map.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetString(string key, string value) => Set(key, 's', value);
        public static void DeleteKey(string key) { if (Map.Remove(key)) Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(s_file));
            File.WriteAllLines(s_file, Map.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        public static string folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        // path without extension, relative to the Resources folder.
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main => Engine.s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_comps).OfType<Camera>().FirstOrDefault(c => c.enabled);
        public void Render() { }
    }

    public static class GL
    {
        // Calls the native render-event function at once, on this thread: void f(int eventID).
        public static unsafe void IssuePluginEvent(IntPtr callback, int eventID) => ((delegate* unmanaged[Cdecl]<int, void>)callback)(eventID);
    }

    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public class Renderer : Component { }

    public class Animator : Behaviour
    {
        public float playbackTime { get; set; }
    }

    public sealed class AudioClip : Object { }

    // Plays nothing: it records what it was asked to play.
    public sealed class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    // There is no Android runtime here: a call goes to the plug-in stand-in that put its Java class in plugins (by
    // class name), or is logged and does nothing.
    public class AndroidJavaClass : IDisposable
    {
        public static readonly Dictionary<string, Action<string, object[]>> plugins = new Dictionary<string, Action<string, object[]>>();
        readonly string m_name;
        public AndroidJavaClass(string className) { m_name = className; }
        public void CallStatic(string methodName, params object[] args)
        {
            if (plugins.TryGetValue(m_name, out var plugin)) plugin(methodName, args);
            else Debug.LogWarning("AndroidJavaClass " + m_name + "." + methodName + ": no Android runtime");
        }
        public void Dispose() { }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest m_request;
        readonly AsyncOperation m_op;
        public WWW(string url) { m_request = Networking.UnityWebRequest.Get(url); m_op = m_request.SendWebRequest(); }
        public bool isDone => m_op.isDone;
        public override bool keepWaiting => !isDone;
        public string text => isDone ? m_request.downloadHandler.text ?? "" : "";
        public string error => isDone ? m_request.error : null;
        public void Dispose() { }
    }
}
