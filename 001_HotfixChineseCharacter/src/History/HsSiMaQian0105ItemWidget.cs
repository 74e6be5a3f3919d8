/*
 * Binds the UI copy and the 3D object to one answer item, gives the UI copy a fixed local pose and
 * uses it as the shake target. SetItem records the UI scale and the 3D local position, and
 * ShowItem restores both before the base show, undoing the zero scale and the move done on a right
 * answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0105ItemWidget : HsGameItemBaseWidget
    {
        public Transform ZongUITran { get; private set; }
        public Transform Zong3dTran { get; private set; }
        private Vector3 _oriLoZongUIScale;
        private Vector3 _oriLoZong3dPos;
        protected HsSiMaQian0105ItemWidget(Transform transform) : base(transform)
        {

        }
        public void SetItem(Transform itemUI, Transform item3d)
        {
            ZongUITran = itemUI;
            Zong3dTran = item3d;
            itemUI.localPosition = new Vector3(5, 14, 0);
            itemUI.localEulerAngles = new Vector3(0, 180, 0);
            itemUI.localScale = 756 * Vector3.one;
            _oriLoZongUIScale = ZongUITran.localScale;
            _oriLoZong3dPos = Zong3dTran.localPosition;
            _shakeTran = itemUI;

        }

        public override void ShowItem()
        {
            ZongUITran.localScale = _oriLoZongUIScale;
            Zong3dTran.localPosition = _oriLoZong3dPos;
            base.ShowItem();
        }
    }
}
