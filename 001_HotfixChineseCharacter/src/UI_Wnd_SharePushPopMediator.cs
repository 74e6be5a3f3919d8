/*
 * Drives a promotional pop-up window. On registration it fetches a pop-up config from
 * ShareInformationProxy and downloads the board image, plus the button image when the config
 * enables a button. It then shows them or closes the window. Each await is followed by a Destroyed
 * check, because the window may have been removed while loading. Showing closes the two VIP
 * windows, hides the guide and sends a show notification. Removal always sends a closed
 * notification, whether or not the pop-up was shown.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_SharePushPopMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_SharePushPopMediator";
        private readonly UI_Wnd_SharePushPopView _view;
        public UI_Wnd_SharePushPopMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SharePushPopView;
        }
        /// <summary>
        /// No notifications are listened to, so HandleNotices stays empty.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return null;
        }
        public override void HandleNotices(string name, object[] args)
        {
        }
        public override void OnInitData()
        {

        }
        public override void OnInitWidget()
        {

        }
        protected override void OnRegistered()
        {
            TryLoadPushPop();
        }
        protected override void OnRemoved()
        {
            SendNotification("shareinformationcmds_share_push_pop_closed");
        }
        /// <summary>
        /// A null config leaves the window open with nothing set, since neither Show nor CloseWnd
        /// runs.
        /// </summary>
        private async void TryLoadPushPop()
        {
            PushPopConfig config = AppCore.Facade.GetProxy<ShareInformationProxy>(ShareInformationProxy.NAME).GetPushPopConfig();
            if (null != config)
            {
                ResourceUtilityProxy proxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
                // Token ties the download to this mediator. A null sprite closes the window.
                Sprite pic = await proxy.LoadServerSprite(config.PicUrl, Token);
                if (Destroyed)
                {
                    return;
                }
                else if (null == pic)
                {
                    CloseWnd();
                }
                else
                {
                    // With the button enabled, a missing button URL or a null button image closes
                    // the whole window instead of showing the board alone.
                    if (config.ButtonSwitch)
                    {
                        if (config.ButtonPicUrl.IsNullOrEmpty())
                        {
                            XPI.Log.Info("未配置按钮图片, 或获取按钮图片数据出错");
                            CloseWnd();
                        }
                        else
                        {
                            Sprite buttonPic = await proxy.LoadServerSprite(config.ButtonPicUrl, Token);
                            if (Destroyed)
                            {
                                return;
                            }
                            else if (null == buttonPic)
                            {
                                CloseWnd();
                            }
                            else
                            {
                                Show(pic, buttonPic, config.Link);
                            }
                        }
                    }
                    else
                    {
                        Show(pic);
                    }
                }
            }
        }
        private void Show(Sprite pic)
        {
            // Both VIP windows are closed before the pop-up appears.
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndRenewVip);
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndSuperVip);
            SendNotification("appcmd_hide_guide");

            _view.Board_Image.sprite = pic;
            // SetNativeSize resizes the image to the downloaded sprite's pixel size.
            _view.Board_Image.SetNativeSize();
            _view.Board.SetActive(true);
            _view.BlackMask.SetActive(true);
            _view.Close.SetActive(true);
            _view.Close_Button.onClick.AddListener(CloseWnd);
            SendNotification("shareinformationcmds_show_share_push_pop");
        }
        private void Show(Sprite pic, Sprite buttonPic, string link)
        {
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndRenewVip);
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndSuperVip);
            SendNotification("appcmd_hide_guide");

            _view.Board_Image.sprite = pic;
            _view.Board_Image.SetNativeSize();
            _view.GoButton_Image.sprite = buttonPic;
            _view.GoButton_Image.SetNativeSize();
            // The link is captured by the listener and passed to GotoTarget on each click.
            _view.GoButton_Button.onClick.AddListener(() =>
            {
                GotoTarget(link);
            });
            _view.GoButton.SetActive(true);
            _view.Board.SetActive(true);
            _view.BlackMask.SetActive(true);
            _view.Close.SetActive(true);
            _view.Close_Button.onClick.AddListener(CloseWnd);
            SendNotification("shareinformationcmds_show_share_push_pop");
        }
        private void GotoTarget(string link)
        {
            // Hands the configured link to the native protocol handler.
            AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME).OpenProtocol(link);
        }
        private void CloseWnd()
        {
            // Closes this pop-up window through the UI manager.
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndSharePushPop);
        }
    }
}
