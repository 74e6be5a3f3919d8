/*
 * Places a given item transform at a fixed local pose and scale when SetItem is called, remembers
 * that position and scale, and restores both in ShowItem before activating the object and running
 * the base show logic. SetItem must run first, because ShowItem dereferences HoeTransform.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform HoeTransform { get; private set; }

        private Vector3 _oriPos;
        private Vector3 _oriScale;

        protected HsShenNong0403ItemWidget(Transform transform) : base(transform) { }

        public void SetItem(Transform item)
        {
            HoeTransform = item;
            HoeTransform.localPosition = new Vector3(-91f, -55f, -12f);
            HoeTransform.localEulerAngles = new Vector3(7.517f, 149.942f, 58.959f);
            HoeTransform.localScale = Vector3.one * 252;
            _oriScale = HoeTransform.localScale;
            _oriPos = HoeTransform.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            HoeTransform.localPosition = _oriPos;
            HoeTransform.localScale = _oriScale;
            HoeTransform.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
