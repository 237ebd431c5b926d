// Stand-in for the Unity engine: sound (play state only, no device), particles, colliders, camera,
// GUI, the inspector attributes, asset bundles and WWW (real HTTP through HttpClient; file:// reads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0 in this stub, unlike Unity, where it is the clip's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    /// <summary>No sound device: keeps the play state only.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying stays true until Stop, even after a non-looping clip would have ended; in
        /// Unity it turns false.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        /// <summary>
        /// The delay is ignored in this stub; Unity starts playback only after it.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public float duration { get; set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Does nothing in this stub; Unity removes the particles that are alive.
        /// </summary>
        public void Clear() { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
        public int sortingOrder { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.AllInScene())
                    if (go.activeInHierarchy && go.tag == "MainCamera") { var c = go.GetComponent<Camera>(); if (c != null) return c; }
                return null;
            }
        }
        public float depth;
        /// <summary>
        /// Ignores the camera's position and projection, unlike Unity: the ray always starts at
        /// (p.x, p.y, -10) and points along +z.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -10f), Vector3.forward); }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    /// <summary>A bundle built from a folder of the data folder: it holds the names that folder holds.</summary>
    public class AssetBundle : Object
    {
        private readonly HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public AssetBundle() { }
        internal AssetBundle(IEnumerable<string> contents) { foreach (var n in contents) names.Add(n); }


        public bool Contains(string name) { return names.Contains(name); }
        public Object Load(string name) { return Load(name, typeof(GameObject)); }
        /// <summary>
        /// Builds an object for any name, even one the bundle does not contain, where Unity gives
        /// null.
        /// </summary>
        public Object Load(string name, Type type)
        {
            if (type == typeof(GameObject)) return GameObject.CreateAsset(name);
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(0, 0) { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            return GameObject.CreateAsset(name);
        }
        public Object mainAsset { get { return GameObject.CreateAsset(name ?? "main"); } }
    }

    /// <summary>Real HTTP through HttpClient, so http_proxy applies; file:// reads the file.</summary>
    public class WWW : IDisposable
    {
        private static HttpClient client;
        private static string clientProxy;
        private volatile bool done;
        private byte[] data = new byte[0];

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return done; } }
        /// <summary>
        /// Only 0 or 1 here; Unity also reports partial progress while downloading.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://"))
            {
                var path = url.Substring("file://".Length);
                try { data = File.ReadAllBytes(path); }
                catch (Exception e) { error = e.Message; }
                done = true;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    var c = Client();
                    HttpResponseMessage response = postData == null
                        ? await c.GetAsync(url)
                        : await c.PostAsync(url, new ByteArrayContent(postData));
                    data = await response.Content.ReadAsByteArrayAsync();
                    foreach (var h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            });
        }

        /// <summary>One client for the process, made again when http_proxy changes.</summary>
        internal static HttpClient Client()
        {
            var proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "";
            lock (typeof(WWW))
            {
                if (client == null || clientProxy != proxy)
                {
                    var handler = new HttpClientHandler();
                    if (proxy.Length > 0) { handler.Proxy = new WebProxy(proxy); handler.UseProxy = true; }
                    else handler.UseProxy = false;
                    client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
                    clientProxy = proxy;
                }
                return client;
            }
        }

        public string text { get { return done ? System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : ""; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        /// <summary>
        /// Always a new empty texture in this stub; Unity decodes the downloaded image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(0, 0); } }
        public AssetBundle assetBundle { get { return done && error == null ? new AssetBundle() { name = url } : null; } }
        public void Dispose() { }
    }
}
