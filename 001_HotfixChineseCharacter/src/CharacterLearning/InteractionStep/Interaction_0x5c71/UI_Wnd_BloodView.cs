/*
 * Window view for the blood bar: InitFinder finds the heart template that the mediator clones and
 * creates the object the mediator schedules its updates on, and InitMediator registers the
 * mediator with this view.
 */
using UnityEngine;
using ILRuntime.Redstone;
using App.Main;
using Hotfix.ChineseCharacter;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71
{
    public class UI_Wnd_BloodView : WindowView
    {
        /// <summary>
        /// Asset path of the window prefab.
        /// </summary>
        public const string AB = "z_0x5c71.seg/prefab/ui_wnd_blood.prefab";

		public Transform Blood { get; private set; }
        public ISObject RefSObject { get; private set; }
    
        protected override void InitFinder()
        {
            base.InitFinder();
            Blood = (BaseView.FindObject("爱心",transform) as GameObject).transform;
            RefSObject = new SObjectInternal();
        }

        public void FindOutside(Transform outParent)
        {
        }
        
        protected override void InitMediator()
        {
            var uiMediator = new UI_Wnd_BloodMediator(this);
            PureMVCUtil.InitViewMediator(this, uiMediator);
        }
    }
}
