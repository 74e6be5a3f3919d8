/*
 * Wraps one answer item's prefab instance, pinning it to a fixed local pose and scale and
 * restoring that pose each time the item is shown again. This matters because the block scales
 * Effect to zero when it flies away.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Quaternion _oriRot;
        protected HsCaiLun0404ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            Effect.localPosition = new Vector3(-6, 7, 0);
            Effect.localEulerAngles = new Vector3(65, 90, -90);
            Effect.localScale = Vector3.one * 350;
            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;
            // World rotation is recorded here, while position and scale are local, and ShowItem
            // restores them the same way.
            _oriRot = Effect.rotation;
            // The prefab instance also becomes the transform the base widget shakes.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;
            Effect.rotation = _oriRot;
            base.ShowItem();
        }
    }
}
