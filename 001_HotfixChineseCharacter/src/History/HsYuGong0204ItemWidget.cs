/*
 * Item widget that owns one dirt-pile instance: SetItem places it and records its pose, and
 * ShowItem restores that pose and resets its children each time the item is shown again after the
 * block has flown and scaled it. Child 0 is the pile that is hidden on landing, child 1 its
 * effect.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0204ItemWidget : HsGameItemBaseWidget
    {
        #region 初始化
        public Transform Dirt { get; private set; }
        public GameObject DirtObj { get; private set; }
        public GameObject DirtEffect { get; private set; }

        private Vector3 _oriScle, _oriPos;

        protected HsYuGong0204ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Dirt = item;
            item.localPosition = new Vector3(0, 10, 0);
            item.localEulerAngles = new Vector3(0, 180, 0);
            item.localScale = Vector3.one * 1043;
            // The prefab must have at least two children in this order: the pile first, the effect
            // second.
            DirtObj = Dirt.GetChild(0).gameObject;
            DirtEffect = Dirt.GetChild(1).gameObject;
            _oriScle = Dirt.localScale;
            _oriPos = Dirt.localPosition;

            // The base widget's shake acts on the pile itself.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            // Undoes the block's path and scale tweens.
            Dirt.localPosition = _oriPos;
            Dirt.localScale = _oriScle;
            DirtObj.SetActive(true);
            DirtEffect.SetActive(false);
        }
        #endregion
    }
}
