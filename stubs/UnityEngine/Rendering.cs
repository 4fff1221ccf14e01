// Stand-in for Unity's picture and sound as plain records: Camera, Renderer (with the visibility
// messages), Light, RenderSettings, Sprite, AudioSource, AudioClip and Gizmos. Nothing is drawn or heard.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float[] layerCullDistances = new float[32];
        const float Width = 1920, Height = 1080;

        // The enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.live)
                {
                    Camera cam = c as Camera;
                    if (cam != null && cam.isActiveAndEnabled && cam.CompareTag("MainCamera"))
                        return cam;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // The screen is fixed at 1920 by 1080 here. Unity uses the camera's actual pixel size.
            float f = (Height / 2) / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Mathf.Abs(l.z) < 1e-5f ? 1e-5f : l.z;
            return new Vector3(Width / 2 + l.x / z * f, Height / 2 + l.y / z * f, l.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        bool m_Visible;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // A renderer is seen while it is on and in front of the main camera.
        internal static void UpdateVisibility()
        {
            Camera cam = Camera.main;
            foreach (Component c in Engine.live.ToArray())
            {
                Renderer r = c as Renderer;
                if (r == null || r.destroyed)
                    continue;
                // A renderer counts as seen whenever it lies in front of the main camera, with no
                // frustum, distance or occlusion test. Unity tests the view of every camera.
                bool seen = cam != null && r.m_Enabled && r.gameObject.activeInHierarchy
                    && Vector3.Dot(r.transform.position - cam.transform.position, cam.transform.forward) > 0;
                if (seen == r.m_Visible)
                    continue;
                r.m_Visible = seen;
                r.gameObject.Send(seen ? "OnBecameVisible" : "OnBecameInvisible", null, false, false);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static float ambientIntensity = 1f;
        public static Color ambientLight;
        public static bool fog;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Color fogColor;
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            // isPlaying stays true until Stop is called. In Unity it turns false when a
            // non-looping clip ends.
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
