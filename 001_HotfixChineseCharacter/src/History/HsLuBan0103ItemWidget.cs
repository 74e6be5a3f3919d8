/*
 * Widget that carries a herb instance. SetItem records the instance's reset pose so that ShowItem
 * can restore it after the block moves and shrinks the herb.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0103ItemWidget : HsGameItemBaseWidget
    {
        public Transform EffectObj { get; private set; }

        private Vector3 _oriScle;
        private Vector3 _oriPos;

        protected HsLuBan0103ItemWidget(Transform transform) : base(transform)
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
            // The base field gets the herb instance rather than the widget root.
            _shakeTran = item;


        }

        public override void ShowItem()
        {
            // Position and scale are put back, but rotation is not.
            EffectObj.localPosition = _oriPos;
            EffectObj.localScale = _oriScle;
            EffectObj.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
