// Stand-in for Unity's rendering types: sprites, textures, materials, shader ids, renderers and particle systems hold their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        Rect rect;
        Vector2 pivot;
        float pixelsPerUnit;

        public Texture2D texture { get; private set; }

        /// <summary>
        /// Gives the four corners of the rect, scaled by pixelsPerUnit around the normalized pivot,
        /// rather than a mesh traced from the texture as Unity can build.
        /// </summary>
        public Vector2[] vertices
        {
            get
            {
                float x0 = (0f - pivot.x) * rect.width / pixelsPerUnit, y0 = (0f - pivot.y) * rect.height / pixelsPerUnit;
                float x1 = x0 + rect.width / pixelsPerUnit, y1 = y0 + rect.height / pixelsPerUnit;
                return new[] { new Vector2(x0, y0), new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x1, y0) };
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        public void SetTexture(string name, Texture value) { values[Shader.PropertyToID(name)] = value; }
        public void SetColor(string name, Color value) { values[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int id, float value) { values[id] = value; }
        public float GetFloat(int id) { return values.TryGetValue(id, out var v) && v is float f ? f : 0f; }
    }

    public class Renderer : Component
    {
        Material mat;

        public bool enabled = true;
        public int sortingOrder;

        public Material material
        {
            get { return mat ?? (mat = new Material()); }
            set { mat = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipY;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1f;

        /// <summary>
        /// Play only writes a log line, and Stop and Clear do nothing, unlike Unity, which emits,
        /// halts and removes particles.
        /// </summary>
        public void Play() { Host.Write("[play] " + gameObject.name + " particle"); }
        public void Stop() { }
        public void Clear() { }
    }
}
