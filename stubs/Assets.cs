// Stand-in for the Unity engine, not the engine: the old GUI (it keeps what a frame drew for the
// host to read), sound that only logs, and blank meshes, materials and textures.
namespace UnityEngine
{
    public static class GUI
    {
        static GUISkin chosen, standard = new GUISkin();
        public static GUISkin skin { get => chosen ?? standard; set => chosen = value; }

        public static void Label(Rect r, string text) => Engine.Drawn.Add("label " + text);
        public static void DrawTexture(Rect r, Texture image) => Engine.Drawn.Add("texture " + image?.name);

        /// <summary>True when this frame's click lies in the rectangle (GUI y runs down). The host is told where to click, y up.</summary>
        public static bool Button(Rect r, string text)
        {
            Engine.Drawn.Add($"button {text} at {r.x + r.width / 2:0},{Screen.height - r.y - r.height / 2:0}");
            return Input.GetMouseButtonDown(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("PlayOneShot " + clip?.name);
    }

    public class AudioClip : Object { }
    public class Mesh : Object { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh => mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public Material sharedMaterial => material;
    }

    public class MeshRenderer : Renderer { }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
