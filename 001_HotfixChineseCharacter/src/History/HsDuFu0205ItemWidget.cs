/*
 * Item widget that owns the herb instance its block creates, resets it to the widget origin at 1.4
 * scale, and makes it the shake target.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0205ItemWidget:HsGameItemBaseWidget
    {
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        public Transform EffectObj { get; private set; }

        protected HsDuFu0205ItemWidget(Transform transform) : base(transform)
        {
           
        }

        public void SetItem(Transform item)
        {
            EffectObj = item;
            item.localPosition = Vector3.zero;
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one*1.4f;
            _oriScle = EffectObj.localScale;
            _oriPos = EffectObj.localPosition;
            _shakeTran = item;
        }

        /// <summary>
        /// OnAnswerRight moves the herb and zeroes its scale, so showing the item again restores
        /// the stored local position and scale; SetItem must have run first.
        /// </summary>
        public override void ShowItem()
        {
            EffectObj.localPosition = _oriPos;
            EffectObj.localScale = _oriScle;
            EffectObj.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
