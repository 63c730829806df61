// Part of the plain stand-in for the Unity engine: Camera (orthographic, looking along its forward).
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.LiveObjects())
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        /// <summary>The screen point's world position on the camera plane, along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            // Always projects orthographically, ignoring orthographic and fieldOfView, and starts
            // the ray on the camera's own plane; Unity uses a perspective projection when
            // orthographic is false and starts the ray at the near clip plane.
            float k = UnitsPerPixel;
            Vector3 origin = t.position
                + t.right * ((position.x - Screen.width / 2f) * k)
                + t.up * ((position.y - Screen.height / 2f) * k);
            return new Ray(origin, t.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Ray r = ScreenPointToRay(position);
            return r.origin + transform.forward * position.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float k = UnitsPerPixel;
            return new Vector3(
                Screen.width / 2f + Vector3.Dot(d, t.right) / k,
                Screen.height / 2f + Vector3.Dot(d, t.up) / k,
                Vector3.Dot(d, t.forward));
        }
    }
}
