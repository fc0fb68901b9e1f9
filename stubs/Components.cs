// Stand-in for Unity's built-in components and assets (UnityEngine): Camera, Physics with colliders,
// renderers, meshes, materials and textures (with a real PNG encoder), Animation and audio. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
        public bool orthographic;
        public int cullingMask = -1;
        /// <summary>Only copied from camera to camera: nothing is drawn through it.</summary>
        public Matrix4x4 projectionMatrix { get; set; }
        float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera[] allCameras {
            get { return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToArray(); }
        }

        // View space here: x right, y up, z forward along the camera's transform.
        Vector3 ViewToScreen(Vector3 v) {
            float halfH = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            return new Vector3((v.x / halfW + 1f) * 0.5f * Screen.width, (v.y / halfH + 1f) * 0.5f * Screen.height, v.z);
        }
        Vector3 ScreenToView(Vector3 s) {
            float nx = s.x / Screen.width * 2f - 1f, ny = s.y / Screen.height * 2f - 1f;
            float halfH = orthographic ? orthographicSize : s.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(nx * halfH * aspect, ny * halfH, s.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 world) {
            return ViewToScreen(Quaternion.Inverse(transform.rotation) * (world - transform.position));
        }
        public Vector3 ScreenToWorldPoint(Vector3 screen) {
            return transform.position + transform.rotation * ScreenToView(screen);
        }
        public Ray ScreenPointToRay(Vector3 screen) {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f)), transform.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f)) - transform.position);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Nearest enabled collider of an active object in the layer mask along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
            hit = default(RaycastHit);
            float best = distance;
            bool found = false;
            foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)) {
                foreach (Collider c in g.GetComponents<Collider>()) {
                    if (!c.enabled) continue;
                    float? d = c.Intersect(ray);
                    if (d.HasValue && d.Value <= best) { best = d.Value; found = true; hit = new RaycastHit { collider = c }; }
                }
            }
            return found;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        internal abstract float? Intersect(Ray ray);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;

        /// <summary>Slab test in the box's local space; the distance is measured in world space.</summary>
        internal override float? Intersect(Ray ray) {
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint(ray.origin) - center, d = toLocal.MultiplyVector(ray.direction);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++) {
                float half = Mathf.Abs(size[i]) * 0.5f;
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < -half || o[i] > half) return null; continue; }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < Math.Max(tmin, 0f)) return null;
            // A ray that starts inside the box has its entry clamped to 0, so in this stub it hits
            // at distance 0. Unity, by contrast, does not detect colliders that contain the ray's
            // origin.
            Vector3 localHit = o + d * Math.Max(tmin, 0f) + center;
            return Vector3.Distance(ray.origin, transform.localToWorldMatrix.MultiplyPoint(localHit));
        }
    }

    public class Mesh : Object { public Mesh() { name = "Mesh"; } }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
            this.width = width; this.height = height; this.format = format;
            pixels = Enumerable.Repeat(new Color(0.804f, 0.804f, 0.804f, 1f), width * height).ToArray();
        }

        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// Apply does nothing in this stub, because the pixels live only in this array, which
        /// SetPixel and EncodeToPNG use directly. Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
        /// <summary>Copies from the screen, which the stand-in renderer leaves blank (black).</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }

        /// <summary>A real PNG of the texture's pixels (8-bit RGBA, rows bottom-up as Unity stores them).</summary>
        public byte[] EncodeToPNG() {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--) {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) {
                    Color c = pixels[y * width + x];
                    foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f));
                }
            }
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new MemoryStream();
            WriteInt(ihdr, width); WriteInt(ihdr, height);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 });
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void WriteInt(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }); }
        static uint Crc(byte[] data) {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data) {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
        static void Chunk(Stream s, string type, byte[] data) {
            WriteInt(s, data.Length);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body);
            WriteInt(s, (int)Crc(body));
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { name = "Material"; }
        public Material(Material source) {
            name = source.name;
            textures = new Dictionary<string, Texture>(source.textures);
            colors = new Dictionary<string, Color>(source.colors);
        }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetTexture(string property, Texture t) { textures[property] = t; }
        public Texture GetTexture(string property) { return textures.TryGetValue(property, out Texture t) ? t : null; }
        public void SetColor(string property, Color c) { colors[property] = c; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
    }

    /// <summary>Renderer: its material is instanced on first use, as Unity does; nothing is drawn.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = { new Material() };
        bool instanced;
        public Material[] sharedMaterials { get { return shared; } set { shared = value; instanced = false; } }
        public Material material {
            get { Instance(); return shared.FirstOrDefault(); }
            set { shared = new[] { value }; instanced = true; }
        }
        public Material[] materials { get { Instance(); return shared.ToArray(); } set { shared = value.ToArray(); instanced = true; } }
        void Instance() {
            if (instanced) return;
            instanced = true;
            shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public float speed = 1f, time;
        public bool enabled;
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
    }

    /// <summary>Legacy animation: a clip plays once for its length; events come from the host.</summary>
    public class Animation : Behaviour, IFrameUpdated, System.Collections.IEnumerable
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;

        public AnimationState this[string name] { get { return State(name); } }
        AnimationState State(string name) {
            // In this stub, a name with no state gets a new one-second clip, so the indexer never
            // gives null and Play always returns true. Unity returns null from the indexer and
            // false from Play for a name that has no clip.
            if (name == null) return null;
            if (!states.TryGetValue(name, out AnimationState s))
                states[name] = s = new AnimationState { clip = clip != null && clip.name == name ? clip : new AnimationClip(name, 1f) };
            return s;
        }
        public void AddClip(AnimationClip c, string name) { states[name] = new AnimationState { clip = c }; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name) {
            foreach (AnimationState s in states.Values) s.enabled = false;
            AnimationState st = State(name);
            st.enabled = true; st.time = st.speed < 0 ? st.length : 0f;
            return true;
        }
        public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { if (states.TryGetValue(name, out AnimationState s)) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0; }
        public void Rewind(string name) { State(name).time = 0; }
        public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
        public System.Collections.IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

        void IFrameUpdated.FrameUpdate() {
            if (!enabled) return;
            foreach (AnimationState s in states.Values.Where(s => s.enabled)) {
                s.time += Time.deltaTime * s.speed;
                if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) { s.enabled = false; s.time = 0; }
            }
        }
        internal void CopyStatesFrom(Animation other) { states = other.states.ToDictionary(kv => kv.Key, kv => new AnimationState { clip = kv.Value.clip, speed = kv.Value.speed }); }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays for its clip's length, or forever when looping; nothing is heard.</summary>
    public class AudioSource : Behaviour, IFrameUpdated
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;
        public float time { get; set; }

        public bool isPlaying { get { return playing; } }
        public void Play() { if (clip == null) return; playing = true; time = 0; }
        public void Stop() { playing = false; time = 0; }

        void IFrameUpdated.FrameUpdate() {
            if (!playing || !enabled || clip == null) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time = Mathf.Repeat(time, clip.length);
            else { playing = false; time = 0; }
        }
    }
}
