/*
 * Holds the tool copy that the block places under an item. SetItem caches the copy's Animator and
 * starting local position, and ShowItem undoes the block's move and hide so the item can be shown
 * again.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0503ItemWidget : HsGameItemBaseWidget
    {
        public Animator ToolAnimator { get; private set; }
        private Vector3 _toolOriginalPosition;

        protected HsXuXiaKe0503ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            ToolAnimator = item.GetComponentInChildren<Animator>();
            item.localPosition = Vector3.zero;
            // This is recorded after the copy is centred, because the block tweens the Animator's
            // object away and ShowItem puts it back at this spot.
            _toolOriginalPosition = ToolAnimator.transform.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            if (ToolAnimator != null)
            {
                ToolAnimator.gameObject.SetActive(true);
                ToolAnimator.transform.localPosition = _toolOriginalPosition;
            }

            base.ShowItem();
        }
    }
}
