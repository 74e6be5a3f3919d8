/*
 * SetItem snaps a fruit clone onto the widget at scale 1.4, takes its first child as Fruits and
 * records that child's local position and scale. ShowItem restores both after a right answer has
 * moved and shrunk it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0503ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriPos, _oriScale;

        public Transform Fruits { get; private set; }
        
        protected HsCangJie0503ItemWidget(Transform transform) : base(transform)
        { }

        public void SetItem(Transform item)
        {
            Fruits = item.GetChild(0);
            item.localPosition = Vector3.zero;
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 1.4f;
            _oriPos = Fruits.localPosition;
            _oriScale = Fruits.localScale;
            // The whole clone, not only Fruits, is the shake target.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            Fruits.localPosition = _oriPos;
            Fruits.localScale = _oriScale;
        }
    }
}
