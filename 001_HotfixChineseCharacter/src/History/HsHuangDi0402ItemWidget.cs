/*
 * Holds the stone copy for one answer item. SetItem fixes the stone's local pose, remembers its
 * position and scale, and points the base shake at it. ShowItem reactivates the stone and restores
 * that position and scale, undoing the hide, shrink and move done by
 * HsHuangDi0402Block.OnAnswerRight.
 */
namespace Hotfix.ChineseCharacter.History
{
    using UnityEngine;
    public class HsHuangDi0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone { get; private set; }
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        protected HsHuangDi0402ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Stone = item;
            Stone.localPosition = new Vector3(-19f, -7f, 0f);
            Stone.localEulerAngles = new Vector3(36.332f, 235.766f, 41.046f);
            Stone.localScale = 189f * Vector3.one;
            _oriPos = Stone.localPosition;
            _oriScale = Stone.localScale;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Stone.gameObject.SetActive(true);
            Stone.localPosition = _oriPos;
            Stone.localScale = _oriScale;
            base.ShowItem();
        }
    }
}
