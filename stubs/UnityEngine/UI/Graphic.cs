// Stand-in for the engine's Graphic and MaskableGraphic: colour, material and raycast settings are kept; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material _defaultMaterial;

        Color _color = Color.white;
        Material _material;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        /// <summary>The material set, else the one default UI material all graphics share.</summary>
        public virtual Material material
        {
            get => _material ?? (_defaultMaterial ?? (_defaultMaterial = new Material(Shader.Find("UI/Default"))));
            set => _material = value;
        }

        public virtual Texture mainTexture => null;

        public virtual bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>Sizes the rect to the art; the art has no size here, so nothing changes.</summary>
        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }
}
