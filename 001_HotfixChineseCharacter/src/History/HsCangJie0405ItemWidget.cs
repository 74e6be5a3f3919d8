/*
 * Item widget whose answer choice is a knife instance. SetItem places it at a fixed local pose
 * under the item and records that pose. ShowItem restores the pose after the answer animation has
 * moved, turned and shrunk the knife. The knife is also the transform the base class shakes.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0405ItemWidget : HsGameItemBaseWidget
    {
        public Transform Knife { get; private set; }
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        private Quaternion _oriQua;

        protected HsCangJie0405ItemWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowItem()
        {
            base.ShowItem();
            Knife.localScale = _oriScale;
            Knife.localPosition = _oriPos;
            Knife.localRotation = _oriQua;
        }

        public void SetItem(Transform item)
        {
            Knife = item;
            item.localPosition = new Vector3(-127.4f, -118.244f, 0f);
            item.localEulerAngles = new Vector3(0f, 180f, 19f);
            item.localScale = Vector3.one * 490f;
            _oriPos = Knife.localPosition;
            _oriScale = Knife.localScale;
            _oriQua = Knife.localRotation;
            _shakeTran = item;
        }
    }
}
