// Stand-in for the engine's Sprite: a rectangle of a texture with a pivot and a pixels-per-unit scale.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        // In pixels from the rect's bottom left corner.
        Vector2 _pivot;
        public float pixelsPerUnit => 100f;

        /// <summary>The sprite's extent in world units around its pivot.</summary>
        internal Bounds Bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                var center = new Vector3((rect.width * 0.5f - _pivot.x) / pixelsPerUnit, (rect.height * 0.5f - _pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        /// <summary>pivot is given as a fraction of the rect, as the engine takes it; 100 pixels a unit.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                name = texture != null ? texture.name : "",
                texture = texture,
                rect = rect,
                _pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height)
            };
        }
    }
}
