/*
 * Item widget that carries a stone model, placed at a fixed offset and scale under the item and
 * used as the transform that shakes.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0503ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone { get; private set; }

        protected HsSiMaGuang0503ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Stone = item;
            item.localPosition = new Vector3(0, 8, 0);
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 350;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // The block hides the stone on a correct answer, so it is shown again here before the
            // base show runs.
            Stone.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
