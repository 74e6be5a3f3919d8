/*
 * Pairs a UI wine pot with its 3D copy for one answer item and records the 3D pot's starting local
 * pose. ShowItem can then restore and hide it after a round has moved it. The UI pot also becomes
 * the transform that shakes.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using UnityEngine;

    public class HsLiuBei0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform WinePotUITran { get; private set; }
        public Transform WinePot3dTran { get; private set; }
        public GameObject PourEffect { get; private set; }

        /// <summary>
        /// Public because the block rotates the pot back to this value after pouring.
        /// </summary>
        public Vector3 oriPot3dLoEurler;
        private Vector3 _oriPot3dLoPos;
        private Vector3 _oriPot3dLoScale;

        protected HsLiuBei0404ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform itemUI, Transform item3d)
        {
            WinePotUITran = itemUI;
            WinePot3dTran = item3d;
            // The 3D pot's first child is used as the pour effect, so the pot must have at least
            // one child.
            PourEffect = WinePot3dTran.GetChild(0).gameObject;
            itemUI.localPosition = new Vector3(0, -61, 50);
            itemUI.localEulerAngles = new Vector3(-18.406f, -37.193f, 13.474f);
            itemUI.localScale = Vector3.one * 560;
            _oriPot3dLoPos = WinePot3dTran.localPosition;
            oriPot3dLoEurler = WinePot3dTran.localEulerAngles;
            _oriPot3dLoScale = WinePot3dTran.localScale;
            _shakeTran = itemUI;
        }

        public override void ShowItem()
        {
            WinePot3dTran.localPosition = _oriPot3dLoPos;
            WinePot3dTran.localEulerAngles = oriPot3dLoEurler;
            WinePot3dTran.localScale = _oriPot3dLoScale;
            // Undoes the pose changes made by the block's answer tweens and hides the 3D pot until
            // the next correct answer.
            WinePot3dTran.gameObject.SetActive(false);
            base.ShowItem();
        }
    }
}
