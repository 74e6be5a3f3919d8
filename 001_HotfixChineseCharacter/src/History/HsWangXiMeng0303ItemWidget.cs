/*
 * Item widget that carries its own book object: SetItem poses it relative to the widget and makes
 * it the shake target, and ShowItem shows it again along with the widget.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        protected HsWangXiMeng0303ItemWidget(Transform transform) : base(transform) { }

        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(30.9f, -60, -29.8f);
            item.localEulerAngles = new Vector3(6.7f, 208, -16.4f);
            item.localScale = Vector3.one * 327.6f;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            // Effect is set only by SetItem, so SetItem must run before this.
            Effect.gameObject.SetActive(true);
        }
    }
}
