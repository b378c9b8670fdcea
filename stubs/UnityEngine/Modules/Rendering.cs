// Stand-in for the Unity engine: rendering state (meshes, materials, sprites, lights, camera, screen). Nothing is drawn.

namespace UnityEngine
{
    public class Mesh : Object { }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        // Changed in place: Instantiate gives a clone its own copy of the array (Lifecycle.Remap).
        Material[] mats = new Material[1];

        public bool enabled { get; set; } = true;

        // Materials are shared, not instanced per renderer.
        public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = value != null ? (Material[])value.Clone() : new Material[0]; } }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static bool fog { get; set; }

        internal static void ResetState()
        {
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fog = false;
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
    }

    // A plain top-down camera: screen (x, y) is world (x, z).
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x, position.z, 0f);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, 100f, pos.y), new Vector3(0f, -1f, 0f));
        }
    }
}
