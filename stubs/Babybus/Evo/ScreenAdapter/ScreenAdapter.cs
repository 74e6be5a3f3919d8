// Stand-in for the platform's screen adapter: the screen is the engine's fixed one, so the adapters
// keep plain values and the safe area is the whole screen.
using System;
using UnityEngine;

namespace Babybus.Evo.ScreenAdapter
{
    /// <summary>How a position limit or layout is measured against the screen.</summary>
    public enum ScreenAdapterType
    {
        NULL, None, Normal, Width, ToWidth, Scale, Screen, RoundInScreen, UI, UIOperationArea,
        Left, Center, Bottom, BottomLeft,
    }

    /// <summary>Fits a camera to the screen's aspect; the stand-in screen never changes, so it keeps the camera as set.</summary>
    public class CameraScreenAdapter : MonoBehaviour
    {
        public void CheckScale(int width, int height)
        {
            Debug.Log($"[CameraScreenAdapter] {name}: CheckScale({width}x{height}), camera kept as set");
        }
    }

    public class CameraScreenAdapterV2 : MonoBehaviour
    {
        /// <summary>The orthographic size the camera was designed for.</summary>
        public float defaultSize;

        public void CheckScaleApplyFOV(float fov)
        {
            Debug.Log($"[CameraScreenAdapterV2] {name}: CheckScaleApplyFOV({fov}), camera kept as set");
        }

        public void CheckScaleApplyOrthographicSize(float size)
        {
            Debug.Log($"[CameraScreenAdapterV2] {name}: CheckScaleApplyOrthographicSize({size}), camera kept as set");
        }
    }

    /// <summary>A UI container kept inside the screen's safe area.</summary>
    public class SafeAreaAdaptiveContainer : MonoBehaviour
    {
        public bool autoResize = true;

        public event Action OnSafeAreaChange;

        public bool IsContainerReady => true;

        /// <summary>The safe area in screen pixels: the whole stand-in screen.</summary>
        public Rect GetScaledSafeArea() => UnityEngine.Screen.safeArea;

        /// <summary>Fits the container's rect to the safe area (in screen pixels) and tells the listeners.</summary>
        public void MakeSafeArea(Rect safeArea, float aspect, bool isHighAspect)
        {
            if (transform is RectTransform rt)
            {
                float w = UnityEngine.Screen.width, h = UnityEngine.Screen.height;
                rt.anchorMin = new Vector2(safeArea.xMin / w, safeArea.yMin / h);
                rt.anchorMax = new Vector2(safeArea.xMax / w, safeArea.yMax / h);
                rt.offsetMin = Vector2.zero;
                rt.offsetMax = Vector2.zero;
            }
            OnSafeAreaChange?.Invoke();
        }
    }
}
