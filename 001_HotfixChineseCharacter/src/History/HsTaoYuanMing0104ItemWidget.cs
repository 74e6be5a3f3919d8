/*
 * Item widget that carries the watering can. SetItem gives the can a fixed pose inside the item
 * and records it, and ShowItem puts that pose back, undoing the scale, tilt and move applied while
 * the can was being answered.
 */
namespace Hotfix.ChineseCharacter.History {
    using UnityEngine;
    using DG.Tweening;
    using App.Main;
    
    public class HsTaoYuanMing0104ItemWidget : HsGameItemBaseWidget {

        private Vector3 _oriScle;
        
        private Vector3 _oriPos;

        private Vector3 _oriRot;
        
        public Transform WaterCan { get; private set; }
        
        public GameObject WaterEffect { get; private set; }

        protected HsTaoYuanMing0104ItemWidget(Transform transform) : base(transform) {
        }
        
        public void SetItem(Transform item) {
            WaterCan = item;
            // The can's first child is taken as its water effect, so the prefab must keep that
            // effect at child index 0.
            WaterEffect = WaterCan.GetChild(0).gameObject;

            item.localPosition = new Vector3(-18, -50, 123);
            item.localEulerAngles = new Vector3(-25, -30, 15);
            item.localScale = Vector3.one * 490;
            _oriScle = WaterCan.localScale;
            _oriPos = WaterCan.localPosition;
            _oriRot =   WaterCan.localEulerAngles;
            // The can is assigned to the base's _shakeTran, so whatever the base does with it acts
            // on the can.
            _shakeTran = item;
        }
        
        public override void ShowItem() {
            WaterCan.localPosition = _oriPos;
            WaterCan.localScale = _oriScle;
            WaterCan.localEulerAngles = _oriRot;
            base.ShowItem();
        }
    }
}
