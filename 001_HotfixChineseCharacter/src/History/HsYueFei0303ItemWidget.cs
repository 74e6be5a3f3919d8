/*
 * Holds the cart model placed in one answer slot. SetItem must be called before ShowItem, which
 * turns the cart back on after the block hid it on a correct answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        protected HsYueFei0303ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(-16f, -18, 50);
            item.localEulerAngles = new Vector3(25, 135, -20);
            item.localScale = Vector3.one * 78.4f;
            // Makes the base shake act on the cart model.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
