/*
 * Pairs an answer item with a 2D book copy and a 3D scene book. It remembers the 3D book's
 * starting local pose so that showing the item again undoes the block's flight.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform Book3dTran { get; private set; }
        public Transform BookUITran { get; private set; }
        private Vector3 _oriLoBook3dPos;
        private Vector3 _oriLoBook3dEuler;
        private Vector3 _oriLoBook3dScale;

        protected HsCaoChong0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetBook(Transform book3d, Transform bookUI)
        {
            Book3dTran = book3d;
            BookUITran = bookUI;
            // Fixed local pose and a 350x scale for the prefab copy under the item.
            bookUI.localPosition = new Vector3(-7.47348f, -3.7f, 12.4258f);
            bookUI.localEulerAngles = new Vector3(41.775f, 122.072f, -37.076f);
            bookUI.localScale = Vector3.one * 350;
            // These values are captured before any flight, because OnAnswerRight moves the 3D
            // book.
            _oriLoBook3dPos = Book3dTran.localPosition;
            _oriLoBook3dEuler = Book3dTran.localEulerAngles;
            _oriLoBook3dScale = Book3dTran.localScale;
            // Points the base shake at the 2D copy.
            _shakeTran = bookUI;
        }

        public override void ShowItem()
        {
            // Needs SetBook to have run first; otherwise BookUITran is null here.
            BookUITran.gameObject.SetActive(true);
            Book3dTran.localPosition = _oriLoBook3dPos;
            Book3dTran.localEulerAngles = _oriLoBook3dEuler;
            Book3dTran.localScale = _oriLoBook3dScale;
            base.ShowItem();
        }
    }
}
