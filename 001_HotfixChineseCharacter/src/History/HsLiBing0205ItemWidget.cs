/*
 * Item widget that pairs a UI stone copy with a 3D scene stone, gives the UI copy a fixed local
 * pose and makes it the shake target.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0205ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone3dTran { get; private set; }
        public Transform StoneUITran { get; private set; }

        /// <summary>
        /// The 3D stone's local pose at SetStone time; it is restored on every ShowItem because a
        /// right answer moves, rotates and scales that stone.
        /// </summary>
        private Vector3 _oriLoStone3dPos;
        private Vector3 _oriLoStone3dEuler;
        private Vector3 _oriLoStone3dScale;

        protected HsLiBing0205ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetStone(Transform stone3d, Transform stoneUI)
        {
            Stone3dTran = stone3d;
            StoneUITran = stoneUI;

            stoneUI.localPosition = new Vector3(0, 8, 10);
            stoneUI.localEulerAngles = new Vector3(-194, 0, 178);
            stoneUI.localScale = Vector3.one*350;
            _oriLoStone3dPos = Stone3dTran.localPosition;
            _oriLoStone3dEuler = Stone3dTran.localEulerAngles;
            _oriLoStone3dScale = Stone3dTran.localScale;

            _shakeTran = stoneUI;
        }

        /// <summary>
        /// Shows the UI stone again and resets the 3D stone, so the next throw for this item starts
        /// from the same pose.
        /// </summary>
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
