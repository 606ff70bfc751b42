// Stand-in for Unity's rendering components: Camera (real projection maths), Renderer, SpriteRenderer, Mesh, Material, Light.
using System.Linq;

namespace UnityEngine
{
    /// <summary>A camera: nothing is drawn, but its view and projection maps points between world and screen.</summary>
    public class Camera : Behaviour
    {
        Matrix4x4? customWorldToCamera, customProjection;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)pixelWidth / pixelHeight;
        /// <summary>
        /// Both sizes here are always those of the whole screen, whereas Unity scales them by the
        /// camera's viewport rect, which this stub does not have.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>The inverse of the camera's transform, looking down -z (settable, as in Unity).</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get => customWorldToCamera ?? Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix;
            set => customWorldToCamera = value;
        }
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;
        public Matrix4x4 projectionMatrix
        {
            get => customProjection ?? (orthographic
                ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
                : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane));
            set => customProjection = value;
        }

        /// <summary>Viewport point: x, y in 0..1 from the bottom-left, z the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var view = worldToCameraMatrix.MultiplyPoint(position);
            var clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1);
            return new Vector3((clip.x / clip.w + 1f) / 2f, (clip.y / clip.w + 1f) / 2f, -view.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var inv = projectionMatrix.inverse;
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            var near = inv.MultiplyPoint(new Vector3(nx, ny, -1f));
            var far = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
            float t = (position.z + near.z) / (near.z - far.z);
            return cameraToWorldMatrix.MultiplyPoint(Vector3.LerpUnclamped(near, far, t));
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        public Ray ScreenPointToRay(Vector3 position)
        {
            var origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(origin, far - origin);
        }
    }

    public class Renderer : Component
    {
        Material ownMaterial;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>The renderer's own copy of its material (made on first use, as Unity does).</summary>
        public Material material
        {
            get { if (ownMaterial == null || ownMaterial == sharedMaterial) ownMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); return ownMaterial; }
            set => ownMaterial = sharedMaterial = value;
        }
        public Material sharedMaterial { get; set; }
        /// <summary>World bounds: the local size of what is drawn, placed by the transform.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var b = sprite.bounds;
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
            }
        }
    }

    /// <summary>
    /// In Unity a MeshRenderer's bounds enclose its mesh, but this one keeps Renderer's zero-size
    /// box at the object's position, since it reads no MeshFilter.
    /// </summary>
    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        Mesh own;
        public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            get { if (own == null) own = sharedMesh != null ? Object.Instantiate(sharedMesh) : new Mesh(); return own; }
            set { own = value; sharedMesh = value; }
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        /// <summary>
        /// This is always 0 here, as nothing sets the vertex array, whereas Unity counts the mesh's
        /// vertices.
        /// </summary>
        public int vertexCount => verts.Length;
        /// <summary>The box around the vertices.</summary>
        public Bounds bounds { get; set; }
        /// <summary>A hint for the renderer; nothing to do here.</summary>
        public void MarkDynamic() { }
    }

    public class Material : Object
    {
        public Material() { }
        /// <summary>
        /// This copies only the colour and the name, whereas Unity's copy constructor also takes
        /// the shader and all of its properties.
        /// </summary>
        public Material(Material source) { color = source.color; name = source.name; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Light : Behaviour { }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    /// <summary>Layers by name: "Default" (0), "TransparentFX" (1), "Ignore Raycast" (2), "Water" (4), "UI" (5), then the game's own.</summary>
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Tokens" };
        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
    }
}
