/*
 * Holds the prefab copy attached to an answer widget, resets its local transform and records the
 * position and scale. ShowItem restores these values after the block's answer tweens have moved
 * and shrunk the copy, then shows it again. The copy also serves as the widget's shake target.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform EffectObj { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        protected HsQuYuan0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            EffectObj = item;
            item.localPosition = Vector3.zero;
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 1.4f;
            _oriScle = EffectObj.localScale;
            _oriPos = EffectObj.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            EffectObj.localPosition = _oriPos;
            EffectObj.localScale = _oriScle;
            EffectObj.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
