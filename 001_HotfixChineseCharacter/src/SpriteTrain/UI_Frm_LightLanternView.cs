/*
 * UI frame view for the lantern training. AB gives its prefab path, and InitMediator runs the base
 * setup before creating the lantern UI mediator and registering it with this view.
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
    public class UI_Frm_LightLanternView : UI_Frm_SpriteTrainBaseView
    {
        public new const string AB = "spritetrainlightlantern.seg/prefab/ui_frm_lightlantern.prefab";
        protected override void InitMediator()
        {
            base.InitMediator();
            UI_Frm_LightLanternMediator newMediator = new UI_Frm_LightLanternMediator(this);
            PureMVCUtil.InitViewMediator(this, newMediator);
        }
    }
}
