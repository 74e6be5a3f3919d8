/*
 * Builds the ruler step's view: InitFinder finds the RulerGame object by name, and Initialize adds
 * a CameraShadowWidget on a named child beneath it.
 */
using DecalPainting;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a {
    public class Interaction_0x5c3a_Widget : InteractionBaseWidget {
        public const string AB = null;

        public GameObject RulerGame { get; private set; }

        protected override void Initialize() {
            base.Initialize();
            // The lookup path ends with a space, and FindObject receives it exactly as written.
            AddWidget<CameraShadowWidget>(BaseView.FindObject("尺_小游戏/[尺-实时相机投影] ", transform).transform);
        }

        protected Interaction_0x5c3a_Widget(Transform transform) : base(transform) { }
        protected override void InitFinder() {
            base.InitFinder();
            RulerGame = BaseView.FindObject("尺_小游戏", transform);
        }
    }
}
