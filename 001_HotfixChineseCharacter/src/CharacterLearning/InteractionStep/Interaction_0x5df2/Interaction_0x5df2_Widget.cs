/*
 * Widget built on the interaction base. After the base lookups, InitFinder finds the SmallGame and
 * CameraPoint objects under its transform and exposes them through read-only properties.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    #region Module
    using UnityEngine;
    #endregion

    public class Interaction_0x5df2_Widget : InteractionBaseWidget
    {
        public const string AB = "Interaction_0x5df2";
        #region Field
        public GameObject SmallGame { get; private set; }

        public GameObject PlayCamera { get; private set; }
        #endregion

        #region 功能函数
        protected Interaction_0x5df2_Widget(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            SmallGame = BaseView.FindObject("SmallGame", transform);
            PlayCamera = BaseView.FindObject("CameraPoint", transform);
        }
        #endregion
    }

}
