// Stand-in for the Unity engine: Camera (projection math from its transform and the screen size;
// nothing is rendered), Canvas, Screen and SleepTimeout.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        static int widthValue = 1280, heightValue = 720;
        public static int width { get { return widthValue; } }
        public static int height { get { return heightValue; } }
        /// <summary>
        /// Fixed at 96 here, while Unity reports the device's DPI, or 0 when that is unknown.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static bool fullScreen;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size takes effect at once here, while in Unity a resolution change is
            // applied at the end of the current frame.
            widthValue = width; heightValue = height; fullScreen = fullscreen;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        RenderTexture targetTextureValue;

        public Camera() { cameras.Add(this); }

        public RenderTexture targetTexture { get { return targetTextureValue; } set { targetTextureValue = value; } }

        static IEnumerable<Camera> Live()
        {
            cameras.RemoveAll(c => c == null);
            foreach (Camera c in cameras.ToArray()) if (c.isActiveAndEnabled) yield return c;
        }

        /// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get { foreach (Camera c in Live()) if (c.gameObject.CompareTag("MainCamera")) return c; return null; }
        }
        public static Camera[] allCameras { get { return new List<Camera>(Live()).ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public int pixelWidth { get { return targetTextureValue != null ? targetTextureValue.width : (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return targetTextureValue != null ? targetTextureValue.height : (int)(Screen.height * rect.height); } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        /// <summary>
        /// Draws nothing, unlike Unity, which renders the camera's view into its target on this
        /// call.
        /// </summary>
        public void Render() { }

        // Half extents of the view at distance z in front of the camera.
        float HalfHeight(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

        /// <summary>x, y from 0 to 1 across the view, z the distance along the camera's forward.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            float w = h * aspect;
            if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2f * w), 0.5f + local.y / (2f * h), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z), w = h * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width == 0f ? 0f : (position.x - p.x) / p.width, p.height == 0f ? 0f : (position.y - p.y) / p.height, position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        /// <summary>From the near plane through the viewport point (along forward when orthographic).</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : (origin - transform.position).normalized;
            return new Ray(origin, dir);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public bool overrideSorting;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public float scaleFactor = 1f;
        Camera worldCameraValue;
        public Camera worldCamera { get { return worldCameraValue; } set { worldCameraValue = value; } }
        public bool isRootCanvas
        {
            get { return transform.parent == null || transform.parent.gameObject.GetComponentInParent<Canvas>() == null; }
        }
    }
}
