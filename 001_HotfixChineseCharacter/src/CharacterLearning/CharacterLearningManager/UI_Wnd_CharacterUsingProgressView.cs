/*
 * Window view for the slot progress bar. InitMediator wraps this view in
 * UI_Wnd_CharacterUsingProgressMediator and registers it through PureMVCUtil. InitFinder resolves
 * nothing, because the mediator finds Progress, EffectPlayer and the effect nodes by path itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_CharacterUsingProgressView : WindowView
    {
        /// <summary>
        /// 预制体
        /// </summary>
        public const string AB = "characterusingmanager.seg/prefab/ui/ui_wnd_characterusingprogress.prefab";
        #region 控件

        #endregion
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_CharacterUsingProgressMediator(this);
            PureMVCUtil. InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
        }
    }
}
