/*
 * Swordfish variant that gives the detached fish object a fixed name after base setup, and in
 * InitFinder looks up two in-water effect objects under the model.
 */
using App.Main;
using Hotfix;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtUfSwordFishWidget : UtUfFishBaseWidget
    {
        /// <summary>
        /// Both effects are found by path under fishModel, so the base InitFinder must run first to
        /// find the model.
        /// </summary>
        private GameObject _swordfishInWaterEffect;
        private GameObject _swordfishInWaterEffect1; // 剑鱼水中特效
        protected UtUfSwordFishWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.fish.name = "剑鱼Fish";
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            _swordfishInWaterEffect = FindObject("SwordfishInWaterEffect", fishModel);
            _swordfishInWaterEffect1 = FindObject("0016/0015/剑鱼_3/SwordfishInWaterEffect1", fishModel);
        }
    }

}
