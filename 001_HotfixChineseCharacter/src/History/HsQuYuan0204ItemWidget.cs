/*
 * Places a stone model under an item with a fixed pose and size, and shows it again with the item.
 */
namespace Hotfix.ChineseCharacter.History
{
    using UnityEngine;

    public class HsQuYuan0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }

        protected HsQuYuan0204ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            this.Effect = item;
            item.localPosition = Vector3.zero;
            item.localEulerAngles = new Vector3(0f, 180f, 0f);
            item.localScale = Vector3.one * 336f;
            // The stone is also the transform the base class shakes.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Reactivates the stone that the block hides after a right answer.
            this.Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
