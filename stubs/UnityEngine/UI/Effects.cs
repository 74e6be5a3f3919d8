// Stand-in for the engine's Mask, Shadow/Outline effects and canvas raycaster: nothing is drawn or clipped.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour
    {
    }

    public class Shadow : UIBehaviour
    {
    }

    public class Outline : Shadow
    {
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>The canvas's camera; none for a screen-space overlay canvas.</summary>
        public override Camera eventCamera
        {
            get
            {
                var canvas = Canvas.Above(transform);
                return canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
            }
        }
    }
}
