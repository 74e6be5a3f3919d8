/*
 * Item widget that holds the shell object given by the block. It places the shell at a fixed local
 * offset, rotation and scale, uses it as the shake target, and shows it again whenever the item is
 * shown.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0205ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }

        protected HsZhengHe0205ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(-2f, -24f, 0);
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 392f;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
