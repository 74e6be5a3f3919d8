// Stand-in for the engine's layout components: their settings are kept; there is no layout pass, so children keep the positions they were given.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();

        /// <summary>A copy made by Instantiate gets its own padding.</summary>
        internal override void OnCopied()
        {
            padding = new RectOffset { left = padding.left, right = padding.right, top = padding.top, bottom = padding.bottom };
        }
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public class ContentSizeFitter : UIBehaviour
    {
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode
        {
            WidthControlsHeight = 1,
            HeightControlsWidth = 2,
        }

        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get; set; } = 1f;
    }

    public static class LayoutRebuilder
    {
        /// <summary>There is no layout pass here: children keep the positions they were given.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
