/*
 * Holds the shell copy the block creates under this item and places it at a fixed local pose,
 * whose values are then saved. The block moves, turns and scales this copy, finally to zero, on a
 * correct answer. ShowItem therefore restores the saved pose before calling the base.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0403ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        private Vector3 _oriRot;

        public Transform Effect { get; private set; }

        protected HsQiJiGuang0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(0f, 0f,64f);
            item.localEulerAngles = new Vector3(0f, 180f, -27.7f);
            item.localScale = Vector3.one*420f;
            // The saved values are read after they are set above, so they always equal that fixed
            // pose.
            _oriPos = Effect.localPosition;
            _oriScale = Effect.localScale;
            _oriRot = Effect.localEulerAngles;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.localScale = _oriScale;
            Effect.localPosition = _oriPos;
            Effect.localEulerAngles = _oriRot;
            base.ShowItem();
        }
    }
}
