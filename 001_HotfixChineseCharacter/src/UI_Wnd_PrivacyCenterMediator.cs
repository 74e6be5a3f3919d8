/*
 * Mediator for the privacy center window. On registration it wires the close button and builds one
 * row per PrivacyCenterType from an asynchronously loaded prefab, skipping some types depending on
 * the platform. On TV it registers the close button and rows in a remote-control manifest named
 * NAME, opens that manifest when shown, and closes the window on the remote's Back press. It
 * listens to no notices.
 */
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_PrivacyCenterMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_PrivacyCenterMediator";

        private readonly UI_Wnd_PrivacyCenterView _view;
        /// <summary>
        /// Holds each row's Enter object in creation order; the first one is used as the default
        /// remote-control focus.
        /// </summary>
        private List<GameObject> _items = new();

        public UI_Wnd_PrivacyCenterMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_PrivacyCenterView;
        }

        #region 核心

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        #endregion

        /// <summary>
        /// <see cref="IView.InitData"/>
        /// </summary>
        public override void OnInitData()
        {
        }

        /// <summary>
        /// <see cref="IView.InitWidget"/>
        /// </summary>
        public override void OnInitWidget()
        {
            // Creates the manifest under NAME that later remote-control notifications refer to.
            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
        }

        protected override void OnRegistered()
        {
            _view.Guan_bi_Button.onClick.AddListener(OnClickClose);
            try
            {
                InitContent();
            }
            catch (Exception e)
            {
                XPI.Log.Exception(e);
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            BindTv();
        }

        protected override void OnRemoved()
        {
            _view.Guan_bi_Button.onClick.RemoveAllListeners();
            UnBindTv();
        }

        #region 事件

        private void BindTv()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_open_manifest", NAME);
                // Rows are built asynchronously, so the list can still be empty on the first show;
                // the default focus is only set when rows exist.
                if (_items?.Count > 0)
                    SendNotification("tvremotecontrollercmds_set_default_item", NAME, _items[0]);

                RemoteControlManager.Caster.Add("HandlePress", OnReleaseTVButton);
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void UnBindTv()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_close_manifest", NAME);
                RemoteControlManager.Caster.Remove("HandlePress", OnReleaseTVButton);
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Always reports the escape as handled, but closes the window only when not on TV.
        /// </summary>
        private bool OnPressEscape()
        {
            if (!ChineseCharacterUtility.IsTV())
                OnClickClose();
            return true;
        }

        private void OnReleaseTVButton(object buttonObject)
        {
            // Presses are ignored unless this window's manifest is the current one.
            var manifest = RemoteControlManager.CurrentManifest;
            if (manifest.key != NAME)
                return;

            switch ((RemoteControlButton)buttonObject)
            {
                case RemoteControlButton.Back:
                    OnClickClose();
                    break;
            }
        }

        private void OnClickClose()
        {
            AppCore.UI.Hide(UIs.WndPrivacyCenter);
            // Unbinding here stops remote and escape handling as soon as the window is hidden,
            // before OnRemoved runs.
            UnBindTv();
        }

        #endregion

        #region 私有

        private async void InitContent()
        {
            var result = await AppCore.Res.LoadAsync<GameObject>(
                "_com#accountcenter/prefab/account/privacyitem.prefab", Token);
            // Stops if the mediator was destroyed while the prefab was loading.
            if (Destroyed)
                return;

            // Walks the enum names in declaration order. index counts only rows actually created,
            // so if the second type is skipped, the third gets index 2.
            var names = Enum.GetNames(typeof(PrivacyCenterType));
            var index = 1;
            for (var i = 0; i < names.Length; i++)
            {
                var type = (PrivacyCenterType)Enum.Parse(typeof(PrivacyCenterType), names[i]);
                if (type == PrivacyCenterType.个性化推荐管理 && ChineseCharacterUtility.IsHarmony())
                {
                    continue;
                }

                if (type == PrivacyCenterType.视听备案号 && !ChineseCharacterUtility.IsTV())
                {
                    continue;
                }

                var widget = CreateContent(index, type, result.Result);
                index++;
                _items.Add(widget.Enter);
            }

            if (ChineseCharacterUtility.IsTV())
            {
                // TV only: adds the close button and all rows to the manifest as a vertical list,
                // then waits one frame before setting the first row as the default focus.
                SendNotification("tvremotecontrollercmds_add_button", NAME, 0, _view.Guan_bi);
                var navigation = new RemoteControlNavigation();
                navigation.ignoreDot = true;
                RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME).SetNavigation(0, navigation);
                SendNotification("tvremotecontrollercmds_add_button", NAME, 0, _view.Guan_bi);
                SendNotification("tvremotecontrollercmds_add_buttons", NAME, 0, _items.ToArray());
                SendNotification("tvremotecontrollercmds_set_navigation_mode", NAME, 0,
                    RemoteControlNavigation.Mode.Vertical);
                // Waits one frame, then checks Destroyed again because the window may have closed
                // in the meantime.
                await UniTask.DelayFrame(1);
                if (Destroyed)
                    return;

                SendNotification("tvremotecontrollercmds_set_default_item", NAME, _items[0].gameObject);
            }
        }

        private PrivacyItemWidget CreateContent(int index, PrivacyCenterType type, GameObject itemPrefab)
        {
            var go = UnityEngine.Object.Instantiate(itemPrefab, _view.Content.transform);

            var widget = AddWidget<PrivacyItemWidget>(go.transform);
            widget.Init(index, type);

            // Content grows 90 units taller per row, so n rows add 90 × n to the prefab's height
            // and the scroll view can reach every row.
            _view.Content_RectTransform.sizeDelta += new Vector2(0, 90);
            return widget;
        }

        #endregion
    }
}
