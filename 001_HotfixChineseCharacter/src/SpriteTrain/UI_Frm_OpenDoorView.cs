/*
 * UI frame view for the open-door training. AB gives its prefab path, and InitMediator runs the
 * base setup, then creates the open-door mediator and registers it with this view.
 */
using UnityEngine;
using PureMVC;
using App.Main;
using Babybus.Evo.InformationSave;
using Hotfix.ChineseCharacter;
using PureMVC.Patterns;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_OpenDoorView : UI_Frm_SpriteTrainBaseView
    {
        public new const string AB = "spritetrainopendoor.seg/prefab/ui_frm_opendoor.prefab";

        protected override void InitMediator()
        {
            base.InitMediator();
            UI_Frm_OpenDoorMediator newMediator = new UI_Frm_OpenDoorMediator(this); 
            PureMVCUtil.InitViewMediator(this, newMediator); 
        }
    }
}
