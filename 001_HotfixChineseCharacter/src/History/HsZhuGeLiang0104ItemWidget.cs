/*
 * Wraps an answer item whose visual is the water can given to SetItem, with the can's first child
 * serving as its water effect.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

    public class HsZhuGeLiang0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform WaterCan { get; private set; }
        public GameObject WaterEffect { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Vector3 _oriRot;

        protected HsZhuGeLiang0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            WaterCan = item;
            WaterEffect=WaterCan.GetChild(0).gameObject;
            // This fixed pose is captured as the original, so ShowItem can undo the scaling,
            // tilting and moving done by HsZhuGeLiang0104Block after the can comes back.
            item.localPosition = new Vector3(-18, -50, 123);
            item.localEulerAngles = new Vector3(-25, -30, 15);
            item.localScale = Vector3.one * 490;
            _oriScle = WaterCan.localScale;
            _oriPos = WaterCan.localPosition;
            _oriRot = WaterCan.localEulerAngles;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            WaterCan.localPosition = _oriPos;
            WaterCan.localScale = _oriScle;
            WaterCan.localEulerAngles = _oriRot;
            base.ShowItem();
        }
    }
}
