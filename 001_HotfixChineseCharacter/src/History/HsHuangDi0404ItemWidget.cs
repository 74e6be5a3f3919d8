/*
 * Item widget that holds an answer stone. SetItem places the stone at the widget origin with no
 * rotation and a scale of 350, records that pose and makes the stone the shake target. ShowItem
 * restores that pose after a throw has moved and shrunk the stone.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone { get; private set; }
        private Vector3 _oriPos;
        private Vector3 _oriScale;

        protected HsHuangDi0404ItemWidget(Transform transform) : base(transform)
        {
            
        }

        public void SetItem(Transform item)
        {
            Stone = item;
            item.localPosition= Vector3.zero;
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 350f;
            _oriPos = Stone.localPosition;
            _oriScale = Stone.localScale;
            // _shakeTran is the inherited shake target, so shaking moves the stone.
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
