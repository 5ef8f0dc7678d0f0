// Stand-in for UnityEngine.Camera: no image is made; its projection maps points between world, screen and viewport from its transform, field of view and the screen size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public RenderTexture targetTexture { get; set; }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
        }

        // The first enabled camera tagged MainCamera, else the first enabled camera (scenes laid out by the player carry no tags).
        public static Camera main
        {
            get
            {
                Camera[] cameras = allCameras;
                foreach (Camera c in cameras)
                {
                    if (c.gameObject.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        // Enabled cameras on active objects.
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c != null && c.isActiveAndEnabled)
                    {
                        list.Add(c);
                    }
                }
                return list.ToArray();
            }
        }

        // Half sizes of the view at one unit of depth (perspective) or of the whole view (orthographic).
        private void HalfExtents(out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // Camera space: x right, y up, z forward, unscaled by the transform.
            Vector3 local = ComponentMath.InverseRotate(transform.rotation, ComponentMath.Sub(position, transform.position));
            float halfW;
            float halfH;
            HalfExtents(out halfW, out halfH);
            float div = orthographic ? 1f : local.z;
            if (Math.Abs(div) < 1e-6f)
            {
                div = 1e-6f;
            }
            float nx = local.x / (div * halfW);
            float ny = local.y / (div * halfH);
            return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        // z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfW;
            float halfH;
            HalfExtents(out halfW, out halfH);
            float mul = orthographic ? 1f : position.z;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfW * mul, (position.y * 2f - 1f) * halfH * mul, position.z);
            return ComponentMath.Add(transform.position, ComponentMath.Rotate(transform.rotation, local));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(pixelWidth > 0 ? position.x / pixelWidth : 0f, pixelHeight > 0 ? position.y / pixelHeight : 0f, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        // A ray from the near plane through the point.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic
                ? ComponentMath.Rotate(transform.rotation, new Vector3(0f, 0f, 1f))
                : ComponentMath.Sub(origin, transform.position);
            return new Ray(origin, ComponentMath.Normalize(direction));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
