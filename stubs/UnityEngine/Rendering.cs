// Stand-in for the Unity engine: cameras (a plain perspective/orthographic projection from the camera's transform),
// renderers, materials, textures, sprites, meshes, lights, particles and render settings. Nothing is drawn: state only.

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
    public enum LightShadows { None, Hard, Soft }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
        public bool orthographic, useOcclusionCulling = true;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
        public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }
        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        // Half extents of the view at distance 1 (perspective) or in world units (orthographic).
        Vector2 HalfView()
        {
            float h = orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView();
            float d = orthographic || p.z == 0f ? 1f : p.z;
            Rect r = pixelRect;
            return new Vector3(r.x + (p.x / d / half.x + 1f) * 0.5f * r.width, r.y + (p.y / d / half.y + 1f) * 0.5f * r.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            Vector2 half = HalfView();
            float d = orthographic ? 1f : position.z;
            Vector3 p = new Vector3(((position.x - r.x) / r.width * 2f - 1f) * half.x * d, ((position.y - r.y) / r.height * 2f - 1f) * half.y * d, position.z);
            return transform.position + transform.rotation * p;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool instanced;

        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
        public Material material
        {
            get
            {
                if (!instanced) { shared = new Material(shared); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float startWidth = 1f; }
    public class SpriteRenderer : Renderer { public Color color = Color.white; }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset = Vector2.zero, mainTextureScale = Vector2.one;

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name + " (Instance)";
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        /// <summary>
        /// SetFloat and SetVector keep nothing in this stub, while Unity stores the value on the
        /// material for its shader to use.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
        /// <summary>
        /// Only the "_MainTex" name reaches mainTextureOffset or mainTextureScale here, and other
        /// texture names are dropped, whereas Unity keeps an offset and scale for any texture
        /// property of the material.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) { if (name == "_MainTex") mainTextureOffset = value; }
        public void SetTextureScale(string name, Vector2 value) { if (name == "_MainTex") mainTextureScale = value; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// SetPixel and Apply do nothing in this stub, while Unity writes the pixel and then
        /// uploads the changes to the graphics card on Apply.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        /// <summary>
        /// RecalculateNormals is empty here, and in Unity it computes the mesh normals from its
        /// triangles and vertices.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
    }

    public class Flare : Object { }

    public class Light : Behaviour
    {
        public LightShadows shadows;
        public float shadowBias = 0.05f;
        public Flare flare;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f), ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

        internal static void Reset()
        {
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }
    }

    public class OcclusionArea : Component { }

    public class Terrain : Behaviour
    {
        public int heightmapMaximumLOD;
        public static Terrain activeTerrain { get { return (Terrain)FindObjectOfType(typeof(Terrain)); } }
    }

    public class TextMesh : Component { public string text = ""; }

    public class ParticleSystem : Component
    {
        public float duration = 5f, emissionRate = 10f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play and Stop only set isPlaying in this stub, while Unity also starts and stops
        /// emitting particles.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>
    /// Emit does nothing here, while Unity emits particles.
    /// </summary>
    public class ParticleEmitter : Component { public void Emit() { } }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
