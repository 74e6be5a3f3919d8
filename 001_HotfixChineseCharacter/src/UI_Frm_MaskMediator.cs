/*
 * Shows and hides two overlays of UI_Frm_MaskView in response to app notices: Mask and
 * BlackBackgroundMask. ListenNotices declares the four notice names, and HandleNotices maps each
 * one to SetActive on the matching object, so the two overlays are toggled independently of each
 * other.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using PureMVC.Interfaces;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_MaskMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_MaskMediator";
        private readonly UI_Frm_MaskView _view;
        
        public UI_Frm_MaskMediator(object viewComponent) : base(NAME, viewComponent) 
        {
            _view = viewComponent as UI_Frm_MaskView;
        }
        
        protected override void OnRegistered()
        {
           
        }

        protected override void OnRemoved()
        {
            
        }
        
        /// <summary>
        /// These four names must match the cases in HandleNotices; a name listed here without a
        /// case would be received and then ignored.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "appcmd_open_mask_ui",
                "appcmd_close_mask_ui",
                "appcmd_open_black_background_mask_ui",
                "appcmd_close_black_background_mask_ui",
            };
        }
        
        /// <summary>
        /// Arguments are not used. Repeating an open or close notice just sets the same active
        /// state again, so the notices need no particular order.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_open_mask_ui":
                    _view.Mask.SetActive(true);
                    break;
                case "appcmd_close_mask_ui":
                    _view.Mask.SetActive(false);
                    break;
                case "appcmd_open_black_background_mask_ui":
                    _view.BlackBackgroundMask.SetActive(true);
                    break;
                case "appcmd_close_black_background_mask_ui":
                    _view.BlackBackgroundMask.SetActive(false);
                    break;
            }
        }
        
        public override void OnInitData()
        {
            
        }

        public override void OnInitWidget()
        {
        
        }
    }
}
