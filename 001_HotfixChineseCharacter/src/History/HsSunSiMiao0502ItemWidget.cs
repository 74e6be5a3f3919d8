/*
 * Owns the hammer model attached to one answer item. SetItem places it at a fixed local pose and
 * records that pose. HammerMoveTo tweens it to a target pose under a temporary parent, then
 * returns it to the widget at zero scale, which hides it. ShowItem restores the recorded pose.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0502ItemWidget : HsGameItemBaseWidget
    {
        public Transform Hammer { get; private set; }

        protected HsSunSiMiao0502ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Hammer = item;
            item.localPosition = new Vector3(-10, -12, -5);
            item.localEulerAngles = new Vector3(0, 155, 45);
            item.localScale = Vector3.one * 350;
            // The pose is captured after the fixed placement, so ShowItem resets to these exact
            // values.
            _hammerOriScale = Hammer.localScale;
            _hammerOriPos = Hammer.localPosition;
            _hammerOriRot = Hammer.localEulerAngles;
            // Points the base class's _shakeTran at the hammer.
            _shakeTran = item;
        }
        private Vector3 _hammerOriScale;
        private Vector3 _hammerOriPos;
        private Vector3 _hammerOriRot;

        public override void ShowItem()
        {
            Hammer.localScale = _hammerOriScale;
            Hammer.localPosition = _hammerOriPos;
            Hammer.localEulerAngles = _hammerOriRot;
            base.ShowItem();
        }
        public void HammerMoveTo(Transform endPoint, Transform tempParent, Action callback)
        {
            Hammer.SetParent(tempParent);
            // Scale, rotation and move all last 0.5 s; only the move carries OnComplete, so the
            // callback fires when all three finish together.
            Hammer.DOScale(endPoint.localScale, 0.5f).SetLink(Hammer.gameObject);
            Hammer.DOLocalRotate(endPoint.localEulerAngles, 0.5f).SetLink(Hammer.gameObject);
            Hammer.DOLocalMove(endPoint.localPosition, 0.5f).SetLink(Hammer.gameObject).OnComplete(() =>
            {
                // SetParent keeps world position here; the zero scale hides the hammer until
                // ShowItem restores it.
                Hammer.SetParent(transform);
                Hammer.localScale = Vector3.zero;
                callback?.Invoke();
            });
        }
    }
}
