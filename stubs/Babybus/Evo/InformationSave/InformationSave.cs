// Stand-in for the platform's saved placements: named transform, rect and camera settings that the
// art stores on an object. With no art here an object has none, so a name not found reads the
// object's current values (and setting it leaves the object as it is).
using System.Collections.Generic;
using UnityEngine;

namespace Babybus.Evo.InformationSave
{
    public class TransformInfo : MonoBehaviour
    {
        public class Information
        {
            public string name;
            public Vector3 position;
            public Vector3 eulerAngles;
            public Vector3 localScale = Vector3.one;
        }

        /// <summary>The placements the art stored; none here.</summary>
        internal List<Information> informations = new List<Information>();
    }

    public class LocalTransformInfo : MonoBehaviour
    {
        public class Information
        {
            public string name;
            public Vector3 localPosition;
            public Vector3 localEulerAngles;
            public Vector3 localScale = Vector3.one;
        }

        /// <summary>The placements the art stored; none here.</summary>
        internal List<Information> informations = new List<Information>();
    }

    public class RectTransformInfo : MonoBehaviour
    {
        public class Information
        {
            public string name;
            public Vector2 anchorPosition;
            public Vector2 sizeDelta;
            public Vector3 eulerAngles;
            public Vector3 localScale = Vector3.one;
        }

        /// <summary>The placements the art stored; none here.</summary>
        internal List<Information> informations = new List<Information>();
    }

    public class LocalPositionEulerAngles : MonoBehaviour
    {
        public class Information
        {
            public string name;
            public Vector3 localPosition;
            public Vector3 localEulerAngles;
        }

        /// <summary>The placements the art stored; none here.</summary>
        internal List<Information> informations = new List<Information>();
    }

    public class LocalPosition : MonoBehaviour
    {
        public class Information
        {
            public string name;
            public Vector3 localPosition;
        }

        /// <summary>The placements the art stored; none here.</summary>
        internal List<Information> informations = new List<Information>();
    }

    public class CameraInfo : MonoBehaviour
    {
        public class Information
        {
            public string name;
            public Vector3 position;
            public Vector3 eulerAngles;
            public float orthographicSize;
            public float fieldOfView;
        }

        /// <summary>The placements the art stored; none here.</summary>
        internal List<Information> informations = new List<Information>();
    }

    public static class TransformInfoExtension
    {
        static void Missing(Component c, string kind, string infoName)
        {
            Debug.Log($"[InformationSave] {c.name}: no {kind} '{infoName}', using its current values");
        }

        public static TransformInfo.Information GetTransformInformation(this Component c, string infoName)
        {
            var info = c.GetComponent<TransformInfo>()?.informations.Find(i => i.name == infoName);
            if (info != null)
            {
                return info;
            }
            Missing(c, "transform info", infoName);
            var t = c.transform;
            return new TransformInfo.Information { name = infoName, position = t.position, eulerAngles = t.eulerAngles, localScale = t.localScale };
        }

        public static void SetTransformInfo(this Component c, string infoName)
        {
            var info = GetTransformInformation(c, infoName);
            c.transform.position = info.position;
            c.transform.eulerAngles = info.eulerAngles;
            c.transform.localScale = info.localScale;
        }

        public static LocalTransformInfo.Information GetLocalTransformInformation(this Component c, string infoName)
        {
            var info = c.GetComponent<LocalTransformInfo>()?.informations.Find(i => i.name == infoName);
            if (info != null)
            {
                return info;
            }
            Missing(c, "local transform info", infoName);
            var t = c.transform;
            return new LocalTransformInfo.Information { name = infoName, localPosition = t.localPosition, localEulerAngles = t.localEulerAngles, localScale = t.localScale };
        }

        public static void SetLocalTransformInfo(this Component c, string infoName)
        {
            var info = GetLocalTransformInformation(c, infoName);
            c.transform.localPosition = info.localPosition;
            c.transform.localEulerAngles = info.localEulerAngles;
            c.transform.localScale = info.localScale;
        }

        public static RectTransformInfo.Information GetRectTransformInformation(this Component c, string infoName)
        {
            var info = c.GetComponent<RectTransformInfo>()?.informations.Find(i => i.name == infoName);
            if (info != null)
            {
                return info;
            }
            Missing(c, "rect transform info", infoName);
            var rt = c.transform as RectTransform;
            return new RectTransformInfo.Information
            {
                name = infoName,
                anchorPosition = rt != null ? rt.anchoredPosition : Vector2.zero,
                sizeDelta = rt != null ? rt.sizeDelta : Vector2.zero,
                eulerAngles = c.transform.eulerAngles,
                localScale = c.transform.localScale,
            };
        }

        public static void SetRectTransformInfo(this Component c, string infoName)
        {
            var info = GetRectTransformInformation(c, infoName);
            if (c.transform is RectTransform rt)
            {
                rt.anchoredPosition = info.anchorPosition;
                rt.sizeDelta = info.sizeDelta;
            }
            c.transform.eulerAngles = info.eulerAngles;
            c.transform.localScale = info.localScale;
        }

        public static LocalPositionEulerAngles.Information GetLocalPositionEulerAnglesInformation(this Component c, string infoName)
        {
            var info = c.GetComponent<LocalPositionEulerAngles>()?.informations.Find(i => i.name == infoName);
            if (info != null)
            {
                return info;
            }
            Missing(c, "local position and angles", infoName);
            return new LocalPositionEulerAngles.Information { name = infoName, localPosition = c.transform.localPosition, localEulerAngles = c.transform.localEulerAngles };
        }

        /// <summary>The saved local position of that name; the object's current one when there is none.</summary>
        public static Vector3 GetLocalPosition(this Component c, string infoName)
        {
            var info = c.GetComponent<LocalPosition>()?.informations.Find(i => i.name == infoName);
            if (info == null)
            {
                Missing(c, "local position", infoName);
                return c.transform.localPosition;
            }
            return info.localPosition;
        }

        public static void SetLocalPosition(this Component c, string infoName)
        {
            var info = c.GetComponent<LocalPosition>()?.informations.Find(i => i.name == infoName);
            if (info == null)
            {
                Missing(c, "local position", infoName);
                return;
            }
            c.transform.localPosition = info.localPosition;
        }
    }

    public static class CameraInfoExtension
    {
        public static CameraInfo.Information GetCameraInformation(this Component c, string infoName)
        {
            var info = c.GetComponent<CameraInfo>()?.informations.Find(i => i.name == infoName);
            if (info != null)
            {
                return info;
            }
            Debug.Log($"[InformationSave] {c.name}: no camera info '{infoName}', using its current values");
            var camera = c.GetComponent<Camera>();
            return new CameraInfo.Information
            {
                name = infoName,
                position = c.transform.position,
                eulerAngles = c.transform.eulerAngles,
                orthographicSize = camera != null ? camera.orthographicSize : 5f,
                fieldOfView = camera != null ? camera.fieldOfView : 60f,
            };
        }
    }
}
