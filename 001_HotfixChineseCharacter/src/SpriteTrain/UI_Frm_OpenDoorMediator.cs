using Airath;
using App.Main;
using A0030;
using AVProVideo;
using BusinessComponent;
using CControl;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Controller;
using Hotfix.ChineseCharacter.Model;
using Hotfix.ChineseCharacter.Proxy;
using Hotfix.ChineseCharacter.Utility;
using Hotfix.REISrc.Utility;
using PureMVC;
using PureMVC.Common.Enum;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Seg.Audio;
using Seg.Quality;
using Seg.Resource;
using Seg.UI;
using Seg2D.Camera;
using UnityEngine;
using XPI;
using XPI.Util;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// Mediator for the open-door level UI; all behaviour comes from the read base mediator.
    /// </summary>
    public class UI_Frm_OpenDoorMediator : UI_Frm_SpriteTrainReadBaseMediator
    {
        public new const string NAME = "UI_Frm_OpenDoorMediator";
        private readonly UI_Frm_OpenDoorView _view;

        public UI_Frm_OpenDoorMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The cast gives null if the component is not an UI_Frm_OpenDoorView.
            this._view = viewComponent as UI_Frm_OpenDoorView;
        }
    }
}
