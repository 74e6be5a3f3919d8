/*
 * A pooled board item that sits on a cell and appears or disappears by scaling, with isShowing
 * recording its state. When reset for the pool it returns under the parent it had when first
 * looked up, with zero local position and full scale, and its cell is cleared.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
    public partial class ItemOnFloor : ItemInPoolBaseWidget
    {
        public Transform Item { get; private set; }
        public Transform OriParent { get; private set; }
        public int type = 6;
        public bool isShowing;
        
        public CellItem cell;
        /// <summary>
        /// SetPos moves the item and sets its scale to zero, so it stays invisible until Show is
        /// called.
        /// </summary>
        public void SetPos(Vector3 p)
        {
            Item.position = p;
            Item.localScale = Vector3.zero;
        }

        public void SetCell(CellItem cell)
        {
            this.cell = cell;
        }
     
        public override void ResetItem()
        {
            base.ResetItem();
            Item.SetParent(OriParent);
            Item.localPosition = Vector3.zero;
            Item.localScale = Vector3.one;
            cell = null;
        }

        /// <summary>
        /// With isSnap the change happens at once; otherwise the item shrinks over 0.3 s. With
        /// isRecycle it also returns to the pool, after the tween when animated. isShowing becomes
        /// false immediately, even while the shrink is still running.
        /// </summary>
        public void Hide(bool isSnap = false, bool isRecycle = false)
        {
            if (isSnap)
            {
                if (isRecycle) Recycle();
                else Item.localScale = Vector3.zero;
            }
            else
            {
                Item.DOScale(0f, 0.3f).OnComplete(() =>
                {
                    if (isRecycle)
                    {
                        if (gameObject) Recycle();
                    }
                }).SetLink(gameObject);
            }

            isShowing = false;
        }
        
        public void Show(bool isSnap = false)
        {
            if (isSnap)
            {
                Item.localScale = Vector3.one;
            }
            else
            {
                Item.localScale = Vector3.zero;
                Item.DOScale(1f, 0.3f).SetLink(gameObject);
            }

            isShowing = true;
        }

        protected ItemOnFloor(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Item = transform;
            OriParent = transform.parent;
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
