/*
 * Lets the user pick a birth year on a horizontal scroll list holding the current year and the
 * eleven years before it. The year is saved locally and sent to the server. OnInitData fetches the
 * baby-info proxy, and OnInitWidget attaches the scroll widget to the view's Content. OnShowed
 * fills the year items and centres the stored birth year, then plays a voice clip and, when the
 * back button is enabled, registers an escape handler. Saving by button or escape marks the age as
 * set, hides the window, stores the centred year, stops the voice and sends a finish notification.
 */
using static Hotfix.AppCore;
using App.Main;
using DG.Tweening;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using XPI;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_SettingAgeViewMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_SettingAgeViewMediator";
        /// <summary>
        /// Set with "as", so it is null if the view component is of another type.
        /// </summary>
        readonly UI_Wnd_SettingAgeViewView _view;
        StorageBabyInfoProxy _babyInfoProxy;
        private EnhanceScrollViewWidget _yearScroll;
        private Aud.IAudioPlaybackInfo _playbackInfo;

        public UI_Wnd_SettingAgeViewMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SettingAgeViewView;
        }

        public override List<string> ListenNotices()
        {
            // A null list subscribes to no notices, which is why HandleNotices is empty.
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {

        }

        public override void OnInitData()
        {
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
        }

        public override void OnInitWidget()
        {
            _yearScroll = AddWidget<EnhanceScrollViewWidget>(_view.Content.transform);
            _yearScroll.ManualInit(60);
        }

        protected override void OnRegistered()
        {
            _view.Save_Btn_Button.onClick.AddListener(OnClickSaveBtn);
        }

        protected override void OnRemoved()
        {
            _view.Save_Btn_Button.onClick.RemoveListener(OnClickSaveBtn);
            
            // Unregistration is conditional to mirror the conditional registration in OnShowed.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Pressing back saves and closes exactly as the Save button does.
        /// </summary>
        private bool OnPressEscape() {
            OnClickSaveBtn();
            return true;
        }

        public override void OnShowed()
        {
            SendNotification("storymapcmds_hide_map_activity");
            base.OnShowed();
            // InitYear must run before RefreshYear, because RefreshYear finds items by the year
            // values InitYear assigns.
            InitYear();
            // If the stored year is not one of the twelve listed, RefreshYear finds no item and
            // the scroll keeps its default position.
            int curYear = _babyInfoProxy.BirthYear;
            RefreshYear(curYear);
            SendNotification("appcmd_close_waiting_ui");
            SendNotification("appcmd_hide_guide");
            // The handle is kept so that saving can stop the clip early.
            _playbackInfo = Audio.Voice.Play("_com/audio/voice/vhzty00001.ogg", false);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void OnClickSaveBtn()
        {
            // The flag is set and the window hidden before the try block, so both happen even if
            // reading the selection fails.
            AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").HasSetAge = true;
            AppCore.UI.Hide(Main.UIs.WndSettingAgeView);

            try
            {
                // The null-conditional covers both a missing widget and no centred item. Either
                // case logs an error and skips the save, but the rest of the flow still runs.
                if (_yearScroll?.CurCenterItem == null)
                {
                    Log.Error("初始化错误导致，无法保存年龄设置");
                }
                else
                {
                    var age = _yearScroll.CurCenterItem.GetValue();
                    Log.Info($"设置年龄为：{age}", Color.green);
                    SaveBabyAge(age);
                }
                // Any exception is logged and not rethrown, so the finish notification below is
                // always sent.
                _playbackInfo?.Stop(false, true);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
            SendNotification("storymapuicmds_set_age_finish");
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void SaveBabyAge(int year)
        {
            // Year Y is stored as the string "Y-01", and the same string is sent to the server, so
            // both copies agree.
            _babyInfoProxy.SetBirthday($"{year}-01", year);

            // 向服务器保存年龄
            var request = new SaveBabyInfoRequest();
            // The other profile fields are copied from the proxy, so only the birthday changes on
            // the server.
            request.babyID = _babyInfoProxy.BabyId;
            request.gender = _babyInfoProxy.Gender;
            request.birthday = $"{year}-01";
            request.nickName = _babyInfoProxy.NickName;
            AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy").SendGameMessage(request, null, null);
        }
        
        /// <summary>
        /// 设置从今年起往前12年的年份
        /// </summary>
        private void InitYear()
        {
            //获取当前时间
            var curTime = ChineseCharacterUtility.GetCurrentTime();
            // The loop is also bounded by the item count: with fewer than 12 items, only that many
            // years are set, and items past the twelfth keep their old values.
            int curInfoCount = 12;
            //循环给frame赋值
            for (int i = 0; i < curInfoCount; i++)
            {
                if (_yearScroll.listEnhanceItems.Count > i)
                {
                    // Item i gets current year minus i, so index 0 is this year and index 11 is
                    // eleven years earlier.
                    _yearScroll.listEnhanceItems[i].Init(curTime.Year - i,"年");
                }
            }
            _yearScroll.Init();
        }

        private void RefreshYear(int year)
        {
            // Find returns the first item whose value equals the year, or null if none does.
            var yearItem = _yearScroll.listEnhanceItems.Find(x =>
            {
                return x.GetValue() == year;
            });
            if (yearItem != null)
            {
                _yearScroll.SetHorizontalTargetItemIndex(yearItem);
            }
        }
    }
}
