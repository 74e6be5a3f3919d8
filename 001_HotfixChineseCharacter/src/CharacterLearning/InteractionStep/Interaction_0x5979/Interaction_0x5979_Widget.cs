/*
 * Looks up the interaction prefab's named nodes during InitFinder and exposes them as read-only
 * properties. Interaction_0x5979_Block uses She_interaction, Gong_zhu_men, Guai_wu and Wang_zi to
 * build its game.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979
{
    public class Interaction_0x5979_Widget : InteractionBaseWidget
    {
        #region 成员变量

        public const string AB = null;
        public GameObject PlayCameraPoint { get; private set; }
        public GameObject Zi_te_xiao { get; private set; }
        public GameObject She_interaction { get; private set; }
        public GameObject Gong_zhu_men { get; private set; }
        public GameObject Guai_wu { get; private set; }
        public GameObject Wang_zi { get; private set; }

        #endregion

        #region 系统函数

        #endregion

        #region 自定义函数

        #endregion

        #region 构造函数

        protected Interaction_0x5979_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each path is resolved relative to this widget's transform, after base.InitFinder has
            // run.
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
            Zi_te_xiao = BaseView.FindObject("字特效", transform);
            She_interaction = BaseView.FindObject("She_interaction", transform);
            // These three nodes are found through paths under She_interaction, so they are
            // expected to be its descendants.
            Gong_zhu_men = BaseView.FindObject("She_interaction/公主们", transform);
            Guai_wu = BaseView.FindObject("She_interaction/怪物", transform);
            Wang_zi = BaseView.FindObject("She_interaction/王子", transform);

        }
        #endregion

        #region 事件

        #endregion
    }
}
