
/*
 * Supplies the constructor that passes the transform to the base widget, plus a finder that only
 * defers to base.InitFinder and an empty FindOutside.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x864e
{
    public partial class PaintTigerControl
    {
        protected PaintTigerControl(UnityEngine.Transform transform) : base(transform) { }

        #region Base
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(UnityEngine.Transform outParent)
        {
        }
        #endregion
    }
}
