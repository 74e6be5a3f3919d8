/*
 * Window view that finds its "对话框" child for the dialogue box and creates and binds the dialogue
 * mediator.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Wnd_DialogueView : WindowView
    {
        /// <summary>
        /// Asset bundle path of this window's prefab.
        /// </summary>
        public const string AB = "historystory.seg/prefab/ui_wnd_dialogue.prefab";

        public GameObject Dui_hua_kuang { get; private set; }
        
        protected override void InitMediator()
        {
            UI_Wnd_DialogueMediator  mediator = new UI_Wnd_DialogueMediator(this);
            
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Dui_hua_kuang = BaseView.FindObject("对话框", transform);
        }
    }
}
