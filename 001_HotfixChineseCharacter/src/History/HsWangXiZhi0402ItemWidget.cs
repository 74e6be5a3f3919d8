/*
 * Holds the two views of one option jar: a 3D jar and a UI copy parented under the widget.
 * `SetItem` fixes the copy's local pose and records the 3D jar's starting local pose. `ShowItem`
 * later restores that pose after the block has moved the jar onto the pile. `SetItem` must
 * therefore run before `ShowItem`.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform WineJar3dTran { get; private set; }
        public Transform WineJarUITran { get; private set; }

        private Vector3 _oriLoWineJar3dPos;
        private Vector3 _oriLoWineJar3dEuler;
        private Vector3 _oriLoWineJar3dScale;

        protected HsWangXiZhi0402ItemWidget(Transform transform) : base(transform)
        {
        }
        
        public void SetItem(Transform wineJar3dTran, Transform wineJarUITran)
        {
            WineJar3dTran = wineJar3dTran;
            WineJarUITran = wineJarUITran;
            // Fixed local pose and a uniform scale of 322 for the copy under the widget, the same
            // for every option.
            wineJarUITran.localPosition = new Vector3(0, -42, 63);
            wineJarUITran.localEulerAngles = new Vector3(17.2f, 227.749f, 18.032f);
            wineJarUITran.localScale = Vector3.one * 322;
            
            _oriLoWineJar3dPos = WineJar3dTran.localPosition;
            _oriLoWineJar3dEuler = WineJar3dTran.localEulerAngles;
            _oriLoWineJar3dScale = WineJar3dTran.localScale;
            // Shake feedback acts on the UI copy, not on the 3D jar.
            _shakeTran = wineJarUITran;
        }

        /// <summary>
        /// Puts the 3D jar back where `SetItem` found it and shows the copy again, so a reset
        /// option starts from its original place.
        /// </summary>
        public override void ShowItem()
        {
            WineJarUITran.gameObject.SetActive(true);
            WineJar3dTran.localPosition = _oriLoWineJar3dPos;
            WineJar3dTran.localEulerAngles = _oriLoWineJar3dEuler;
            WineJar3dTran.localScale = _oriLoWineJar3dScale;
            base.ShowItem();
        }
    }
}
