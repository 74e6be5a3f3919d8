/*
 * Item widget that poses the axe instance passed to SetItem under itself, uses it as the shake
 * target, and turns it back on each time the item is shown.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0103ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }


        protected HsBiSheng0103ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(-50, -49, 0);
            item.localEulerAngles = new Vector3(0, 180, 40);
            item.localScale = Vector3.one * 252;
            _shakeTran = item;
        }
        
        public override void ShowItem()
        {
            // Effect is only set by SetItem.
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
