/*
 * Module block that registers UnitTestingTVProxy, registers no commands, and on TV devices turns
 * three notices into remote-control notifications on the default manifest: clearing its item
 * config, adding a button (and optionally making it the default selection), and switching the
 * press listener. Each press is re-sent as UnitTestingBaseCmds.ON_PRESS_TV_BUTTON. Every
 * remote-control step checks IsTV, so on other devices the notices do nothing. OnRemoved clears
 * the config, detaches the listener and unregisters the escape handler that OnRegistered added.
 */
using XPI;
using System;
using PureMVC.Interfaces;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting {
    
    /// <summary>
    /// 遥控器可选择物体绑定启动模块
    /// </summary>
    public class UnitTestingTVBlockBlock : BlockMediator {
        public const string NAME = "UnitTestingTVBlockBlock";

        public UnitTestingTVBlockBlock() : base(NAME, null) {
            
        }

        public override List<IProxy> RegisterProxies() {
            List<IProxy> proxyList = new List<IProxy>();
            proxyList.Add(new UnitTestingTVProxy());
            return proxyList;
        }

        public override Dictionary<string, Type> RegisterCommandTypes(){
            // Returning null means this block adds no command types.
            return null;
        }
    
        public override List<string> ListenNotices() {
            List<string> nameList = new List<string>();

            //拆分成新版本，方便绑定和绑定后的逻辑处理
            nameList.Add(UnitTestingTVBlockCmds.REMOVE_TV_CONFIG);
            nameList.Add(UnitTestingTVBlockCmds.BIND_TV_BUTTON);
            nameList.Add(UnitTestingTVBlockCmds.TV_BUTTON_LISTEN_SWITCH);
            return nameList;
        }
        
        public override void HandleNotices(string name, object[] args){
            //拆分成新版本，方便绑定和绑定后的逻辑处理
            switch (name) {
                case UnitTestingTVBlockCmds.REMOVE_TV_CONFIG: {
                    RemoveTVConfig();
                    break;
                }
                case UnitTestingTVBlockCmds.BIND_TV_BUTTON: {
                    // args[0] is the button object and args[1] is whether it becomes the default
                    // selection.
                    BindTVButton((GameObject) args[0], (bool) args[1]);
                    break;
                }
                case UnitTestingTVBlockCmds.TV_BUTTON_LISTEN_SWITCH: {
                    TVButtonListenSwitch((bool) args[0]);
                    break;
                }
            }
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnRegistered() {
            if (ChineseCharacterUtility.IsTV()) {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }
        
        protected override void OnRemoved() {
            //删除当前模块的遥控器物体配置
            RemoveTVConfig();
            //消除遥控器事件监听
            TVButtonListenSwitch(false);
            
            if (ChineseCharacterUtility.IsTV()) {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// 删除默认清单遥控器相关配置
        /// </summary>
        private void RemoveTVConfig() {
            if (ChineseCharacterUtility.IsTV()) {
                // Clearing the default manifest's items also hides the remote-control cursor.
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// 绑定遥控器按钮
        /// </summary>
        /// <param name="buttonObj">绑定物体</param>
        /// <param name="isDefaultItem">是否设为默认选中物体</param>
        private void BindTVButton(GameObject buttonObj, bool isDefaultItem) {
            // A null object or a non-TV device makes the call return before any notification is
            // sent.
            if (!ChineseCharacterUtility.IsTV() || buttonObj == null) {
                return;
            }
            
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, buttonObj);
            if (isDefaultItem) {
                // Only a default item turns the cursor on, sets explicit navigation and turns on
                // wrap-around; other buttons are only added.
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, buttonObj);
                //遥控器按钮展示默认清单指示
                RemoteControlManager.IsShowCursor = true;
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0,
                                                RemoteControlNavigation.Mode.Explicit);
                //开启模块去默认清单绕回功能
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_WRAP_AROUND, TVRemoteProxy.DefaultManifestName, 0, true);
            }
        }

        
        private void OnPressTVButton(object buttonObject) {
            // The object from the caster is passed through unchanged as the notification body.
            SendNotification(UnitTestingBaseCmds.ON_PRESS_TV_BUTTON, buttonObject);
        }

        /// <summary>
        /// true subscribes OnPressTVButton to HandlePress and false unsubscribes it; OnRemoved
        /// always calls this with false.
        /// </summary>
        private void TVButtonListenSwitch(bool enable) {
            if (ChineseCharacterUtility.IsTV()) {
                if (enable) {
                    RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                }
                else {
                    RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                }
            }
        }

        private bool OnPressEscape() {
            // Returns true for every escape press; it is only registered on TV devices.
            return true;
        }
    }
}
