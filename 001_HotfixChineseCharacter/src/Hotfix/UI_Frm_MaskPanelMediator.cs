/*
 * Shows or hides a background mask on two notices. Showing moves the panel to first sibling and
 * restores the colour captured in OnInitData, undoing any colour change made elsewhere. If
 * OnInitData has not run yet, _oriColor is still default, all components zero, and showing applies
 * that instead.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;


namespace Hotfix
{
    public class UI_Frm_MaskPanelMediator : ViewMediator
    {

        public new const string NAME = "UI_Frm_MaskPanelMediator"; 
        private readonly UI_Frm_MaskPanelView _view;
        private Color _oriColor;

        public UI_Frm_MaskPanelMediator (object viewComponent) : base(NAME, viewComponent) 
        {
            _view = viewComponent as UI_Frm_MaskPanelView;
        }

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {


        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("mapcmds_show_mask");
            list.Add("mapcmds_hide_mask");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "mapcmds_show_mask":
                    // As first sibling, the panel draws beneath its later siblings in the Unity
                    // UI.
                    _view.transform.SetAsFirstSibling();
                    _view.Bg_Image.color = _oriColor;
                    _view.Bg.SetActive(true);
                    break;
                case "mapcmds_hide_mask":
                    _view.Bg.SetActive(false);
                    break;
            }
        }

        public override void OnInitData()
        {
            // Captures the prefab's colour once for later show notices.
            _oriColor = _view.Bg_Image.color;
            
        }

        public override void OnInitWidget()
        {
            
        }
    }
}
