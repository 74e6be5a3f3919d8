/*
 * Pairs an option widget with a UI wine jar and a 3D wine jar. SetJar saves the 3D jar's starting
 * local pose so that ShowItem can undo the moves made when the option is answered.
 */
using static Hotfix.AppCore;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0203ItemWidget:HsGameItemBaseWidget
    {
        public Transform WineJarUITran  { get; private set; }
        public Transform WineJar3dTran  { get; private set; }
        private Vector3 _oriLoWineJar3dPos;
        private Vector3 _oriLoWineJar3dEulerAngle;
        private Vector3 _oriLoWineJar3dScale;
        protected HsLiuBei0203ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetJar(Transform jar3d,Transform jarUI)
        {
            WineJar3dTran = jar3d;
            WineJarUITran = jarUI;
            
            // This fixed local pose and scale place the cloned jar inside the option.
            WineJarUITran.localPosition = new Vector3(0, -42, 63);
            WineJarUITran.localEulerAngles = new Vector3(17.2f, 227.749f, 18.032f);
            WineJarUITran.localScale = Vector3.one * 322;

            _oriLoWineJar3dPos = WineJar3dTran.localPosition;
            _oriLoWineJar3dEulerAngle= WineJar3dTran.localEulerAngles;
            _oriLoWineJar3dScale = WineJar3dTran.localScale;
            // The inherited _shakeTran is set to the UI jar.
            _shakeTran = jarUI;
        }

        public override void ShowItem()
        {
            WineJarUITran.gameObject.SetActive(true);
            // The saved pose is restored because a right answer moves, rotates and scales the 3D
            // jar onto the pile.
            WineJar3dTran.localPosition = _oriLoWineJar3dPos;
            WineJar3dTran.localEulerAngles = _oriLoWineJar3dEulerAngle;
            WineJar3dTran.localScale = _oriLoWineJar3dScale;
            base.ShowItem();
        }

    }
}
