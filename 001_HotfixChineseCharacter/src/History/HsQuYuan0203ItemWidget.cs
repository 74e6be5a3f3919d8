/*
 * Holds a stone model under an item, gives it a fixed pose and size, and reactivates it whenever
 * the item is shown.
 */
namespace Hotfix.ChineseCharacter.History
{
    using UnityEngine;

    public class HsQuYuan0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }

        protected HsQuYuan0203ItemWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowItem()
        {
            this.Effect.gameObject.SetActive(true);
            base.ShowItem();
        }

        public void SetItem(Transform item)
        {
            this.Effect = item;
            item.localPosition = new Vector3(0f, 0, 0);
            // Turned half a turn around y and scaled 336 times, with no offset from the item.
            item.localEulerAngles = new Vector3(0f, 180f, 0f);
            item.localScale = Vector3.one * 336f;
            // The stone is also the transform the base class shakes.
            _shakeTran = item;
        }
    }
}
