/*
 * Looks up the interaction's top-level scene nodes (grass, camera, game step, mask and character
 * effect) by path under the root after the base lookup, and exposes them as read-only properties
 * for other code.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    public class Interaction_0x53f3_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Grass { get; private set; }
        public GameObject PlayCamera { get; private set; }
        public GameObject GameStep { get; private set; }
        public GameObject Zhe_zhao { get; private set; }
        public GameObject Zi_te_xiao { get; private set; }
        /// <param name="transform"></param>
        protected Interaction_0x53f3_Widget(Transform transform) : base(transform) { }

        /// <summary>
        /// 导出，初始化获取节点
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            // The path must match the node name exactly, including the trailing " (1)".
            Grass = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字右-中景草地 (1)", transform);
            PlayCamera = BaseView.FindObject("PlayCamera", transform);
            GameStep = BaseView.FindObject("GameStep", transform);
            Zhe_zhao = BaseView.FindObject("遮罩", transform);
            Zi_te_xiao = BaseView.FindObject("字特效", transform);
        }
    }
}
