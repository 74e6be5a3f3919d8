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
    /// UI view for the lantern level; AB is the asset path of its prefab.
    /// </summary>
    public class UI_Frm_LightLanternView : UI_Frm_SpriteTrainBaseView
    {
        public new const string AB = "spritetrainlightlantern.seg/prefab/ui_frm_lightlantern.prefab";
        /// <summary>
        /// The base mediator is set up first, then this view's own mediator is created and
        /// registered.
        /// </summary>
        protected override void InitMediator()
        {
            base.InitMediator();
            UI_Frm_LightLanternMediator newMediator = new UI_Frm_LightLanternMediator(this);
            PureMVCUtil.InitViewMediator(this, newMediator);
        }
    }
}
