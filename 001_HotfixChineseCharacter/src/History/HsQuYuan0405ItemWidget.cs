/*
 * Holds the bowl model of one slot for the 0405 round and its rice child. SetItem gives the bowl a
 * fixed local pose and records its position, scale and world rotation, along with the rice scale.
 * ShowItem restores all four, undoing the move, rotation and emptying done during the pour.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0405ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        public Transform Rice { get; private set; }

        private Vector3 _oriRiceScle;
        private Vector3 _oriPos;
        private Vector3 _oriSca;
        private Quaternion _oriRot;

        protected HsQuYuan0405ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            // Rice is null if the model has no child with that name, and the scale capture below
            // then throws.
            Rice = item.Find("米");
            item.localPosition = new Vector3(0, -91f, 0);
            item.localEulerAngles = new Vector3(0, 180f, 0);
            item.localScale = new Vector3(784f, 784f, 1f);
            _oriPos = Effect.localPosition;
            _oriSca = Effect.localScale;
            // World rotation is stored here, matching the world rotation the pour tween changes,
            // and ShowItem restores it the same way.
            _oriRot = Effect.rotation;
            _oriRiceScle = Rice.localScale;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.localPosition = _oriPos;
            Effect.rotation = _oriRot;
            Effect.localScale = _oriSca;
            Rice.localScale = _oriRiceScle;
            base.ShowItem();
        }
    }
}
