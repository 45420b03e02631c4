// Stand-in for the Unity engine: renderers, materials (properties held by name), textures,
// sprites, text meshes, render settings and gizmos. Values are held; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal Renderer ownerRenderer;   // the renderer that made this copy for itself
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        /// <summary>
        /// Unity has no parameterless public constructor for Material; here a material needs no
        /// shader.
        /// </summary>
        public Material() { name = "Default-Material"; }
        /// <summary>A copy holding the same property values.</summary>
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.textures) textures[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
            foreach (var p in source.scales) scales[p.Key] = p.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        /// <summary>A property that was set, or the default shader's _Color and _MainTex.</summary>
        public bool HasProperty(string name)
        {
            return name == "_Color" || name == "_MainTex" || colors.ContainsKey(name) || floats.ContainsKey(name)
                || textures.ContainsKey(name) || offsets.ContainsKey(name) || scales.ContainsKey(name);
        }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name)
        {
            Color c;
            if (colors.TryGetValue(name, out c)) return c;
            return name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f);
        }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetInt(string name, int value) { floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : Vector2.one; }
    }

    /// <summary>A renderer has one material slot to begin with, holding a blank material.
    /// Reading material / materials gives this renderer its own copies the first time, as in
    /// Unity; sharedMaterial(s) are the assigned ones.</summary>
    public class Renderer : Component
    {
        Material[] shared = { new Material() };
        bool enabledValue = true;

        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public int sortingOrder;
        public string sortingLayerName = "Default";
        /// <summary>
        /// In Unity this means the renderer is drawn by some camera; here it only means enabled on
        /// an active object, with no camera or view check.
        /// </summary>
        public bool isVisible { get { return enabledValue && gameObject != null && gameObject.activeInHierarchy; } }
        /// <summary>
        /// A box of size lossyScale around the position, with rotation ignored; Unity gives the
        /// world-space bounds of what is drawn.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value == null ? new Material[0] : (Material[])value.Clone(); } }

        Material Own(int i)
        {
            Material m = shared[i];
            if (m == null || ReferenceEquals(m.ownerRenderer, this)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)", ownerRenderer = this };
            shared[i] = copy;
            return copy;
        }

        public Material material
        {
            get { return shared.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }
        /// <summary>A new array of this renderer's own materials; assign an array to change them.</summary>
        public Material[] materials
        {
            get { for (int i = 0; i < shared.Length; i++) Own(i); return (Material[])shared.Clone(); }
            set { sharedMaterials = value; }
        }
    }

    public class Texture : Object
    {
        protected int widthValue, heightValue;
        public virtual int width { get { return widthValue; } set { widthValue = value; } }
        public virtual int height { get { return heightValue; } set { heightValue = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { widthValue = width; heightValue = height; }
        /// <summary>Copies pixels from the screen; headless the screen is blank, so nothing changes.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public static RenderTexture active;
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { widthValue = width; heightValue = height; this.depth = depth; }
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Sprite : Object
    {
        Rect rectValue;
        Texture2D textureValue;
        Vector2 pivotValue;
        float ppu = 100f;
        public Rect rect { get { return rectValue; } }
        public Texture2D texture { get { return textureValue; } }
        public Vector2 pivot { get { return pivotValue; } }
        public float pixelsPerUnit { get { return ppu; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { textureValue = texture, rectValue = rect, pivotValue = pivot, ppu = pixelsPerUnit, name = texture == null ? "" : texture.name };
        }
    }

    public class TextMesh : Component
    {
        string textValue = "";
        public string text { get { return textValue; } set { textValue = value ?? ""; } }
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public TextAnchor anchor = TextAnchor.UpperLeft;
    }

    public enum LightType { Spot, Directional, Point, Area }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public int cullingMask = -1;
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogDensity = 0.01f;
        public static float fogStartDistance = 0f;
        public static float fogEndDistance = 300f;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox;
    }

    /// <summary>Editor drawing calls; headless nothing is drawn, the colour and matrix are held.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
    }

    /// <summary>Merges static meshes for drawing; headless there is nothing to merge.</summary>
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }
}
