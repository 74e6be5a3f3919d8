/*
 * Exposes four child objects of the step's view, each looked up by name under its own transform in
 * InitFinder, so the tiger step block can attach its tiger, painting and pen widgets to them. Each
 * property stays null until InitFinder has run.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x864e
{
    using UnityEngine;
    
    public class Interaction_0x864e_Widget : InteractionBaseWidget
	{
        public const string AB = null;

	    #region 【Properties】
        public GameObject Tiger1 { get; private set; }
        public GameObject Tiger2 { get; private set; }
        public GameObject DrawTiger { get; private set; }
        public GameObject Pain { get; private set; }
        #endregion

	    #region 【Protected Methods】

        protected Interaction_0x864e_Widget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Tiger1 = BaseView.FindObject("Tiger1", transform);
            Tiger2 = BaseView.FindObject("Tiger2", transform);
            DrawTiger = BaseView.FindObject("DrawTiger", transform);
            Pain = BaseView.FindObject("Pain", transform);
        }
        #endregion
    }
}
