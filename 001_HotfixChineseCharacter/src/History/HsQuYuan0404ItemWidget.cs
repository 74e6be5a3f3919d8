/*
 * Holds the cloned item model of one slot for the 0404 round. SetItem places the model at a fixed
 * local pose under the slot and records that pose. ShowItem restores the scale and position that
 * the flight into the bag changed.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        public GameObject Shadow { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        protected HsQuYuan0404ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            // Find returns null when the model has no child with that name, so such a model throws
            // here.
            Shadow = item.Find("影子").gameObject;
            item.localPosition = new Vector3(0, -91f, 0);
            item.localEulerAngles = new Vector3(0, 180f, 0);
            item.localScale = new Vector3(980f, 980f, 1f);
            // Captured after the fixed placement above, so ShowItem restores exactly these values.
            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.localScale = _oriScle;
            Effect.localPosition = _oriPos;
            base.ShowItem();
        }
    }
}
