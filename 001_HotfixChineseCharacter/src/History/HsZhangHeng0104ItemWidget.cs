/*
 * Wraps a right-answer item that carries a hammer model. SetItem poses the hammer and records that
 * pose, and ShowItem restores it. HammerMoveTo flies the hammer to a target and then hides it by
 * zeroing its scale.
 */
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0104ItemWidget:HsGameItemBaseWidget
    {
        public Transform Hammer { get; private set; }
        
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Vector3 _oriRot;

        protected HsZhangHeng0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Hammer = item;
            item.localPosition = new Vector3(25, -35, 0);
            item.localEulerAngles = new Vector3(0, 0, 45);
            item.localScale = Vector3.one * 350;

            // This recorded pose is what ShowItem restores after a flight has moved and shrunk the
            // hammer.
            _oriScle = Hammer.localScale;
            _oriPos = Hammer.localPosition;
            _oriRot = Hammer.localEulerAngles;
            
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Hammer.localPosition = _oriPos;
            Hammer.localScale = _oriScle;
            Hammer.localEulerAngles = _oriRot;
            base.ShowItem();
        }

        public void HammerMoveTo(Transform targetPoint, Transform tempParent, System.Action callback)
        {
            // The caller passes the target's own parent as tempParent, so tweening localScale
            // toward targetPoint.localScale compares scales in the same space.
            Hammer.transform.SetParent(tempParent);
            Hammer.DORotate(targetPoint.eulerAngles, 0.5f).SetLink((Hammer.gameObject));
            Hammer.DOScale(targetPoint.localScale, 0.5f).SetLink((Hammer.gameObject));
            Hammer.DOMove(targetPoint.position, 0.5f).SetLink((Hammer.gameObject)).OnComplete(() =>
            {
                // Back under the widget, zero scale keeps the hammer invisible until ShowItem
                // restores it.
                Hammer.SetParent(transform);
                Hammer.localScale = Vector3.zero;
                callback?.Invoke();
            });
        }
    }
}
