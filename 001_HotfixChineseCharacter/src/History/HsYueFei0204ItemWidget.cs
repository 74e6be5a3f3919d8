/*
 * Holds this item's brush copy, sets it to a fixed local pose and records that pose. ShowItem
 * reactivates the copy and restores the recorded pose. This undoes the block's tween and hide from
 * a right answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }

        private Vector3 _oriLoEffectPos;
        private Vector3 _oriLoEffectAngle;
        private Vector3 _oriLoEffectScale;

        protected HsYueFei0204ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(-81f, -64f, 200f);
            item.localEulerAngles = new Vector3(42f, 90f, -5f);
            item.localScale = new Vector3(448f, 448f, -448f);
            // Recorded after the assignments above, so ShowItem restores exactly this pose.
            _oriLoEffectAngle = Effect.localEulerAngles;
            _oriLoEffectPos = Effect.localPosition;
            _oriLoEffectScale = Effect.localScale;
            // Makes the brush copy the transform used for the base widget's shake.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            Effect.localEulerAngles = _oriLoEffectAngle;
            Effect.localPosition = _oriLoEffectPos;
            Effect.localScale = _oriLoEffectScale;
            base.ShowItem();
        }
    }
}
