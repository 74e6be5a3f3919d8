/*
 * Looks up the scene objects this interaction step needs, by name or path under the widget's
 * transform, and exposes them as read-only properties. The step logic reads these objects after
 * InitFinder has run.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    /// <summary>
    /// Interaction_0x7259
    /// </summary>
    public class Interaction_0x7259_Widget : InteractionBaseWidget
    {
        // 绑定脚本的预设AB名
        public new const string AB = null;

        protected Interaction_0x7259_Widget(Transform transform) : base(transform) { }

        /// <summary>
        /// The base finder runs first, then each object is looked up by its hierarchy path. Ya is
        /// resolved by a nested path under "[拔牙]", so renaming or moving any node along "[拔牙]/透视仪
        /// (1)/Contain/牙" breaks this lookup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Human = BaseView.FindObject("人", transform);
            PutTooth = BaseView.FindObject("[放牙]", transform);
            PushTooth = BaseView.FindObject("[拔牙]", transform);
            Ya = BaseView.FindObject("[拔牙]/透视仪 (1)/Contain/牙", transform);
            CharacterEffect = BaseView.FindObject("字特效", transform);
        }

        public GameObject Human { get; private set; }
        public GameObject PutTooth { get; private set; }
        public GameObject PushTooth { get; private set; }
        public GameObject Ya { get; private set; }
        public GameObject CharacterEffect { get; private set; }


    }
}
