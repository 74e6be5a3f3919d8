/*
 * Shows how many characters are in the stored skip list and, from its button, opens the skip-table
 * page. Initialize wires the button, looks up the storage and asset proxies, and fills the label.
 * Refresh re-reads the count. A button press must pass a 0.8-second debounce, a TV check and a
 * login-plus-VIP check before SetSkipCharacters loads the "skiptable" catalog and swaps the parent
 * center window for the skip-table page. Without login or VIP, a notification is sent instead.
 */
using System;
using Cysharp.Threading.Tasks;
using XPI;
using App.Main;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class SkipWordWidget: SetItemBaseWidget
    {
        public GameObject SkipTextObj { get; private set; }
        public TextMeshProUGUI SkipText_Text{ get; private set; }
        public GameObject SetObj { get; private set; }
        public Button SetObj_Button{ get; private set; }

        protected SkipWordWidget(UnityEngine.Transform trans) : base(trans)
        {

        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            SkipTextObj = BaseView.FindObject("字数", transform);
            SkipText_Text = SkipTextObj.GetComponent<TextMeshProUGUI>();
            SetObj = BaseView.FindObject("前往设置", transform);
            SetObj_Button = SetObj.GetComponent<Button>();
        }

        private float _lastOnclickTime;
        private int _count;
        private StorageCommonDataProxy _commonDataProxy;
        private AssetUtilityProxy _assetUtilityProxy;

        protected override void Initialize()
        {
            base.Initialize();
            SetObj_Button.onClick.AddListener(OnClickSettingBtn);
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            SetData();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            SetObj_Button.onClick.RemoveAllListeners();
        }

        private void SetData()
        {
            // A null list counts as zero, so the label shows 0 instead of throwing.
            _count = _commonDataProxy.SkipWordsList == null ? 0 : _commonDataProxy.SkipWordsList.Count;
            SkipText_Text.text = string.Format("已跳过：<size=56><color=#ED1F27>{0}个</color></size>已会汉字", _count);
        }

        protected override void Refresh()
        {
            base.Refresh();
            SetData();
        }

        /// <summary>
        /// Goes straight to the load, skipping the debounce, TV and membership checks that
        /// OnClickSettingBtn applies.
        /// </summary>
        public void OpenSkipWord()
        {
            SetSkipCharacters();
        }

        private void OnClickSettingBtn()
        {
            // The debounce is measured from the last accepted click. With a click accepted at 10.0
            // s, one at 10.5 s is dropped and one at 10.9 s goes through. Because _lastOnclickTime
            // starts at 0, clicks in the first 0.8 s after startup are dropped too.
            if (Time.realtimeSinceStartup - _lastOnclickTime < 0.8f)
            {
                return;
            }
            _lastOnclickTime = Time.realtimeSinceStartup;
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
                return;
            }
            if (_gameProxy.IsLoginAccount() && _gameProxy.IsVip())
            {
                SetSkipCharacters();
                return;
            }

            AppCore.Facade.SendNotification("parentcenterpagecmds_show_setting_vip", true);
        }

        private async void SetSkipCharacters()
        {
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
            // SuppressCancellationThrow turns a cancelled load into a false Result, so
            // cancellation takes the failure branch and closes the waiting UI.
            var loadResult = await _assetUtilityProxy.LoadSegmentCatalog("skiptable", ProjectID.Main).SuppressCancellationThrow();
            if (loadResult.Result)
            {
                await AppCore.UI.ShowAsync(UIs.FrmSkipTablePage, SharjahEventProxy.ModuleType.家长中心)
                .SuppressCancellationThrow();
                // The parent center is hidden only after the skip-table page's ShowAsync finishes,
                // and this still happens if that show is cancelled.
                AppCore.UI.Hide(UIs.WndParentCenter);
            }
            else
            {
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            }
        }
    }
}
