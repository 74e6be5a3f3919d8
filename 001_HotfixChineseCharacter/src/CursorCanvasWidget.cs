/*
 * Mirrors a cursor image by flipping the signs of its scale axes according to a change type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class CursorCanvasWidget : BaseWidget
    {        
        public const string AB = "_com/prefab/cursorcanvas.prefab";

        public GameObject Center { get; private set; }
        public GameObject Cursor { get; private set; }
        public Image Cursor_Image { get; private set; }

        protected CursorCanvasWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Cursor = BaseView.FindObject("Center/Cursor", transform);
            Cursor_Image = Cursor.GetComponent<Image>();
        }

        /// <summary>
        /// With scale (1,1,1): Horizontal gives (-1,1,1), Vertical gives (1,-1,1), and UTurn gives
        /// (-1,-1,1), which looks like a 180-degree turn. None applies scale unchanged. Any other
        /// value leaves the cursor as it was.
        /// </summary>
        public void ChangeCursor(TelevisionCursorGlobal.CursorChangeType type, Vector3 scale)
        {
            switch (type)
            {
                case TelevisionCursorGlobal.CursorChangeType.Horizontal:
                    Cursor.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
                    break;
                case TelevisionCursorGlobal.CursorChangeType.Vertical:
                    Cursor.transform.localScale = new Vector3(scale.x, -scale.y, scale.z);
                    break;
                case TelevisionCursorGlobal.CursorChangeType.UTurn:
                    Cursor.transform.localScale = new Vector3(-scale.x, -scale.y, scale.z);
                    break;
                case TelevisionCursorGlobal.CursorChangeType.None:
                    Cursor.transform.localScale = scale;
                    break;
            }
        }
    }
}
