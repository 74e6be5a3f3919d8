/*
 * Base class for in-game join blocks. On registration it fetches the storage, common-data and join
 * proxies, unmutes and unpauses audio, and shows the join-part window, the back button and the
 * skip frame. It listens for the app skip and back notices. Skip goes to the overridable
 * ClickSkip, and back marks learning as stopped and returns to the word table or the map.
 * Subclasses that call AddTvOperation get the TV close button mapped to ClickSkip in debug builds,
 * and OnRemoved undoes this.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 游戏内游戏管理基类
    /// </summary>
    public abstract class SceneManagerBaseJoinBlock : BlockMediator
    {
        protected StorageGameDataProxy _storageProxy; // 本地存储
        protected StorageCommonDataProxy _commonDataProxy; // 公共数据
        protected CharacterLearningJoinProxy _joinProxy; // 游戏内存储数据
        /// <summary>
        /// Set only by AddTvOperation; OnRemoved relies on it to undo the remote-control changes.
        /// </summary>
        bool _isTv;

        UIProfile _characterSkipFrm;

        bool _isJoinPartShowing;

        public SceneManagerBaseJoinBlock(string mediatorName) : base("Mediator")
        {

        }

        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        /// <summary>
        /// 处理通知
        /// </summary> 
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("appcmd_skip");
            list.Add("appcmd_back");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_skip":
                    ClickSkip();
                    break;
                case "appcmd_back":
                    Back();
                    break;
                default:

                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Proxies are looked up by name, so they must already be registered with the facade
            // when this block registers.
            _storageProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _joinProxy = AppCore.Facade.GetProxy<CharacterLearningJoinProxy>("CharacterLearningJoinProxy");
            SendNotification("audioplaymanagercmds_unmute_all");
            SendNotification("audioplaymanagercmds_unpause_audio");
            ShowGameUI();

        }

        protected virtual void ShowGameUI()
        {
            AppCore.UI.ShowAsync(Main.UIs.WndCharacterLearningJoinPart).AsVoid();
            ShowBackButton();
            ResetSkipButtonAndHide();
        }

        /// <summary>
        /// The block may have been removed during the await, so Destroyed is checked before
        /// anything is sent. The back button is hidden again only while the join part is flagged as
        /// showing.
        /// </summary>
        protected virtual async void ShowBackButton()
        {
            await AppCore.UI.ShowAsync(Main.UIs.FrmBack, true, true);
            if (Destroyed) return;
            if (_isJoinPartShowing)
                SendNotification("appcmd_hide_back_button", true);
        }

        async void ResetSkipButtonAndHide()
        {
            // The profile copies FrmSkip's asset, view class and flags but uses the Guide schema.
            _characterSkipFrm = new UIProfile
            {
                schema = UISchema.Guide,
                assetName = Main.UIs.FrmSkip.assetName,
                viewClass = Main.UIs.FrmSkip.viewClass,
                uiMaskType = Main.UIs.FrmSkip.uiMaskType,
                CanAndroidBack = Main.UIs.FrmSkip.CanAndroidBack,
                IsClosePopView = Main.UIs.FrmSkip.IsClosePopView,
            };
            await AppCore.UI.ShowAsync(_characterSkipFrm, false);
            if (Destroyed) return;
            SendNotification("appcmd_update_pause_panel");
        }

        /// <summary>
        /// 点击了跳过按钮
        /// </summary>
        protected virtual void ClickSkip()
        {

        }

        protected virtual void Back()
        {
            // The stop flag is set before navigating away, whichever destination is chosen.
            _joinProxy.IsStopLearning = true;
            if (_joinProxy.IsFromWordTable)
                AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy").BackToWordTable();
            else
                SendNotification("appcmd_open_map");
        }

        /// <summary>
        /// 添加TV端的操作
        /// </summary>
        protected void AddTvOperation()
        {
            _isTv = ChineseCharacterUtility.IsTV();
            if (_isTv)
            {
                if (Sys.Info.IsDebugBuild)
                {
                    // The TV close button is routed to ClickSkip only in debug builds, while
                    // ignore-mouse mode applies on every TV.
                    RemoteControlManager.Caster.Add("HandlePress", OnTvPressButton);
                }
                RemoteControlManager.IsIgnoreMouseMode = true;
            }
        }

        void OnTvPressButton(object buttonObj)
        {
            // The button argument is unboxed, so it must be a boxed RemoteControlButton.
            if ((RemoteControlButton)buttonObj == RemoteControlButton.Close)
            {
                ClickSkip();
            }
        }

        protected override void OnRemoved()
        {
            // Mirrors AddTvOperation with the same debug check, so the handler removed is the one
            // that was added.
            if (_isTv)
            {
                if (Sys.Info.IsDebugBuild)
                {
                    RemoteControlManager.Caster.Remove("HandlePress", OnTvPressButton);
                }
                RemoteControlManager.IsIgnoreMouseMode = false;
            }
        }
    }
}
