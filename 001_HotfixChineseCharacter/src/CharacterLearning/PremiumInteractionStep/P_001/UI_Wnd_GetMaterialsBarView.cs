/*
 * Window view for the materials progress bar prefab. InitMediator creates its mediator and binds
 * it through PureMVCUtil. InitFinder resolves the safe area, the bar and the two character sprites
 * by path.
 */
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using static XPI.Res;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using PureMVC.Patterns.Mediator;
using DG.Tweening;
using static Hotfix.Audio;
using XPI;
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class UI_Wnd_GetMaterialsBarView : WindowView
    {
        /// <summary>
        /// The resource path of this window's prefab.
        /// </summary>
        public const string AB = "p_001.seg/prefab/ui_wnd_getmaterialsbar.prefab";
        
        #region view
        public GameObject SafeArea { get; private set; }
        public GameObject Bar { get; private set; }

        public GameObject Character_One { get; private set; }
        public GameObject Character_Two { get; private set; }
        #endregion
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_GetMaterialsBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        /// <summary>
        /// Both character sprites live under _SafeArea, which is also the parent the mediator uses
        /// for cloned sprites.
        /// </summary>
        protected override void InitFinder()
        {
            SafeArea = BaseView.FindObject("_SafeArea", transform);
            Bar = BaseView.FindObject("_SafeArea/Bar", transform);
            Character_One  = BaseView.FindObject("_SafeArea/大", transform)  ;
            Character_Two  = BaseView.FindObject("_SafeArea/小", transform)  ;
        }

    }
}
