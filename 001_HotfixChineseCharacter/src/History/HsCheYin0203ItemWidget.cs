/*
 * Holds the net copy for one answer item and puts it back to its first local pose whenever the
 * item is shown, undoing the catch tweens.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCheYin0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform NetTran { get; private set; }

        private Vector3 _oriLoNetPos;

        private Vector3 _oriLoNetEulerAngle;

        private Vector3 _oriLoNetScale;

        protected HsCheYin0203ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            NetTran = item;
            _oriLoNetPos = NetTran.localPosition;
            _oriLoNetEulerAngle = NetTran.localEulerAngles;
            _oriLoNetScale = NetTran.localScale;
            // Points the base class's _shakeTran at the net, so the base widget's shake applies to
            // it.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // This needs SetItem to have run first. It restores the pose that SetItem recorded.
            NetTran.localPosition = _oriLoNetPos;
            NetTran.localEulerAngles = _oriLoNetEulerAngle;
            NetTran.localScale = _oriLoNetScale;
            base.ShowItem();
        }
    }
}
