/*
 * Shows the reward a user received for sharing. OnInitData reads the reward type and a string from
 * the view's data array and fills one of three panels: a coupon text with a button to the member
 * centre, a VIP end date, or an image loaded from a URL. _rewardType records which panel was
 * chosen, so OnRemoved refreshes user info only after a VIP-days reward. Each of the three panels
 * sends a show notification once it is set.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ShareResultMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_ShareResultMediator";
        private readonly UI_Wnd_ShareResultView _view;
        /// <summary>
        /// Stays ShareRewardType.无 when data[0] matches none of the handled types; in that case no
        /// panel is set up.
        /// </summary>
        private ShareRewardType _rewardType = ShareRewardType.无;
        public UI_Wnd_ShareResultMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ShareResultView;
        }
        public override List<string> ListenNotices()
        {
            return null;
        }
        public override void HandleNotices(string name, object[] args)
        {
        }
        public override void OnInitData()
        {
            // data[0] holds the reward type as an int, and data[1] holds the string the chosen
            // panel displays.
            switch ((int)_view.data[0])
            {
                case (int)ShareRewardType.优惠券:
                    _rewardType = ShareRewardType.优惠券;
                    SetCoupon((string)_view.data[1]);
                    break;
                case (int)ShareRewardType.vip天数:
                    _rewardType = ShareRewardType.vip天数;
                    SetVipDate((string)_view.data[1]);
                    break;
                case (int)ShareRewardType.奖励金:
                    _rewardType = ShareRewardType.奖励金;
                    SetIntegral((string)_view.data[1]);
                    break;
            }
        }
        private void SetCoupon(string info)
        {
            _view.Coupon.SetActive(true);
            _view.VipDate.SetActive(false);
            _view.Integral.SetActive(false);
            _view.GoButton.SetActive(true);
            // Only the coupon panel shows the go button, which opens the member centre.
            _view.GoButton_Button.onClick.AddListener(GoToShoppingCenter);
            _view.CouponText_TextMeshProUGUI.text = info;

            SendNotification("shareinformationcmds_show_share_reward");
        }
        private void SetVipDate(string info)
        {
            _view.VipDate.SetActive(true);
            _view.Coupon.SetActive(false);
            _view.Integral.SetActive(false);
            if (info.IsNullOrEmpty())
            {
                // An empty value shows a dashed placeholder date.
                _view.DateText_TextMeshProUGUI.text = "----年--月--日";
            }
            else
            {
                // Keeps the part before the first space and splits it on hyphens. A value of the
                // form yyyy-MM-dd hh:mm:ss becomes year, month and day, joined with the Chinese
                // year, month and day characters.
                string[] arr = info.Split(" ")[0].Split("-");
                _view.DateText_TextMeshProUGUI.text = arr[0] + "年" + arr[1] + "月" + arr[2] + "日";
            }
            SendNotification("shareinformationcmds_show_share_reward");
        }
        private async void SetIntegral(string info)
        {
            _view.Integral.SetActive(true);
            _view.Coupon.SetActive(false);
            _view.VipDate.SetActive(false);
            if (!info.IsNullOrEmpty())
            {
                Image targetImage = _view.TargetImg_Image;
                // info is treated as an image URL. The notification below waits until the sprite
                // has loaded, or is sent at once when info is empty.
                Sprite sprite = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME).LoadServerSprite(info, Token);
                targetImage.sprite = sprite;
                _view.TargetImg_Image.SetNativeSize();
            }
            SendNotification("shareinformationcmds_show_share_reward");
        }
        private void GoToShoppingCenter()
        {
            ShareInformationProxy proxy = AppCore.Facade.GetProxy<ShareInformationProxy>(ShareInformationProxy.NAME);
            MemberSource source = MemberSource.首充付费_分享;
            // The source defaults to MemberSource.首充付费_分享. It switches to MemberSource.续费_分享 only
            // when the proxy exists and its shareType is ShareType.续费.
            if (null != proxy && proxy.shareType == ShareType.续费)
            {
                source = MemberSource.续费_分享;
            }
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).ToMemberCenter(source.ToString(), "VIP内容", source.ToString());
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndShareResult);
        }
        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            _view.Close_Button.onClick.AddListener(() =>
            {
                AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndShareResult);
            });
            // The VIP windows are hidden rather than closed, and only when they are showing.
            if (AppCore.UI.IsShowing(Hotfix.ChineseCharacter.Main.UIs.WndRenewVip))
            {
                AppCore.UI.Hide(Hotfix.ChineseCharacter.Main.UIs.WndRenewVip);
            }
            if (AppCore.UI.IsShowing(Hotfix.ChineseCharacter.Main.UIs.WndSuperVip))
            {
                AppCore.UI.Hide(Hotfix.ChineseCharacter.Main.UIs.WndSuperVip);
            }
            SendNotification("appcmd_hide_guide");
        }
        protected override void OnRemoved()
        {
            // Only a VIP-days reward asks the native side to refresh user info when the window
            // goes away.
            if (ShareRewardType.vip天数 == _rewardType)
            {
                AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME).RefreshUserInfo();
            }
            SendNotification("shareinformationcmds_share_result_closed");
        }
    }
}
