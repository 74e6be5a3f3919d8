/*
 * Adds to the base view a lookup of the MoveCrossCam object under MainCamera, which the mediator
 * turns into its crossing camera.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingMagicPotionBaseView : UnitTestingBaseView
    {
        public GameObject MoveCrossCam { get; private set; }
        protected override void InitFinder()
        {
            base.InitFinder();
            MoveCrossCam = BaseView.FindObject("MainCamera/MoveCrossCam");
        }
    }
}
