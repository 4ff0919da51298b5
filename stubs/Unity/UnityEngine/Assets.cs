// Stand-in for the Unity engine: Resources, assets (blank art placeholders, real text data), audio and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> FCache = new Dictionary<string, Object>();
        // Folder of the data files (src/Assets/Resources copied beside the build); $UNITY_RESOURCES overrides it.
        public static string Root
        {
            get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }
        internal static void Reset() { FCache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path.ToLowerInvariant();
            if (FCache.TryGetValue(key, out Object o) && o) return o;
            o = Make(path, type);
            if (o != null) FCache[key] = o;
            return o;
        }

        static Object Make(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A prefab that was not written: a placeholder whose children and components appear on lookup.
                GameObject prefab = new GameObject(path.Split('/').Last(), true, null, true);
                return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            // Nothing here returns null for a missing asset of any other type: art, sounds and
            // materials come back blank, unlike Unity, where Resources.Load returns null for a
            // path it cannot find.
            return Blank(type, path);
        }

        // Missing art is a blank asset named after its path.
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(Sprite) || type == typeof(Object)) return Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(64, 64) { name = name };
            if (type == typeof(AudioClip)) return new AudioClip(name, 120f);
            if (type == typeof(Material)) return new Material { name = name };
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Object o = (Object)Activator.CreateInstance(type); o.name = name; return o;
            }
            return null;
        }

        static string FindFile(string path)
        {
            string dir = Root;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                bool last = i == parts.Length - 1;
                string hit = last
                    ? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts[i], StringComparison.OrdinalIgnoreCase))
                    : Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (hit == null) return null;
                dir = hit;
            }
            return dir;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] FBytes;
        public TextAsset(byte[] bytes) { FBytes = bytes; }
        public string text { get { return new StreamReader(new MemoryStream(FBytes), true).ReadToEnd(); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] FImage;
        Color[] FPixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        Color[] Pixels { get { if (FPixels == null || FPixels.Length != width * height) FPixels = new Color[width * height]; return FPixels; } }
        public Color GetPixel(int x, int y) { return Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public Color GetPixelBilinear(float u, float v) { return GetPixel(Mathf.FloorToInt(u * width), Mathf.FloorToInt(v * height)); }
        public Color[] GetPixels(int x, int y, int w, int h)
        {
            Color[] r = new Color[w * h];
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(int x, int y, int w, int h, Color[] colors)
        {
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]);
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) { Pixels[y * width + x] = c; FImage = null; } }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        // Keeps the file and reads its size from a PNG or JPEG header; any other data leaves a blank picture.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            // Only the width and height are read, and only from a PNG header. The pixels are never
            // decoded, so GetPixel still gives the default colour. Any non-empty data returns
            // true, unlike Unity, which decodes the image into the texture and returns false for
            // data it cannot read.
            FImage = data;
            if (data.Length > 24 && data[0] == 0x89 && data[1] == (byte)'P')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }
        public byte[] EncodeToPNG() { return FImage != null && FImage.Length > 0 && FImage[0] == 0x89 ? FImage : Png.Encode(width, height, Pixels); }
        public void Apply() { }
    }
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    // Writes the pixels as a PNG, so a picture can be handed on as a real image file.
    static class Png
    {
        public static byte[] Encode(int w, int h, Color[] pixels)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { Color32 c = pixels[y * w + x]; raw.Write(new[] { c.r, c.g, c.b, c.a }); }
            }
            MemoryStream z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            byte[] ihdr = new byte[13];
            BE(ihdr, 0, w); BE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4]; BE(len, 0, data.Length); s.Write(len);
            byte[] td = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(td);
            uint c = 0xFFFFFFFF;
            foreach (byte b in td) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            byte[] crc = new byte[4]; BE(crc, 0, (int)~c); s.Write(crc);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect, the pivot and, in the overload below, pixelsPerUnit are ignored, so a sprite
        /// here carries only its texture, unlike Unity, which keeps them as the sprite's area,
        /// pivot and scale.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture?.name ?? string.Empty };
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Material : Object
    {
        public Material() { }
        /// <summary>
        /// The shader argument is ignored in this stub, unlike Unity, where the new material uses
        /// that shader.
        /// </summary>
        public Material(Shader shader) { }
    }
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, where Shader.Find returns null
        /// for a shader it does not have.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class AudioClip : Object
    {
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
    }

    // Keeps play state and time; time advances with the simulated frames. Music that starts is printed.
    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> FSources = new List<AudioSource>();
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
            if (isPlaying && !FSources.Contains(this)) FSources.Add(this);
            if (isPlaying) Engine.Print("music: " + clip.name);
        }
        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; if (isPlaying && !FSources.Contains(this)) FSources.Add(this); }
        /// <summary>
        /// PlayOneShot does nothing in this stub, while Unity plays the clip once over whatever the
        /// source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }

        internal static void Advance(float dt)
        {
            foreach (AudioSource s in FSources.ToArray())
            {
                if (!s || !s.isPlaying || s.clip == null) { FSources.Remove(s); continue; }
                s.time += dt * s.pitch;
                if (s.time >= s.clip.length)
                {
                    if (s.loop) s.time -= s.clip.length; else { s.time = s.clip.length; s.isPlaying = false; }
                }
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A camera counts here whatever its tag, unlike Unity, where Camera.main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return Screen.width / (float)Screen.height; } }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // Treats the camera as orthographic and unrotated, and returns the point's own z,
            // unlike Unity, whose z is the distance from the camera in world units. With the
            // default size 5 and a screen 600 high, k is 60 pixels per unit.
            Vector3 d = p - transform.position; float k = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + d.x * k, Screen.height / 2f + d.y * k, p.z);
        }
    }

    // Runs the state it is told, and sends the animation events of the player's table ("Type.Method" -> seconds
    // after the state starts) to the object's scripts, as the missing animation clips would.
    public class Animator : Behaviour
    {
        float FTime = -1;
        bool FWas_Active;
        public float speed { get; set; } = 1f;
        /// <summary>
        /// The trigger's name is ignored and any trigger restarts the event clock at zero, unlike
        /// Unity, which sets that parameter and lets the controller's transitions decide.
        /// </summary>
        public void SetTrigger(string name) { FTime = 0; }

        internal void Tick(float dt)
        {
            bool active = isActiveAndEnabled;
            if (active && !FWas_Active) FTime = 0;
            FWas_Active = active;
            if (!active || FTime < 0) return;
            float before = FTime;
            FTime += dt * speed;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                foreach (KeyValuePair<string, float> e in Engine.AnimationEvents)
                    if (e.Key.StartsWith(mb.GetType().Name + ".") && before < e.Value && FTime >= e.Value)
                        Engine.Message(gameObject, e.Key.Substring(mb.GetType().Name.Length + 1), null);
        }
    }

    public class WWWForm
    {
        readonly MultipartFormDataContent FMultipart = new MultipartFormDataContent();
        readonly List<KeyValuePair<string, string>> FFields = new List<KeyValuePair<string, string>>();
        bool FBinary;
        public void AddField(string name, string value) { FFields.Add(new KeyValuePair<string, string>(name, value ?? string.Empty)); }
        public void AddBinaryData(string name, byte[] data, string fileName, string mime)
        {
            ByteArrayContent c = new ByteArrayContent(data);
            c.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mime);
            FMultipart.Add(c, name, fileName);
            FBinary = true;
        }
        internal HttpContent Content()
        {
            if (!FBinary) return new FormUrlEncodedContent(FFields);
            foreach (KeyValuePair<string, string> kv in FFields) FMultipart.Add(new StringContent(kv.Value), kv.Key);
            return FMultipart;
        }
    }

    // Real HTTP through HttpClient. $UNITY_HOSTS ("name=address,...") maps host names to addresses on this machine;
    // the URL stays as the code wrote it. Other URLs (StreamingAssets) read a local file, or give a blank picture.
    public class WWW : IDisposable
    {
        static HttpClient FClient;
        static readonly List<Task> FPending = new List<Task>();
        static Task FLast = Task.CompletedTask;
        // Each request has its answer by the next frame, so runs repeat whatever the network's speed.
        internal static void WaitPending()
        {
            Task[] all;
            lock (FPending) { all = FPending.ToArray(); FPending.Clear(); }
            if (all.Length > 0) Task.WaitAll(all, TimeSpan.FromSeconds(15));
        }
        readonly Task FTask;
        byte[] FBytes = new byte[0];
        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return FTask == null || FTask.IsCompleted; } }
        public byte[] bytes { get { return FBytes; } }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                // One request at a time, in the order the code made them.
                lock (FPending)
                {
                    Task before = FLast;
                    FTask = FLast = Send(before, form);
                    FPending.Add(FTask);
                }
            }
            else
            {
                string file = url.StartsWith("file://") ? url.Substring(7) : url;
                if (File.Exists(file)) FBytes = File.ReadAllBytes(file);
            }
        }

        async Task Send(Task before, WWWForm form)
        {
            try
            {
                await before;
                HttpResponseMessage r = form == null ? await Client.GetAsync(url) : await Client.PostAsync(url, form.Content());
                FBytes = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(64, 64) { name = url };
                t.LoadImage(FBytes);
                return t;
            }
        }

        // "name=address" or "name=address:port" pairs, read at each connection.
        static string[] Host(string name, int port)
        {
            foreach (string pair in (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = pair.Split('=');
                if (p.Length == 2 && p[0].Trim() == name)
                {
                    string[] a = p[1].Trim().Split(':');
                    return new[] { a[0], a.Length > 1 ? a[1] : port.ToString() };
                }
            }
            return new[] { name, port.ToString() };
        }

        static HttpClient Client
        {
            get
            {
                if (FClient != null) return FClient;
                SocketsHttpHandler h = new SocketsHttpHandler { UseProxy = false, PooledConnectionLifetime = TimeSpan.Zero };
                h.ConnectCallback = async (ctx, ct) =>
                {
                    string[] to = Host(ctx.DnsEndPoint.Host, ctx.DnsEndPoint.Port);
                    Socket s = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                    try { await s.ConnectAsync(to[0], int.Parse(to[1]), ct); }
                    catch { s.Dispose(); throw; }
                    return new NetworkStream(s, true);
                };
                FClient = new HttpClient(h) { Timeout = TimeSpan.FromSeconds(10) };
                return FClient;
            }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects() { return Engine.Roots.Where(r => !r.FKeep).ToArray(); }
    }
    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.RequestScene(name); }
        public static Scene GetActiveScene() { return new Scene(); }
    }
}
