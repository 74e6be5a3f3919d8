/*
 * Wraps the prefab copy attached by the block as Effect. SetItem fixes its local pose and records
 * it, and ShowItem restores that pose and re-enables it after a right answer moved and hid it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }

        private Vector3 _oriPos;
        private Vector3 _oriAngle;

        protected HsWangXiMeng0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(4.7f, 7.6f, -41.7f);
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 1.4f;
            _oriAngle = Effect.localEulerAngles;
            _oriPos = Effect.localPosition;
            // The same transform is also stored in the base class's _shakeTran.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            Effect.localEulerAngles = _oriAngle;
            Effect.localPosition = _oriPos;
            base.ShowItem();
        }
    }
}
