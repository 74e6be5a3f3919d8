/*
 * Builds the lantern UI's option widgets and wires them for TV remote navigation. LoadOtherUI
 * waits for the look button to load, turns each child of the options container into a widget, and
 * sends the array to the scene mediator through SET_ITEM. It then runs the base setup and binds
 * the options on TV devices. On TV the buttons are registered under a manifest with line
 * navigation, wrap-around and dots, later notices add, remove or pick a default button, and
 * OnPrepareDispose removes the buttons and then the manifest.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using PureMVC;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_LightLanternMediator : UI_Frm_SpriteTrainLookBaseMediator
    {
        public new const string NAME = "UI_Frm_LightLanternMediator";
        private readonly UI_Frm_LightLanternView _view;

        private GameObject[] _buttons;
        
        public UI_Frm_LightLanternMediator(object viewComponent) : base(NAME, viewComponent)
        {
            this._view = viewComponent as UI_Frm_LightLanternView;
        }
        
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(SpriteTrainCommonCmds.SET_DEFAULT_BUTTON);
            notices.Add(SpriteTrainCommonCmds.BIND_ITEM_BUTTON);
            notices.Add(SpriteTrainCommonCmds.UN_BIND_ITEM_BUTTON);
            notices.AddRange(base.ListenNotices());
            return notices;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
                case SpriteTrainCommonCmds.SET_DEFAULT_BUTTON:
                    SetDefaultButton();
                    break;
                case SpriteTrainCommonCmds.BIND_ITEM_BUTTON:
                    BindItemButton();
                    break;
                case SpriteTrainCommonCmds.UN_BIND_ITEM_BUTTON:
                    UnBindItemButton();
                    break;
            }
        }

        protected override async void LoadOtherUI()
        {
            // A cancelled load ends the setup without throwing.
            if (await LoadLookButton().SuppressCancellationThrow())
            {
                return;
            }
            // Fixed at four slots, so the options container must have at most four children;
            // unused slots stay null.
            TLightLanternItemWidget[] items = new TLightLanternItemWidget[4];
            Transform itemsParent = _view.transform.Find("选项");
            GameObject[] buttons = new GameObject[itemsParent.childCount];
            for (int i = 0; i < itemsParent.childCount; i++)
            {
                items[i] = AddWidget<TLightLanternItemWidget>(itemsParent.GetChild(i));
                buttons[i] = itemsParent.GetChild(i).gameObject;
            }

            // The array is wrapped so that the receiver's args[0] is the whole array.
            SendNotification(SpriteTrainLightLanternCmds.SET_ITEM, new object[] { items });
            
            base.LoadOtherUI();
            
            BindTVButton(buttons);
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            UnBindTVButton();
        }

        private void BindTVButton(GameObject[] buttons)
        {
            // _buttons is set only on TV, so the add and remove calls do nothing elsewhere.
            if (!_commonProxy.isTV)
                return;
            
            this._buttons = buttons;
            SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, _commonProxy.tvName);
            BindItemButton();
            SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, _commonProxy.tvName, 0, Babybus.Evo.RemoteControl.RemoteControlNavigation.Mode.Line);
            SendNotification(TVRemoteControllerCmds.SET_WRAP_AROUND, _commonProxy.tvName, 0, true);
            SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_DOT, _commonProxy.tvName, 0, true);
        }

        private void BindItemButton()
        {
            if(_buttons != null)
                SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, _commonProxy.tvName, _buttons);
        }
        
        private void SetDefaultButton()
        {
            // Random.Range with int arguments excludes the upper bound: with 4 buttons the default
            // is index 0 to 3.
            ChineseCharacterUtility.SetTVDefault(_commonProxy.tvName, _buttons[UnityEngine.Random.Range(0, _buttons.Length)]);
        }

        private void UnBindItemButton()
        {
            if(_buttons != null)
                SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, _commonProxy.tvName, _buttons);
        }

        private void UnBindTVButton()
        {
            if (!_commonProxy.isTV)
                return;

            UnBindItemButton();
            SendNotification(TVRemoteControllerCmds.REMOVE_MANIFEST, _commonProxy.tvName);
        }
    }
}
