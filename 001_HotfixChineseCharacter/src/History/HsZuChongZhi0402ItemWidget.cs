/*
 * Binds a box, its child book and the box's Animator, and stores the book's local pose. ShowItem
 * restores that pose after the book has been flown and rescaled. SetItem must run before ShowItem.
 * It also sets the base _shakeTran to the box, and _shakeVec3 to 0.1 on x and y.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform  BoxTran { get; private set; }
        public Transform  BookTran{ get; private set; }
        public Animator   BoxAnimator{ get; private set; }
        private Vector3 _oriLoBookPos;
        private Vector3 _oriLoBookEuler;
        private Vector3 _oriLoBookScale;

        protected HsZuChongZhi0402ItemWidget(Transform transform) : base(transform)
        {

        }
        public void SetItem(Transform item)
        {
            BoxTran = item;
            BookTran     = item.Find("书");
		    BoxAnimator  = item.GetComponent<Animator>();
            _oriLoBookPos = BookTran.localPosition;
            _oriLoBookEuler = BookTran.localEulerAngles;
            _oriLoBookScale = BookTran.localScale;
            _shakeTran     = item;
            _shakeVec3 = new Vector3(0.1f, 0.1f, 0);
        }

        public override void ShowItem()
        {
            BookTran.localPosition = _oriLoBookPos;
            BookTran.localEulerAngles = _oriLoBookEuler;
            BookTran.localScale = _oriLoBookScale;
            base.ShowItem();
        }
    }
}
