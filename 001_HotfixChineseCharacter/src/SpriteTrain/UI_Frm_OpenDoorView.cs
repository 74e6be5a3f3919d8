using UnityEngine;
using PureMVC;
using AVProVideo;
using App.Main;
using Airath;
using CControl;
using Babybus.Evo.InformationSave;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Controller;
using Hotfix.ChineseCharacter.Model;
using Loader = XPI.XPI;
using Hotfix.ChineseCharacter.Proxy;
using Hotfix.REISrc.Utility;
using Hotfix.ChineseCharacter.Utility;
using Events = Hotfix.ChineseCharacter.Events;
using PureMVC.Patterns;
using Cysharp.Threading.Tasks;
using XPI.Util;
using Seg.UI;
using Seg2D.Camera;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// UI view for the open-door level; AB is the asset path of its prefab.
    /// </summary>
    public class UI_Frm_OpenDoorView : UI_Frm_SpriteTrainBaseView
    {
        public new const string AB = "spritetrainopendoor.seg/prefab/ui_frm_opendoor.prefab";

        /// <summary>
        /// The base mediator is set up first, then this view's own mediator is created and
        /// registered.
        /// </summary>
        protected override void InitMediator()
        {
            base.InitMediator();
            UI_Frm_OpenDoorMediator newMediator = new UI_Frm_OpenDoorMediator(this); 
            PureMVCUtil.InitViewMediator(this, newMediator); 
        }
    }
}
