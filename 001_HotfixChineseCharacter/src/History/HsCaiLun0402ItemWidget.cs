/*
 * Wraps one answer item that carries a brush copy, fixes that copy's pose, and restores the pose
 * whenever the item is shown again after the block's fly-away tween.
 */
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform EffectObj { get; private set; }

        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Quaternion _oriRot;
        protected HsCaiLun0402ItemWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Sets a fixed local pose and scale, records it for ShowItem, and hands the copy to the
        /// inherited _shakeTran field. Must run before ShowItem, which reads EffectObj.
        /// </summary>
        public void SetItem(Transform item)
        {
            EffectObj = item;
            item.localPosition = new Vector3(25, -4, 21);
            item.localEulerAngles = new Vector3(12, 165, 40);
            item.localScale = Vector3.one * 448.00f;
            _oriScle = EffectObj.localScale;
            _oriPos = EffectObj.localPosition;
            // Stores the world rotation, which matches how ShowItem writes it back.
            _oriRot = EffectObj.rotation;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            EffectObj.localPosition = _oriPos;
            EffectObj.localScale = _oriScle;
            EffectObj.rotation = _oriRot;
            base.ShowItem();
        }
    }
}
