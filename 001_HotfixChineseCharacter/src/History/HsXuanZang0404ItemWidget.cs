/*
 * Wraps one item's book model: SetItem places and sizes it, records that pose, then hides it at
 * zero scale; ShowItem restores the pose before the base class shows the item.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuanZang0404ItemWidget:HsGameItemBaseWidget
    {
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        public Transform Book { get; private set; }
        protected HsXuanZang0404ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Book = item;
            item.localPosition = new Vector3(60,-23,100);
            item.localEulerAngles = new Vector3(0, 180, 0);
            item.localScale = Vector3.one * 588;
            _oriScle = Book.localScale;
            _oriPos = Book.localPosition;
            // The pose is recorded before scale is zeroed, so ShowItem brings back the full 588
            // scale. _shakeTran points the base shake at the book.
            Book.localScale = Vector3.zero;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Book.localPosition = _oriPos;
            Book.localScale = _oriScle;
            base.ShowItem();
        }
    }
}
