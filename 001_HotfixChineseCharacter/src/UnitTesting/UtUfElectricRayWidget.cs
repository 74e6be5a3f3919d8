/*
 * Gives the fish object from UtUfFishBaseWidget a fixed Chinese name, set after the base
 * initialization has run.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting {
    public class UtUfElectricRayWidget : UtUfFishBaseWidget {
        protected UtUfElectricRayWidget(Transform transform) : base(transform) {
        }
        protected override void Initialize() {
            base.Initialize();
            fish.name = "电鳐Fish";
        }
    }
}
