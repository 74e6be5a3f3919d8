/*
 * Drives the day/night duration button and a scrolling slogan strip through notifications. A click
 * pauses the day count, sets the proxy's isShowDaySetPanel flag and asks for verification with the
 * open-panel notice as payload. That notice then shows the config panel only while the flag is
 * set, and closing verification resumes the day count. A move-in notice slides the strip into view
 * and, once the slide ends, starts a coroutine that shifts the slogans left every few seconds and
 * recycles the text that leaves.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Wnd_HlDayNightSetDuartionMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_HlDayNightSetDuartionMediator";

        private readonly UI_Wnd_HlDayNightSetDuartionView _view;
        private HomelandDayNightProxy _homelandDayNightProxy;
        private HomelandProxy _homelandProxy;
        public ISObject RefSObject { get; private set; }
        private List<string> _sloganString;
        private Transform _textMask;
        /// <summary>
        /// Index of the slogan last written to a text; the next recycled text gets the one after
        /// it, wrapping by the list count.
        /// </summary>
        private int _showSloganIndex;
        /// <summary>
        /// Distance each text slides per step; texts recycle at x -1100, so a text starting at 500
        /// leaves after two steps.
        /// </summary>
        private float _width = 800;
        private ILRSCoroutine.CoroutineID _coroutineID;

        private HlNormalClickBaseWidget _setButtonClick;

        public UI_Wnd_HlDayNightSetDuartionMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_HlDayNightSetDuartionView;
        }

        public override List<string> ListenNotices()
        {
            List<string> retVal = new List<string>();
            retVal.Add("homelandcmds_open_day_night_duration_set_panel");
            retVal.Add("homelandcmds_is_set_duration_move_in");
            retVal.Add("homelandcmds_is_show_day_night_duration_set_btn");
            retVal.Add("homelandcmds_day_night_duration_set_btn_is_can_click");
            retVal.Add("appcmd_close_verification");
            return retVal;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandcmds_open_day_night_duration_set_panel":
                    // The flag is set in OnClickSetTime before verification is requested.
                    if (!_homelandDayNightProxy.isShowDaySetPanel) return;
                    AppCore.UI.Show(UIs.WndHLConfigPanel);
                    break;
                case "homelandcmds_is_set_duration_move_in":
                    bool isMoveIn= (bool)args[0];
                    MoveIn(isMoveIn);
                    break;
                case "homelandcmds_is_show_day_night_duration_set_btn":
                    _view.SettingBtn_RectTransform.gameObject.SetActive((bool)args[0]);
                    break;
                case "homelandcmds_day_night_duration_set_btn_is_can_click":
                    _setButtonClick.SetIsCanClick((bool)args[0]);
                    break;
                case "appcmd_close_verification":
                    //返回时长时需要续白天时间
                    _homelandDayNightProxy.ContinueDayCount();
                    AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy")?.SetIsShowDayNightSet(false);
                    break;
            }
        }

        public override void OnInitData()
        {
            RefSObject = new SObjectInternal();
            _homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            _sloganString = new List<string>()
            {
                "学习常用物品名称，在生活中运用汉字。",
                "回答汉字问题，获得神奇气球！",
                "趣味精灵互动，提升宝宝的口语表达。",
                "小天才比赛，复习巩固已学汉字。"
            };
        }

        public override void OnInitWidget()
        {
        }

        public override void OnShowed()
        {
            base.OnShowed();



            // The click widget is created here, not in OnInitWidget, so the can-click notice needs
            // the window to have been shown first.
            _setButtonClick = AddWidget<HlNormalClickBaseWidget>(_view.SettingBtn_RectTransform);
            _setButtonClick.SetClickCallback(OnClickSetTime);


            UpdateAdap();

        }
        private void UpdateAdap()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", _view.MovePoint_RectTransform.parent.GetComponent<SafeAreaAdaptiveContainer>());
        }

        private void OnClickSetTime()
        {
            // Taps are ignored while night is showing.
            if(_homelandDayNightProxy.IsShowNight)
            {
                return;
            }
            _homelandProxy.StopCombineVoice();
            _homelandDayNightProxy.isShowDaySetPanel = true;
            AppCore.Facade.SendNotification("homelandcmds_set_day_count_pause", true);
            AppCore.Facade.SendNotification("appcmd_open_verification", "homelandcmds_open_day_night_duration_set_panel");
            AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy")?.SetIsShowDayNightSet(true);

        }

        private void MoveIn(bool isMoveIn)
        {
            // -50 is the shown anchor Y and 180 the hidden one; the scroll starts only after a
            // move-in ends, and moving out leaves a running scroll as it is.
            float targetValue = isMoveIn ? -50 : 180;
            _view.MovePoint_RectTransform.DOAnchorPosY(targetValue, 0.125f).SetLink(_view.MovePoint_RectTransform.gameObject).OnComplete(() => 
            {
                if (isMoveIn)
                    ShowSloganScroll();
            });
        }

        private void ShowSloganScroll()
        {
            _view.AD_AREA_RectTransform.gameObject.SetActive(true);
            _textMask = _view.AD_AREA_RectTransform.Find("Mask");
            if (_textMask != null)
            {
                _showSloganIndex = 0;
                // Child i gets slogan i, so the mask needs no more children than slogans; with
                // three children _showSloganIndex ends at 2 and the first recycled text shows
                // slogan 3.
                for (int i = 0; i < _textMask.childCount; i++)
                {
                    _textMask.GetChild(i).GetComponent<TMP_Text>().text = _sloganString[i];
                    _showSloganIndex = i;
                }

                // Removes an earlier loop so repeated move-ins leave one scroll running.
                if (_coroutineID != null)
                {
                    ChineseCharacterUtility.RemoveCor(_coroutineID);
                }
                _coroutineID = ChineseCharacterUtility.StartCor(RefSObject, ScrollText());
            }
        }

        private IEnumerator ScrollText()
        {
            yield return Coro.Wait(5);
            for (int i = 0; i < _textMask.childCount; i++)
            {
                MoveText(_textMask.GetChild(i));
            }

            // The 0.6 second wait outlasts the 0.5 second slide, so every tween has ended before
            // the next round; each round starts a fresh coroutine in place of this one.
            yield return Coro.Wait(0.6f);
            if (_coroutineID != null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutineID);
            }
            _coroutineID = ChineseCharacterUtility.StartCor(RefSObject, ScrollText());
        }

        private void MoveText(Transform tf)
        {
            tf.DOLocalMoveX(-_width, 0.5f).SetRelative().SetLink(tf.gameObject).OnComplete(() => 
            {
                // Only a text that has reached about -1100 wraps to x 500 and to the end of the
                // sibling order; with four slogans and _showSloganIndex at 3 it becomes 4 and the
                // text shows slogan 4 % 4 = 0.
                if (Mathf.Abs(-1100 - tf.localPosition.x) < 10)
                {
                    tf.localPosition = new Vector3(500, 0, 0);
                    tf.SetAsLastSibling();
                    _showSloganIndex++;
                    int curIndex = _showSloganIndex % (_sloganString.Count);
                    tf.GetComponent<TMP_Text>().text = _sloganString[curIndex];
                }


            });
        }

        protected override void OnRemoved()
        {
            // Stops the scroll loop and disposes the coroutine owner so no new round starts after
            // removal.
            if (_coroutineID != null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutineID);
                _coroutineID = null;
            }
            RefSObject?.Dispose();
        }
    }
}
