/*
 * Runs the award certificate window: on registration it animates the award item in, plays voice
 * lines, publishes the award to a shared proxy and the share system, and obtains a player info
 * widget either from the view data or by a request and reply notice. Closing flies the award
 * toward that widget, triggers its feedback, then closes this window. _isClosing is set by Close
 * and cleared only at the end of FlyToClose; it blocks repeat closes and stops the automatic close
 * in PlayAwardAudio. The escape handler is registered only after the intro animation ends.
 */
using System;
using System.Collections.Generic;
using Babybus.CodingTools;
using Babybus.Evo.Caching;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static Hotfix.Audio;
using UnityEngine;
using UnityEngine.Events;
using static XPI.Aud;
using Debug = XPI.Log;
using UIs = Hotfix.ChineseCharacter.Main.UIs;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_AwardEncouragementMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_AwardEncouragementMediator";

        /// <summary>
        /// The cast with as yields null for a wrong view type, and later members use _view without
        /// a null check.
        /// </summary>
        private readonly UI_Wnd_AwardEncouragementView _view;
        /// <summary>
        /// Close returns early while this is null, so the close buttons and escape do nothing until
        /// the widget has arrived.
        /// </summary>
        private PlayerInfoWidget                       _playerInfoWidget;
        private bool                                   _isClosing;
        private AwardEncouragementProxy                _encouragementProxy;

        public UI_Wnd_AwardEncouragementMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view      = viewComponent as UI_Wnd_AwardEncouragementView;
        }

        #region ViewMediator

        /// <summary>
        /// Each name here must match a case label in HandleNotices, or that notice is never
        /// delivered.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("_segmentcmds_accept_player_info_widget");
            notices.Add("shareinformationcmds_show_share");
            notices.Add("shareinformationcmds_hide_share");
            notices.Add("awardencouragementcmds_close_award_encouragement");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "_segmentcmds_accept_player_info_widget":
                    // This is the reply to the request notice sent by ShowPlayerInfo or
                    // FlyToClose. Preloading here lets ShowFlyFeedback play later during the
                    // fly-out.
                    _playerInfoWidget = (PlayerInfoWidget) args[0];
                    _playerInfoWidget.PreloadFlyFeedback();
                    break;
                case "shareinformationcmds_show_share":
                    // Share notices can arrive after teardown, when the view is no longer usable.
                    if (Destroyed)
                    {
                        return;
                    }
                    // Only the certificate share type is handled; the window ignores all other
                    // share types.
                    if ((ShareType) args[0] == ShareType.奖状)
                    {
                        ShowShare();
                    }
                    break;
                case "shareinformationcmds_hide_share":
                    if (Destroyed)
                    {
                        return;
                    }
                    if ((ShareType) args[0] == ShareType.奖状)
                    {
                        _view.ShareButton.SetActive(false);
                    }
                    break;
                case "awardencouragementcmds_close_award_encouragement":
                    Close();
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            // The proxy is looked up by string key and registered if it is absent, so ShowAward
            // can later set AwardInfo on it; OnRemoved removes it again under the same key.
            _encouragementProxy = AppCore.Facade.GetProxy<AwardEncouragementProxy>("AwardEncouragementProxy");
            if (_encouragementProxy == null)
            {
                AppCore.Facade.RegisterGlobalProxy(new AwardEncouragementProxy());
            }
            // ShowAward is async void and is not awaited, so the listeners and the player info
            // setup below run at once.
            ShowAward();
            _view.Close_Button.onClick.AddListener(Close);
            _view.Mask_back_Button.onClick.AddListener(Close);
            // data[0] must be the AwardInfo and data[1] an optional PlayerInfoWidget; with only
            // one entry, ShowPlayerInfo opens the player info window and requests the widget.
            if (_view.data.Length > 1)
            {
                _playerInfoWidget = (PlayerInfoWidget) _view.data[1];
                _playerInfoWidget.PreloadFlyFeedback();
            }
            else
            {
                ShowPlayerInfo();
            }
        }

        protected override void OnRemoved()
        {
            AppCore.Facade.RemoveProxy("AwardEncouragementProxy");
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                // Matches the registration done at the end of ShowAward.
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        #endregion

        /// <summary>
        ///奖状动画
        /// </summary>
        private async void ShowAward()
        {
            AwardInfo awardInfo = (AwardInfo) _view.data[0];
            // The item and close controls are hidden and the mask is disabled, so the window
            // cannot be closed during the intro.
            _view.AwardItem.SetActive(false);
            _view.Close.SetActive(false);
            _view.Mask_back_Button.enabled = false;
            Sound.PlayAsync("awardencouragement.seg/audio/sound/sfxcgboss01102.ogg", Token).AsUniTaskVoid();
            await _view.Award_Widget.InitAward(awardInfo);
            // InitAward can take a while; the window may have been destroyed in the meantime.
            if (Destroyed)
            {
                return;
            }
            // Publishes the widget's AwardInfo, which may differ from data[0], to the proxy.
            AppCore.Facade.GetProxy<AwardEncouragementProxy>("AwardEncouragementProxy").AwardInfo =
                _view.Award_Widget.AwardInfo;
            // Hands the rendered sprite to the share system, which may answer with the show notice
            // handled above.
            SendNotification("shareinformationcmds_init_share_with_sprite", ShareType.奖状, _view.Award_Widget.AwardSprite);
            PlayAwardAudio(awardInfo.type);
            Transform t = _view.AwardItem.transform;
            // Scales from 0 to 1 over 0.7 s with an OutBack overshoot; SetLink ties the tween's
            // lifetime to the Award object.
            t.localScale = Vector3.zero;
            t.DOScale(1, 0.7f).SetLink(_view.Award).SetEase(Ease.OutBack, 1.7f, 0.9f);
            _view.AwardItem.SetActive(true);
            // 700 ms matches the 0.7 s tween, so the close controls appear only after the item has
            // settled.
            await UniTask.Delay(700);
            if (Destroyed)
            {
                return;
            }
            _view.Close.SetActive(true);
            _view.Mask_back_Button.enabled = true;
            if (EffectPlayer != null)
            {
                EffectPlayer.Play("奖状持续发光特效");
            }
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        ///奖状音效
        /// </summary>
        private async void PlayAwardAudio(int type)
        {
            // Type 0 plays the title voice, then closes automatically after the clip length plus 3
            // s; a 2 s clip gives a 5 s wait.
            if (type == 0)
            {
                var awardTitlePlayInfo = await Voice.PlayAsync("awardencouragement.seg/audio/voice/vdt00055.ogg", Token);
                // If the user has already closed the window, the automatic close is skipped.
                if (Destroyed || _isClosing)
                {
                    return;
                }
                await UniTask.Delay(TimeSpan.FromSeconds(awardTitlePlayInfo.Length + 3));
                if (Destroyed || _isClosing)
                {
                    return;
                }
                Close();
            }
            else
            {
                // Any other type chains the lesson count voice and the award title voice, each
                // followed by a delay of its own length so they do not overlap, then plays an
                // extra voice; this branch never closes automatically.
                ConfigProxy configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
                var lessonCountPlayInfo = await Voice.PlayAsync(configProxy.GetLessonCountAudioKey(type), Token).AsUniTask().SuppressCancellationThrow();
                // Item1 is true when the play was cancelled through Token, and the rest of the
                // chain is dropped.
                if (lessonCountPlayInfo.Item1)
                {
                    return;
                }
                // Cancellation of the delay is suppressed and its result ignored, so the chain
                // continues.
                await UniTask.Delay(TimeSpan.FromSeconds(lessonCountPlayInfo.Item2.Length)).SuppressCancellationThrow();
                var awardTitlePlayInfo = await Voice.PlayAsync(configProxy.GetAwardTitleAudioKey(type), Token).AsUniTask().SuppressCancellationThrow();
                if (awardTitlePlayInfo.Item1)
                {
                    return;
                }
                await UniTask.Delay(TimeSpan.FromSeconds(awardTitlePlayInfo.Item2.Length)).SuppressCancellationThrow();
                Voice.PlayAsync("awardencouragementextra.seg/audio/voice/vdt00060.ogg", Token).AsUniTaskVoid();
                configProxy = null;
            }
            
        }

        /// <summary>
        /// 显示player info
        /// </summary>
        private async void ShowPlayerInfo()
        {
            // Pads the opening of the player info window to at least 0.5 s; if opening takes 0.2
            // s, a further 0.3 s is waited.
            float start = Time.realtimeSinceStartup;
            var playerInfo = await AppCore.UI.ShowAsync(UIs.WndPlayerInfo).SuppressCancellationThrow();
            float time     = Time.realtimeSinceStartup - start;
            if (time < 0.5f)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f - time));
            }
            SendNotification("_segmentcmds_show_player_info");
            await UniTask.Delay(TimeSpan.FromSeconds(0.55));
            // The widget comes back through the accept notice in HandleNotices.
            SendNotification("_segmentcmds_request_player_info_widget");
        }
        
        /// <summary>
        /// 显示分享
        /// </summary>
        private void ShowShare()
        {
            // The view may lack the share button, and then sharing stays hidden.
            if (_view.ShareButton != null && _view.ShareButton_Widget != null)
            {
                _view.ShareButton_Widget.InitButton(LoginSource.奖状,ClickShare,null,null,false);
                // Asks for the safe area to be re-fitted once the button has been set up.
                AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui",_view.SafeArea_SafeAreaAdaptiveContainer);
            }
        }

        /// <summary>
        /// 点击分享按钮
        /// </summary>
        private void ClickShare()
        {
            SendNotification("awardencouragementcmds_award_encouragement_share");
        }

        /// <summary>
        /// 关闭奖状界面播放飞出音效
        /// </summary>
        private void Close()
        {
            if (_playerInfoWidget == null)
            {
                return;
            }
            if (_isClosing)
            {
                return;
            }
            _isClosing = true;
            // Share actions, inputs and the share result window are shut down before the fly-out
            // starts, so no other UI competes with it.
            _view.ShareButton_Widget.Cancel();
            _view.Mask_back_Button.enabled = false;
            _view.ShareButton.SetActive(false);
            _view.Close.SetActive(false);
            AppCore.UI.Close(UIs.WndShareResult);
            FlyToClose();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
               App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// 奖状飞出界面
        /// </summary>
        private async void FlyToClose()
        {
            // The glow effect is stopped with the Stop trigger when an Animator exists, otherwise
            // by deactivating its object.
            Animator animator = _view.ShowingEffect_RectTransform.GetComponentInChildren<Animator>();
            if (null == animator)
            {
                //关闭发光特效
                _view.ShowingEffect.SetActive(false);
            }
            else
            {
                animator.SetTrigger("Stop");
                
            }
            bool isUseDefaultPosition = false;
            if (_playerInfoWidget == null)
            {
                SendNotification("_segmentcmds_request_player_info_widget");
                // Waits up to five frames for the widget reply; if none arrives, the window closes
                // at once with an error log and no animation.
                for (int i = 0; i < 5; i++)
                {
                    await UniTask.DelayFrame(1);
                    if (Destroyed)
                    {
                        return;
                    }
                    if (_playerInfoWidget != null)
                    {
                        break;
                    }
                }
                if (_playerInfoWidget == null)
                {
                    SendNotification("awardencouragementcmds_award_encouragement_closed");
                    AppCore.UI.Close(UIs.WndAwardEncouragement);
                    Debug.Error("未获得用户信息, 不做表现, 直接关闭");
                    return;
                }
                // Marks that the widget came from this fallback request, so the player info window
                // is closed at the end.
                isUseDefaultPosition = true;
            }
            //移动Item
            CurveMover.Move(_view.AwardItem, _playerInfoWidget.GetAwardPointPosition(), 0.8f);
            _view.AwardItem.transform.DOScale(0.1f,0.8F).SetLink(_view.AwardItem).SetEase(Ease.Linear);
            EffectPlayer?.Play("奖状拖尾");
            Sound.PlayAsync("awardencouragement.seg/audio/sound/sfxcgboss01103.ogg", Token).AsUniTaskVoid();
            await UniTask.Delay(300);
            if (Destroyed)
            {
                return;
            }
            _view.Mask_Image.DOFade(0,0.5f).SetLink(_view.Mask).SetEase(Ease.InQuad);
            await UniTask.Delay(450);
            if (Destroyed)
            {
                return;
            }
            //进度条动画
            _playerInfoWidget.ShowFlyFeedback();
            await UniTask.Delay(50);
            if (Destroyed)
            {
                return;
            }
            _view.Award.SetActive(false);
            await UniTask.Delay(500);
            if (Destroyed)
            {
                return;
            }
            SendNotification("awardencouragementcmds_award_encouragement_closed");
            // Cleared before the window closes, so the state is consistent if anything reacts to
            // the closed notice.
            _isClosing = false;
            AppCore.UI.Close(UIs.WndAwardEncouragement);
            if (isUseDefaultPosition)
            {
                AppCore.UI.Close(UIs.WndPlayerInfo);
            }
        }
        
        /// <summary>
        /// Always returns true, even when Close ignored the press because no widget has arrived or
        /// a close is already running.
        /// </summary>
        private bool OnPressEscape()
        {
            Close();
            return true;
        }
        
    }
    
}
