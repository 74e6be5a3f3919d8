/*
 * Item widget that holds a herb copy at a fixed local pose and a scale of 490, makes it the shaken
 * object, and puts it back after the block moves and shrinks it.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0205ItemWidget : HsGameItemBaseWidget
    {
        public Transform FlowerTran { get; private set; }

        private Vector3 _oriLoFlowerPos;
        private Vector3 _oriLoFlowerScale;
        protected HsJingKe0205ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            FlowerTran = item;
            item.localPosition = new Vector3(26, -68, 0);
            item.localEulerAngles = new Vector3(7.5f, -145.676f,-10);
            item.localScale = Vector3.one * 490;
            _oriLoFlowerPos = FlowerTran.localPosition;
            _oriLoFlowerScale = FlowerTran.localScale;
            _shakeTran = item;
        }

        /// <summary>
        /// Restores the pose recorded in SetItem before the base shows the item, undoing the
        /// block's flight and shrink.
        /// </summary>
        public override void ShowItem()
        {
            FlowerTran.localPosition = _oriLoFlowerPos;
            FlowerTran.localScale = _oriLoFlowerScale;
            base.ShowItem();
        }
    }
}
