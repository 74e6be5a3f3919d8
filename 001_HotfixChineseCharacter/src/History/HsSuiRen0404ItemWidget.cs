/*
 * Holds one stick transform for an item: SetItem puts it at a fixed local pose and records that
 * pose. ShowItem restores the pose, because the block's right-answer tweens move, scale, rotate
 * and hide the stick.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Item { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Quaternion _oriQua;

        protected HsSuiRen0404ItemWidget(Transform transform): base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Item = item;
            item.localPosition=Vector3.zero;
            item.localEulerAngles = new Vector3(0, 180, 124);
            item.localScale = Vector3.one*490;
            _oriScle = Item.localScale;
            _oriPos = Item.localPosition;
            _oriQua = Item.localRotation;
            // Points the inherited _shakeTran at the stick instead of the widget's own transform.
            _shakeTran = item;
        }


        public override void ShowItem()
        {
            // Base display runs first; then the recorded pose is restored and the stick is
            // reactivated.
            base.ShowItem();
            Item.localPosition = _oriPos;
            Item.localScale = _oriScle;
            Item.localRotation = _oriQua;
            Item.gameObject.SetActive(true);
        } 
    }
}
