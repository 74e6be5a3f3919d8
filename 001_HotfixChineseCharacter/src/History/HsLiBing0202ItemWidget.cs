/*
 * Pairs an answer item with a UI axe and a 3D axe. SetItem gives the UI axe a fixed pose and makes
 * it the shaking transform. It also records the 3D axe's starting local pose, which ShowItem
 * restores to undo the block's flight tween.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform Axe3dTran { get; private set; }
        public Transform AxeUITran { get; private set; }
        protected HsLiBing0202ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Must run before ShowItem, which reads both axes and the saved pose.
        /// </summary>
        public void SetItem(Transform itemUI, Transform item3d)
        {
            AxeUITran = itemUI;
            itemUI.localPosition = new Vector3(25.1f, -55.5f, 0);
            itemUI.localEulerAngles = new Vector3(0, 180, -35);
            itemUI.localScale = 252 * Vector3.one;
            Axe3dTran = item3d;
            _oriLoAxe3dPos = Axe3dTran.localPosition;
            _oriLoAxe3dEuler = Axe3dTran.localEulerAngles;
            _oriLoAxe3dScale = Axe3dTran.localScale;

            _shakeTran = itemUI;
        }

        Vector3 _oriLoAxe3dPos;
        Vector3 _oriLoAxe3dEuler;
        Vector3 _oriLoAxe3dScale;

        public override void ShowItem()
        {
            AxeUITran.gameObject.SetActive(true);
            // The block moves, rotates and rescales the 3D axe during its flight, so all three
            // values are reset here.
            Axe3dTran.localPosition = _oriLoAxe3dPos;
            Axe3dTran.localEulerAngles = _oriLoAxe3dEuler;
            Axe3dTran.localScale = _oriLoAxe3dScale;
            base.ShowItem();
        }
    }
}
