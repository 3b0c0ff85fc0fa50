// Stand-in for the Unity engine (UnityEngine.SceneManagement, UnityEngine.Audio, UnityEngine.Networking): scenes load
// by name or build index from Engine's scene table; an audio mixer holds its parameters; web requests are real HTTP
// requests through .NET's HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes compare only by handle and load through Engine by build index, and Loaded reports
    /// each scene with Single mode. An AudioMixer stores any float it is given. A web request runs
    /// its HTTP call on a pool task, which fills the handler, status and error before marking the
    /// request and its operation done.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int m_Handle;
        internal Scene(string name, int handle) { this.name = name; m_Handle = handle; }
        public string name { get; }
        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void Loaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;

        public static Scene GetActiveScene() => Engine.s_active;
        // Scenes load at the start of the next frame (Engine.Tick).
        public static void LoadScene(string sceneName) => Engine.Load(Engine.SceneIndex(sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex, sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Load(Engine.SceneIndex(sceneName), sceneName);
    }
}

namespace UnityEngine.Audio
{
    // Every parameter is exposed; one never set reads 0.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { m_values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { m_values.TryGetValue(name, out value); return true; }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture(bool readable) { }
        // null when the data is no image.
        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); return data != null && t.LoadImage(data) ? t : null; }
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public string url { get; }
        public string method { get; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public bool isDone { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            // Unlike Unity, results are written on a pool thread, so isDone, data and error can
            // change in the middle of a frame.
            Task.Run(async () =>
            {
                try
                {
                    var r = await s_http.SendAsync(new HttpRequestMessage(new HttpMethod(method), url));
                    responseCode = (long)r.StatusCode;
                    var d = await r.Content.ReadAsByteArrayAsync();
                    if (downloadHandler != null) downloadHandler.data = d;
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { isNetworkError = true; error = e.Message; }
                isDone = true;
                op.m_done = true;
            });
            return op;
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture(true) };
    }
}
