/*
 * A pooled floor item tied to one grid cell, which pops in and out by tweening its scale.
 * InitFinder records the original parent so that ResetItem can return the item there with zero
 * local position and unit scale, and clear its cell. Hide can snap or animate, and can also
 * recycle the item. isShowing tracks the requested state rather than the state after the animation
 * finishes.
 */
using UnityEngine;
using XPI;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8
{
	public class ItemOnFloor : ItemInPoolBaseWidget
	{
        public bool isShowing;
        public CellItem cell;

        public void SetPos(Vector3 p)
        {
            Item.position = p;
            // Placing an item also collapses it to zero scale, so it stays invisible until Show.
            Item.localScale = Vector3.zero;
        }

        public void SetCell(CellItem cells)
        {
            cell = cells;
        }

        public override void ResetItem()
        {
            base.ResetItem();

            Item.SetParent(OriParent);

            Item.localPosition = Vector3.zero;
            Item.localScale = Vector3.one;

            cell = null;
        }

        public void Hide(bool isSnap = false, bool isRecycle = false)
        {
            if (isSnap)
            {
                if (isRecycle)
                    Recycle();
                else
                    Item.localScale = Vector3.zero;
            }
            else
            {
                // When recycling is requested, it happens only after the 0.3 s shrink completes
                // and only if the GameObject still exists.
                Item.DOScale(0, 0.3f).SetLink(gameObject).OnComplete(() =>
                {
                    if (isRecycle)
                        if (null != gameObject)
                            Recycle();
                });
            }

            // The flag is cleared at once, even while the shrink animation is still running.
            isShowing = false;
        }

        public void Show(bool isSnap = false)
        {
            if (isSnap)
                Item.localScale = Vector3.one;
            else
            {
                // Scale is forced to zero first, so every animated show grows from nothing to unit
                // scale.
                Item.localScale = Vector3.zero;
                Item.DOScale(1, 0.3f).SetLink(gameObject);
            }

            isShowing = true;
        }

        public Transform Item { get; private set; }
        public Transform OriParent { get; private set; }
        public int type = 2;
		#region override

		protected ItemOnFloor(Transform transform) : base(transform)
		{

		}

		protected override void InitFinder()
		{
			base.InitFinder();

			Item = transform;
			// The parent is captured once at lookup time and is the one ResetItem later restores.
			OriParent = transform.parent;
		}

        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
