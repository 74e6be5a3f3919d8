/*
 * Item widget holding a straw transform that it places with fixed local values. MovetoTarget flies
 * the straw to a target and then resets it. The placement recorded in SetItem is restored both by
 * ShowItem and when the move completes.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Straw { get; private set; }

        protected HsSunBin0404ItemWidget(Transform transform) : base(transform)
        {
        }

        // 设置
        public void SetItem(Transform item)
        {
            this.Straw = item;
            item.localPosition = new Vector3(11f, -71f, 17.1f);
            item.localEulerAngles = new Vector3(0, 180, 0);
            item.localScale = new Vector3(175f, 211f, 168f);
            // The values are recorded after placement, so every reset returns to these fixed
            // values.
            _oriScle = Straw.localScale;
            _oriPos = Straw.localPosition;
            _oriRot = Straw.localEulerAngles;
            _shakeTran = item;
        }

        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Vector3 _oriRot;

        public override void ShowItem()
        {
            this.Straw.localPosition = _oriPos;
            this.Straw.localScale = _oriScle;
            this.Straw.gameObject.SetActive(true);
            base.ShowItem();
        }
        
        public void MovetoTarget(Transform target,Transform tempParent,Action callback)
        {
            // Reparenting first takes the straw out of this widget's hierarchy while the
            // world-space DOMove runs.
            Straw.SetParent(tempParent);
            Straw.DORotate(target.eulerAngles, 0.5f).SetLink(Straw.gameObject);
            // The target's local scale is enlarged by 1.4 and then applied under tempParent; for
            // example, a target scale of 1 gives 1.4.
            Straw.DOScale(target.localScale * 1.4f, 0.5f).SetLink(Straw.gameObject);
            Straw.DOMove(target.position, 0.5f)
                .SetLink(Straw.gameObject)
                .OnComplete(() =>
                {
                    // On completion the straw returns under this widget with its recorded local
                    // transform and is hidden before the callback runs, so ShowItem only has to
                    // re-enable it.
                    Straw.parent = transform;
                    Straw.localPosition = _oriPos;
                    Straw.localScale = _oriScle;
                    Straw.localEulerAngles = _oriRot;
                    Straw.gameObject.SetActive(false);
                    callback?.Invoke();
                });
        }
    }
}
