// Stand-in for the engine's Canvas, CanvasGroup and CanvasRenderer: their settings are kept; nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool overrideSorting { get; set; }

        /// <summary>The nearest canvas at or above t (without making one on placeholder art).</summary>
        internal static Canvas Above(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponents<Canvas>();
                if (found.Length > 0)
                {
                    return found[0];
                }
            }
            return null;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float _alpha = 1f;

        public float alpha
        {
            get => _alpha;
            set => _alpha = Mathf.Clamp01(value);
        }

        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class CanvasRenderer : Component
    {
    }
}
