// Stand-in for the Unity engine: Camera (Camera.main, projection math), Canvas and CanvasGroup: values kept, nothing drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }

        // The normalized viewport rectangle.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                    if (first == null)
                    {
                        first = c;
                    }
                }
                return first;
            }
        }

        // Nothing is drawn: the target is cleared to the background colour.
        public void Render()
        {
            RenderTexture previous = RenderTexture.active;
            RenderTexture.active = targetTexture;
            GL.Clear(true, true, backgroundColor);
            RenderTexture.active = previous;
        }

        private float PixelWidth { get { return Screen.width * rect.width; } }
        private float PixelHeight { get { return Screen.height * rect.height; } }

        // Half the view height at distance z, in world units.
        private float HalfHeight(float z)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5) * z;
            return Math.Abs(h) < 1e-6f ? 1e-6f : h;
        }

        // Pinhole projection from the camera's position and rotation; z is the distance along the view direction.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = PixelHeight * 0.5f / HalfHeight(p.z);
            return new Vector3(
                Screen.width * rect.x + PixelWidth * 0.5f + p.x * scale,
                Screen.height * rect.y + PixelHeight * 0.5f + p.y * scale,
                p.z);
        }

        // The inverse of WorldToScreenPoint: z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = HalfHeight(position.z) / (PixelHeight * 0.5f);
            Vector3 local = new Vector3(
                (position.x - Screen.width * rect.x - PixelWidth * 0.5f) * scale,
                (position.y - Screen.height * rect.y - PixelHeight * 0.5f) * scale,
                position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;

        // Layout is not computed, so there is nothing to bring up to date.
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
