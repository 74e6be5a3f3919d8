/*
 * Answer item that wraps a fruit model given by SetItem. It records the model's start pose (local
 * origin, scale 1.4) and hands the model to the base class's _shakeTran. ShowItem restores that
 * pose and reactivates the model, undoing the shrink, move and hide done by the block on a correct
 * answer.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0304ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;

        protected HsFengHuang0304ItemWidget(Transform transform) : base(transform)
        {

        }

        public void SetItem(Transform item)
        {
            Effect = item;

            Effect.localPosition = Vector3.zero;
            Effect.localEulerAngles = Vector3.zero;
            Effect.localScale = Vector3.one * 1.4f;

            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;

            _shakeTran = item;
        }

        public override void ShowItem()
        {
            base.ShowItem();

            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;

            Effect.gameObject.SetActive(true);
        }
    }
}
