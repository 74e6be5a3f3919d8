/*
 * Serves as the flag interaction's root widget: setup attaches a CameraShadowWidget to the
 * live-camera shadow object under the "[升旗]" node, which InitFinder also exposes as Sheng_qi.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5347
{
    public class Interaction_0x5347_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        protected override void Initialize()
        {
            base.Initialize();
            
            // Found by path relative to this widget's transform.
            AddWidget<CameraShadowWidget>(BaseView.FindObject("[升旗]/[实时相机投影]", transform).transform);
        }

        public GameObject Sheng_qi { get; private set; }

        protected Interaction_0x5347_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Sheng_qi = BaseView.FindObject("[升旗]", transform);
        }
    }
}
