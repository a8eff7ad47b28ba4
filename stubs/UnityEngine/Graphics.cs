// Stand-in for the engine's drawing data (UnityEngine): cameras, renderers, sprites, textures with
// real pixel buffers, render textures, materials and shaders, a GL that fills the quads it is given
// into the active render texture, and the camera device behind WebCamTexture. Nothing is drawn to
// a screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera looking along +z; the screen is Screen.width by Screen.height pixels.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                // Falls back to the first enabled camera in an active object when none is tagged
                // MainCamera, where Unity's Camera.main gives null.
                var cams = Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().Where(c => c.enabled).ToList();
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }
        /// <summary>
        /// Always the screen size, even when targetTexture is set, where Unity reports the target
        /// texture's size.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
        public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } }

        /// <summary>
        /// The transform's rotation is ignored here, unlike Unity, and the projection is
        /// orthographic whatever the orthographic field holds.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = orthographicSize, w = h * aspect;
            var p = transform.position;
            return new Vector3(p.x + (s.x / pixelWidth * 2f - 1f) * w, p.y + (s.y / pixelHeight * 2f - 1f) * h, p.z + s.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 v)
        {
            float h = orthographicSize, w = h * aspect;
            var p = transform.position;
            return new Vector3(((v.x - p.x) / w + 1f) / 2f * pixelWidth, ((v.y - p.y) / h + 1f) / 2f * pixelHeight, v.z - p.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            var o = ScreenToWorldPoint(new Vector3(s.x, s.y, 0));
            return new Ray(o, Vector3.forward);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material _material;
        public Material sharedMaterial;
        public Material material
        {
            get { if (_material == null) _material = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null); return _material; }
            set { _material = value; sharedMaterial = value; }
        }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal override void OnCloned() { if (_material != null) _material = new Material(_material); }

        /// <summary>The world box around a local box, through the object's transform.</summary>
        internal static Bounds WorldBox(Transform t, Bounds local)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                var c = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
                var w = t.TransformPoint(c);
                min = Vector3.Min(min, w); max = Vector3.Max(max, w);
            }
            return new Bounds((min + max) / 2f, max - min);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds { get { return sprite == null ? base.bounds : WorldBox(transform, sprite.bounds); } }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public Color startColor = Color.white, endColor = Color.white;
        public int positionCount
        {
            get { return points.Count; }
            set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); }
        }
        public void SetPosition(int index, Vector3 position) { if (index >= points.Count) positionCount = index + 1; points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        internal override void OnCloned()
        {
            base.OnCloned();
            var copy = new List<Vector3>(points);
            typeof(LineRenderer).GetField("points", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(this, copy);
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>The pivot in pixels from the rect's lower left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get { return Vector4.zero; } }
        public Bounds bounds
        {
            get
            {
                var c = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0);
                return new Bounds(c, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));
            }
        }
        /// <summary>The pivot is given from 0 to 1 of the rect, as the engine takes it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>A texture with a real pixel buffer; until a pixel is written every pixel is the fill colour.</summary>
    public class Texture2D : Texture
    {
        internal Color[] pixels;
        public Color fill = Color.white;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        Color[] Buffer()
        {
            if (pixels == null) { pixels = new Color[width * height]; for (int i = 0; i < pixels.Length; i++) pixels[i] = fill; }
            return pixels;
        }
        internal override Object CloneAsset()
        {
            var t = (Texture2D)base.CloneAsset();
            if (pixels != null) t.pixels = (Color[])pixels.Clone();
            return t;
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            return pixels == null ? fill : pixels[y * width + x];
        }
        public Color[] GetPixels() { return (Color[])Buffer().Clone(); }
        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Buffer()[y * width + x] = c;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
        public void SetPixels(int x, int y, int w, int h, Color[] colors)
        {
            for (int j = 0; j < h; j++) for (int i = 0; i < w && j * w + i < colors.Length; i++) SetPixel(x + i, y + j, colors[j * w + i]);
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public void Compress(bool highQuality) { }
        /// <summary>Copies a block of the active render texture into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // With no active render texture this stub writes black, where Unity reads from the
            // screen.
            var rt = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, rt == null ? Color.black : rt.GetPixel((int)source.x + i, (int)source.y + j));
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        Color[] pixels;
        /// <summary>
        /// The depth argument is ignored; the buffer holds colour only.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        Color[] Buffer() { return pixels ?? (pixels = new Color[width * height]); }
        internal Color GetPixel(int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return Color.clear;
            return Buffer()[y * width + x];
        }
        internal void Fill(int x0, int y0, int x1, int y1, Color c)
        {
            var b = Buffer();
            for (int y = Math.Max(0, y0); y < Math.Min(height, y1); y++)
                for (int x = Math.Max(0, x0); x < Math.Min(width, x1); x++) b[y * width + x] = c;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with that name, where Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name;
            props = new Dictionary<string, object>(source.props);
        }
        /// <summary>
        /// Always one pass, and SetPass always reports success, whatever the shader.
        /// </summary>
        public int passCount { get { return 1; } }
        public bool SetPass(int pass) { return true; }
        public void SetFloat(string prop, float value) { props[prop] = value; }
    }

    /// <summary>Immediate-mode drawing: each quad is filled with the current colour into the active
    /// render texture, in the 0..1 coordinates of LoadOrtho.</summary>
    public static class GL
    {
        public const int QUADS = 7;
        static readonly List<Vector3> vertices = new List<Vector3>();
        static UnityEngine.Color current = UnityEngine.Color.white;
        static int mode;

        /// <summary>
        /// The matrix calls do nothing here, so vertices are always read as LoadOrtho coordinates
        /// from 0 to 1.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        /// <summary>
        /// Only colour is cleared; there is no depth buffer, so clearDepth has no effect.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, UnityEngine.Color backgroundColor)
        {
            var rt = RenderTexture.active;
            if (clearColor && rt != null) rt.Fill(0, 0, rt.width, rt.height, backgroundColor);
        }
        public static void Begin(int m) { mode = m; vertices.Clear(); }
        public static void Color(UnityEngine.Color c) { current = c; }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) { vertices.Add(new Vector3(x, y, z)); }
        /// <summary>
        /// Each group of four vertices fills its axis-aligned bounding box with one flat colour;
        /// texture coordinates, other primitive modes and a trailing incomplete quad are dropped,
        /// where Unity rasterizes the real shape.
        /// </summary>
        public static void End()
        {
            var rt = RenderTexture.active;
            if (rt != null && mode == QUADS)
                for (int q = 0; q + 3 < vertices.Count; q += 4)
                {
                    var quad = vertices.Skip(q).Take(4).ToList();
                    int x0 = (int)Math.Round(quad.Min(v => v.x) * rt.width), x1 = (int)Math.Round(quad.Max(v => v.x) * rt.width);
                    int y0 = (int)Math.Round(quad.Min(v => v.y) * rt.height), y1 = (int)Math.Round(quad.Max(v => v.y) * rt.height);
                    rt.Fill(x0, y0, x1, y1, current);
                }
            vertices.Clear();
        }
    }

    public struct WebCamDevice { public string name { get; internal set; } }

    /// <summary>The camera device: a fixed-size frame that changes with time while it plays.</summary>
    public class WebCamTexture : Texture
    {
        public const int FrameWidth = 640, FrameHeight = 480;
        /// <summary>
        /// Always reports exactly one device, where Unity lists the cameras actually attached.
        /// </summary>
        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "stand-in camera" } }; } }
        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }
        float shotAt;
        public WebCamTexture() : this(devices[0].name) { }
        public WebCamTexture(string deviceName) { this.deviceName = deviceName; width = FrameWidth; height = FrameHeight; }
        /// <summary>
        /// The requested size is ignored; frames are always FrameWidth by FrameHeight.
        /// </summary>
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName) { }
        public void Play() { isPlaying = true; Engine.Report("camera: on"); }
        public void Pause() { if (isPlaying) shotAt = Time.time; isPlaying = false; Engine.Report("camera: paused"); }
        public void Stop() { isPlaying = false; Engine.Report("camera: off"); }
        /// <summary>The current frame: a gradient whose shade follows the time the frame was taken.</summary>
        public Color[] GetPixels()
        {
            float t = isPlaying ? Time.time : shotAt, shade = (t * 0.1f) % 1f;
            var px = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) px[y * width + x] = new Color((float)x / width, (float)y / height, shade, 1f);
            return px;
        }
    }
}
