/*
 * Item widget that carries a ladle model, which is shown again with the item and posed by SetItem.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform WineSpoon { get; private set; }
        protected HsLiBai0303ItemWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowItem()
        {
            WineSpoon.gameObject.SetActive(true);
            base.ShowItem();
        }

        public void SetItem(Transform item)
        {
            WineSpoon = item;
            // The fixed local pose and the 350 scale fit the ladle copy inside the item. It also
            // becomes the transform the base shake moves.
            item.localPosition = new Vector3(-79, -65, 101.1f);
            item.localEulerAngles = new Vector3(25, 180, 25);
            item.localScale = Vector3.one * 350;
            _shakeTran = item;
        }
    }
}
