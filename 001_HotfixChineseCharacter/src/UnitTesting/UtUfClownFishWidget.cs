/*
 * Gives the fish object from UtUfFishBaseWidget a fixed Chinese name, set after the base
 * initialization has run.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting {
    public class UtUfClownFishWidget : UtUfFishBaseWidget {
        protected UtUfClownFishWidget(Transform transform) : base(transform) {
        }
        protected override void Initialize() {
            base.Initialize();
            fish.name = "小丑鱼Fish";
        }
    }
}
