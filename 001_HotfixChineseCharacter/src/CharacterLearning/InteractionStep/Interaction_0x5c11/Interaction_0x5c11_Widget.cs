/*
 * Looks up the CameraPos, SmallGame and GuidePostion children under the widget's transform in
 * InitFinder, after the base lookups, and exposes them read-only so Interaction_0x5c11_Block can
 * attach its controller, guide and camera target.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c11
{
    public class Interaction_0x5c11_Widget : InteractionBaseWidget
    {
        public const string AB = "z_0x5c11.seg/prefab/interaction_0x5c11.prefab";
        public GameObject CameraPos { get; private set; }
        public GameObject SmallGame { get; private set; }
        public GameObject GuidePostion { get; private set; }
        protected Interaction_0x5c11_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPos = BaseView.FindObject("CameraPos", transform);
            SmallGame = BaseView.FindObject("SmallGame", transform);
            GuidePostion = BaseView.FindObject("GuidePostion", transform);
        }
    }
}
