// Stand-in for Unity's built-in components (the Unity engine is not here): plain 2D physics, renderer data holders
// with a blank-image renderer, the audio device, the Animator and the Android activity with its ad and pay SDKs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    /// <summary>Each fixed step dynamic bodies fall, and dynamic and kinematic ones move by their velocity; a trigger's bounds beginning to overlap another's sends OnTriggerEnter2D.</summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Bodies never collide in this stub: non-trigger colliders pass through each other, and
        /// only OnTriggerEnter2D is sent, never exit, stay or collision messages. Unity resolves
        /// contacts and sends all of these.
        /// </summary>
        internal static void Step(float dt)
        {
            List<GameObject> live = Engine.Live();
            foreach (Rigidbody2D body in live.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                if (body.bodyType == RigidbodyType2D.Static || body.destroyed) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            List<Collider2D> colliders = live.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.attachedRigidbody == b.attachedRigidbody) continue;
                    // Overlap is tested on axis-aligned boxes around each collider's points rather
                    // than on the shapes themselves, as Unity does, so a circle counts as the
                    // square around it.
                    bool overlap = a.bounds.Intersects(b.bounds);
                    if (!overlap) { touching.Remove((a, b)); continue; }
                    if (!touching.Add((a, b)) || a.destroyed || b.destroyed) continue;
                    foreach (Component c in a.gameObject.components.ToList()) Engine.Send(c, "OnTriggerEnter2D", b);
                    foreach (Component c in b.gameObject.components.ToList()) Engine.Send(c, "OnTriggerEnter2D", a);
                }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual IEnumerable<Vector2> LocalPoints() { return new[] { offset }; }

        public Bounds bounds
        {
            get
            {
                List<Vector3> world = LocalPoints().Select(p => transform.TransformPoint(p)).ToList();
                return new Bounds
                {
                    min = new Vector3(world.Min(p => p.x), world.Min(p => p.y)),
                    max = new Vector3(world.Max(p => p.x), world.Max(p => p.y))
                };
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override IEnumerable<Vector2> LocalPoints() { return new[] { offset - size / 2, offset + size / 2 }; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override IEnumerable<Vector2> LocalPoints() { return new[] { offset - Vector2.one * radius, offset + Vector2.one * radius }; }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override IEnumerable<Vector2> LocalPoints() { return points.Select(p => p + offset); }
    }

    /// <summary>Takes its paths from the sprite's physics shapes when added beside a SpriteRenderer, as in Unity.</summary>
    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        internal void TakeSpriteShapes()
        {
            Sprite sprite = GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null && sprite.shapes.Count > 0) paths = sprite.shapes.Select(s => (Vector2[])s.Clone()).ToList();
        }

        public int pathCount { get { return paths.Count; } set { while (paths.Count > value) paths.RemoveAt(paths.Count - 1); while (paths.Count < value) paths.Add(new Vector2[0]); } }
        public Vector2[] points { get { return paths.Count > 0 ? (Vector2[])paths[0].Clone() : new Vector2[0]; } set { if (paths.Count == 0) paths.Add(null); paths[0] = (Vector2[])value.Clone(); } }
        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }
        public void SetPath(int index, Vector2[] points) { paths[index] = (Vector2[])points.Clone(); }
        public int GetTotalPointCount() { return paths.Sum(p => p.Length); }
        internal override IEnumerable<Vector2> LocalPoints() { return paths.SelectMany(p => p).Select(p => p + offset).DefaultIfEmpty(offset); }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                List<Camera> cams = Engine.Live().SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToList();
                // With no enabled camera tagged MainCamera, this falls back to the first enabled
                // camera, where Unity returns null.
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }

        Vector2 View { get { return new Vector2(orthographicSize * 2 * Screen.width / Screen.height, orthographicSize * 2); } }

        /// <summary>
        /// Every camera maps points as an orthographic, unrotated one. The orthographic flag and
        /// the camera's rotation are ignored, whereas Unity projects through the camera's actual
        /// settings.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * View.x, c.y + (p.y / Screen.height - 0.5f) * View.y, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / View.x + 0.5f) * Screen.width, ((p.y - c.y) / View.y + 0.5f) * Screen.height, p.z - c.z);
        }

        /// <summary>The renderer stand-in draws nothing: what the camera renders is a blank image.</summary>
        public void Render() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth = 1, endWidth = 1;
        public bool useWorldSpace = true;
        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetPositions(Vector3[] points) { positions = (Vector3[])points.Clone(); }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>RGBA pixels; PNG reading and writing hand on to StbImageSharp and StbImageWriteSharp.</summary>
    public class Texture2D : Texture
    {
        byte[] pixels;

        /// <summary>
        /// The format and mipChain arguments are ignored and pixels are always stored as four RGBA
        /// bytes, unlike Unity, which keeps the requested format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat((byte)255, width * height * 4).ToArray();
        }

        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = image.Data;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        /// <summary>The screen read back from the renderer stand-in is blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Array.Fill(pixels, (byte)255);
        }

        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes the blank screen image of the renderer stand-in as a PNG.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }
    }

    public class Sprite : Object
    {
        internal List<Vector2[]> shapes = new List<Vector2[]>();
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// No physics shape is made here, so GetPhysicsShapeCount stays 0 until
        /// OverridePhysicsShape is called. Unity's Sprite.Create generates a fallback shape by
        /// default.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }

        public void OverridePhysicsShape(IList<Vector2[]> physicsShapes) { shapes = physicsShapes.Select(s => (Vector2[])s.Clone()).ToList(); }
        public int GetPhysicsShapeCount() { return shapes.Count; }

        public int GetPhysicsShape(int shapeIdx, List<Vector2> physicsShape)
        {
            physicsShape.Clear();
            physicsShape.AddRange(shapes[shapeIdx]);
            return physicsShape.Count;
        }
    }

    public class AudioClip : Object { }

    /// <summary>The audio device stand-in: it logs each clip it plays unless muted.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1;

        public void Play() { if (!mute && clip != null) Debug.Log("[Audio] play " + clip.name + (loop ? " (loop)" : "")); }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) Debug.LogError("PlayOneShot was called with a null AudioClip.");
            else if (!mute) Debug.Log("[Audio] play " + clip.name);
        }
    }

    public struct AnimatorStateInfo { }

    /// <summary>Records the state it plays; a state given a clip event sends that message when the clip's length has passed.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, KeyValuePair<float, string>> clipEvents = new Dictionary<string, KeyValuePair<float, string>>();
        string pendingMessage;
        float messageAt;
        public string state { get; private set; }

        public void SetClipEvent(string stateName, float length, string message) { clipEvents[stateName] = new KeyValuePair<float, string>(length, message); }

        public void Play(string stateName)
        {
            state = stateName;
            Debug.Log("[Animator] " + name + " plays " + stateName);
            pendingMessage = null;
            if (clipEvents.TryGetValue(stateName, out var e))
            {
                pendingMessage = e.Value;
                messageAt = Time.time + e.Key;
            }
        }

        void Update()
        {
            if (pendingMessage == null || Time.time < messageAt - 0.00001f) return;
            string message = pendingMessage;
            pendingMessage = null;
            SendMessage(message);
        }
    }

    /// <summary>
    /// The Android activity stand-in (its ad and pay SDKs are not rebuilt): every call is logged and answers the
    /// default value, so the ad switches read 0 and the pay SDK never reports a payment.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) { Debug.Log("[Android] " + methodName + "(" + string.Join(", ", args) + ")"); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
