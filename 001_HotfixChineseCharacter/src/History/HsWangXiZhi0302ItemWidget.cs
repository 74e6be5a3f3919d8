/*
 * Pairs an answer item with a 3D stone and a UI stone copy. SetStone places the UI stone, makes it
 * the shake target and records the 3D stone's local transform. ShowItem restores those values,
 * because the block moves, rotates and scales the 3D stone when it flies. SetStone must run before
 * ShowItem, or the stone properties are null.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0302ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriLoStone3dPos;
        private Vector3 _oriLoStone3dEuler;
        private Vector3 _oriLoStone3dScale;
        
        
        public Transform Stone3dTran { get; private set; }
        public Transform StoneUITran { get; private set; }

        protected HsWangXiZhi0302ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetStone(Transform stone3d, Transform stroneUI)
        {
            Stone3dTran = stone3d;
            StoneUITran = stroneUI;
            // Fixed local pose that puts the prefab copy in view under the item as its visible
            // stone.
            stroneUI.localPosition = new Vector3(0, 7.8f, 20);
            stroneUI.localEulerAngles = new Vector3(-194, 0, 178);
            stroneUI.localScale = Vector3.one * 340;
            
            _oriLoStone3dPos = Stone3dTran.localPosition;
            _oriLoStone3dEuler = Stone3dTran.localEulerAngles;
            _oriLoStone3dScale = Stone3dTran.localScale;
            // The base widget's shake now acts on the UI stone instead of the item itself.
            _shakeTran = stroneUI;
        }

        public override void ShowItem()
        {
            StoneUITran.gameObject.SetActive(true);
            Stone3dTran.localPosition = _oriLoStone3dPos;
            Stone3dTran.localEulerAngles = _oriLoStone3dEuler;
            Stone3dTran.localScale = _oriLoStone3dScale;
            base.ShowItem();
        }
    }

}
