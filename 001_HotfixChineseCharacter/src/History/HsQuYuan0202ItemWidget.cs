/*
 * Holds the brick model placed under an item, sets its fixed pose and size, and shows it again
 * whenever the item is shown.
 */
namespace Hotfix.ChineseCharacter.History
{
    using Cysharp.Threading.Tasks;
    using UnityEngine;

    public class HsQuYuan0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }

        protected HsQuYuan0202ItemWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowItem()
        {
            // Reactivates the model that the block hides when the answer is right.
            this.Effect.gameObject.SetActive(true);
            base.ShowItem();
        }

        public void SetItem(Transform item)
        {
            this.Effect = item;
            item.localPosition = new Vector3(0, -25.7f, 114f);
            item.localEulerAngles = new Vector3(-35, 40f, -25f);
            item.localScale = Vector3.one * 126f;
            // The model itself becomes the transform the base class shakes.
            _shakeTran = item;
        }
    }
}
