/*
 * Interaction widget for the 0x540e step; after the base lookups it finds two more child objects
 * by name under its transform, GameController and MomkeyController.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Interaction_0x540e_Widget : InteractionBaseWidget
    {

        #region 资源
        /// <summary>
        /// No asset path is set for this widget.
        /// </summary>
        public const string AB = null;
        #endregion

        #region 组件
        public GameObject GameController
        {
            get; private set;
        }
        public GameObject MomkeyController
        {
            get; private set;
        }
        #endregion
        protected Interaction_0x540e_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GameController = BaseView.FindObject("GameController", transform);
            MomkeyController = BaseView.FindObject("MomkeyController", transform);
        }
    }
}
