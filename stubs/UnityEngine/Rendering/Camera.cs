// Stand-in for the engine's Camera: keeps its settings and maps screen, viewport and world points around its transform.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        /// <summary>
        /// Only SolidColor is defined in this stub, unlike Unity, whose CameraClearFlags also has
        /// Skybox, Color, Depth and Nothing.
        /// </summary>
        SolidColor = 2
    }

    /// <summary>
    /// Nothing is drawn. The point mappings are the plain projection of the camera's settings:
    /// orthographic cameras map orthographicSize to half the pixel height, perspective ones use
    /// fieldOfView at the point's distance along the camera's forward axis.
    /// </summary>
    public class Camera : Behaviour
    {
        float? _aspect;

        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first enabled camera tagged "MainCamera" in the scene, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get => _aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f);
            set => _aspect = value;
        }

        public Rect pixelRect
        {
            get
            {
                var w = targetTexture != null ? targetTexture.width : Screen.width;
                var h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        /// <summary>
        /// The width is private in this stub, unlike Unity, where pixelWidth is public like
        /// pixelHeight.
        /// </summary>
        int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;

        /// <summary>The standard perspective or orthographic projection of the camera's settings.</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                var m = new Matrix4x4();
                if (orthographic)
                {
                    m.m00 = 1f / (orthographicSize * aspect);
                    m.m11 = 1f / orthographicSize;
                    m.m22 = -2f / (farClipPlane - nearClipPlane);
                    m.m23 = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
                    m.m33 = 1f;
                }
                else
                {
                    var f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                    m.m00 = f / aspect;
                    m.m11 = f;
                    m.m22 = (farClipPlane + nearClipPlane) / (nearClipPlane - farClipPlane);
                    m.m23 = 2f * farClipPlane * nearClipPlane / (nearClipPlane - farClipPlane);
                    m.m32 = -1f;
                }
                return m;
            }
        }

        /// <summary>World to camera space: the inverse of the camera's position and rotation, with z negated (the camera looks down -z).</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                var flip = Matrix4x4.identity;
                flip.m22 = -1f;
                return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
            }
        }

        /// <summary>
        /// The body is empty in this stub, so nothing is drawn, unlike Unity, where Render draws
        /// the camera's view at once.
        /// </summary>
        public void Render()
        {
        }

        /// <summary>World units per pixel at the given distance in front of the camera.</summary>
        float UnitsPerPixel(float distance)
        {
            var halfHeight = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var pixels = pixelRect.height;
            return pixels > 0f ? 2f * halfHeight / pixels : 0f;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var r = pixelRect;
            var scale = UnitsPerPixel(position.z);
            var local = new Vector3((position.x - r.x - r.width * 0.5f) * scale, (position.y - r.y - r.height * 0.5f) * scale, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var scale = UnitsPerPixel(local.z);
            if (scale == 0f)
            {
                return new Vector3(r.x + r.width * 0.5f, r.y + r.height * 0.5f, local.z);
            }
            return new Vector3(r.x + r.width * 0.5f + local.x / scale, r.y + r.height * 0.5f + local.y / scale, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) => ScreenToWorldPoint(ViewportToScreenPoint(position));

        public Vector3 WorldToViewportPoint(Vector3 position) => ScreenToViewportPoint(WorldToScreenPoint(position));

        /// <summary>
        /// This conversion is private in this stub, unlike Unity, where ViewportToScreenPoint is
        /// public.
        /// </summary>
        Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        /// <summary>
        /// This conversion is private in this stub, unlike Unity, where ScreenToViewportPoint is
        /// public.
        /// </summary>
        Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.width > 0f ? (position.x - r.x) / r.width : 0f, r.height > 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        public Ray ViewportPointToRay(Vector3 position) => ScreenPointToRay(ViewportToScreenPoint(position));
    }
}
