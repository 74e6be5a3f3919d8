using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
#if UNITY_EDITOR
	[GenCode(false)]
#endif
    public class PremiumInteractionStepWidget : BaseWidget
    {
        #region Life

        protected PremiumInteractionStepWidget(Transform transform) : base(transform) {}

        protected override void InitFinder()
        {
            base.InitFinder();
		}

		#endregion Life
	}
}
