/*
 * Item widget that holds a flashlight model. SetItem places the cloned flashlight under the item
 * at a fixed local position, rotation and scale, records that pose and makes it the shake target.
 * ShowItem restores the recorded pose before the base show, undoing the flight and zero scale that
 * the block leaves.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0502ItemWidget : HsGameItemBaseWidget
    {
        /// <summary>
        /// 手电筒
        /// </summary>
        public Transform Flashlight { get; private set; }

        private Vector3 _oriLoFlashlightPos;
        private Vector3 _oriLoFlashlightEulerAngle;
        private Vector3 _oriLoFlashlightScale;
        
        protected HsBoLe0502ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Flashlight = item;
            item.localPosition = new Vector3(26f, -71, 0);
            item.localEulerAngles = new Vector3(-44f, 119f, -22f);
            item.localScale = Vector3.one * 630;
            _oriLoFlashlightPos = Flashlight.localPosition;
            _oriLoFlashlightEulerAngle = Flashlight.localEulerAngles;
            _oriLoFlashlightScale = Flashlight.localScale;
            _shakeTran = item;
        }

        public override void ShowItem() 
        {
            Flashlight.localPosition = _oriLoFlashlightPos;
            Flashlight.localEulerAngles = _oriLoFlashlightEulerAngle;
            Flashlight.localScale = _oriLoFlashlightScale;
            base.ShowItem();
        }
    }
}
