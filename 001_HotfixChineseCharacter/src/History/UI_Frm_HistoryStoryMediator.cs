/*
 * Drives the history-story screen by reacting to named notices and to the play and skip buttons of
 * its view. OnInitData fetches the HistoryStoryProxy, whose entry method, TV flag, word lists and
 * isOpenLearningUI flag steer every later decision. OnInitWidget attaches the cloud widget and
 * starts an asynchronous load of one progress widget. OnRegistered sets the starting button
 * visibility and wires the clicks, and OnRemoved unwires them. The proxy's isOpenLearningUI flag
 * is shared between the play click, which sets it, and the close-learning notice, which clears it.
 */
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using Hotfix.ChineseCharacter.Misc;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_HistoryStoryMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_HistoryStoryMediator";
        
        private readonly UI_Frm_HistoryStoryView _view;
        private CloudWidget                      _cloud;
        private NumberProgressWidget             _numberProgress;
        private CircleProgressWidget             _circleProgress; // 环形进度条
        private HistoryStoryProxy                _proxy; 

        public UI_Frm_HistoryStoryMediator(object viewComponent) : base(NAME, viewComponent)
            => _view = viewComponent as UI_Frm_HistoryStoryView;

        /// <summary>
        /// The notice names here must match the cases in HandleNotices, or a notice is received but
        /// does nothing.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("historystorycmds_open_cloud");
            list.Add("historystorycmds_progress_up");
            list.Add("historystorycmds_close_learning_ui"); // 销毁学习界面
            list.Add("historystorycmds_hide_skip_button");
            list.Add("historystorycmds_play_end_effect");   // 结算
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "historystorycmds_open_cloud":
                    // 显示云动画
                    OnOpenCloud();
                    break;
                case "historystorycmds_progress_up":
                    // The sender must pass the round as args[0] and the right-or-wrong result as
                    // args[1], since both are cast without checks.
                    OnProgressUp((int)args[0],(bool)args[1]);
                    break;
                case "historystorycmds_close_learning_ui":
                    // Clearing the flag lets the next play click open the learning window again.
                    _proxy.isOpenLearningUI = false;
                    break;
                case "historystorycmds_hide_skip_button":
                    _view.Skip_Button.gameObject.SetActive(false);
                    break;
                case "historystorycmds_play_end_effect":
                    OnPlayEndEffect();
                    break;
            }
        }

        public override void OnInitData() => _proxy = Facade.GetProxy<HistoryStoryProxy>("HistoryStoryProxy");

        /// <summary>
        /// Needs _proxy from OnInitData, because LoadProgress reads it to pick the widget type.
        /// </summary>
        public override void OnInitWidget()
        {
            var cloudTransform = _view.transform.Find("云层动画");
            _cloud = AddWidget<CloudWidget>(cloudTransform);
            // 进度条加载
            LoadProgress();
        }

        /// <summary>
        /// Runs before any click can arrive, so the buttons get their first visibility here.
        /// </summary>
        protected override void OnRegistered()
        {
            // 既然能够进入剧情，说明现在是第一个剧情，需要显示播放按钮
            SetPlayButtonActive(true);
            SetSkipButtonActive(true);
            // 播放按钮和跳过按钮按钮
            _view.Play_Button.onClick.AddListener(OnClickPlayButton);
            _view.Skip_Button.onClick.AddListener(OnClickSkipButton);
        }

        protected override void OnRemoved()
        {
            _view.Play_Button.onClick.RemoveAllListeners();
            _view.Skip_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Async void, so callers do not wait: notices that arrive before the prefab loads find
        /// both progress fields null and are skipped by the null-conditional calls in OnProgressUp.
        /// </summary>
        private async void LoadProgress()
        {
            // 获取复习进度条
            if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 ||
                _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
            {
                var op = await Res.LoadAsync<GameObject>("historystory.seg/prefab/progress/circleprogress.prefab", Token);
                // The view may be destroyed while the load awaits; returning avoids instantiating
                // under a dead parent.
                if(Destroyed)
                    return;
                if (op != null)
                {
                    var go = UnityEngine.Object.Instantiate(op.Result, _view.Skip_Button.transform.parent);
                    _circleProgress = AddWidget<CircleProgressWidget>(go.transform);
                    _circleProgress.Init(_proxy.LearingWords.Count);
                    // Moving it to the first sibling under the skip button's parent makes Unity UI
                    // draw it behind the other elements there.
                    _circleProgress.transform.SetAsFirstSibling();
                }
            }
            else
            {
                var op = await Res.LoadAsync<GameObject>("historystory.seg/prefab/progress/numberprogress.prefab", Token);
                if(Destroyed)
                    return;
                if (op != null)
                {
                    var go = UnityEngine.Object.Instantiate(op.Result, _view.Skip_Button.transform.parent);
                    _numberProgress = AddWidget<NumberProgressWidget>(go.transform);
                    _numberProgress.Init(_proxy.LearingWords.Count);
                    _numberProgress.transform.SetAsFirstSibling();
                }
            }
        }

        /// <summary>
        /// The cloud is removed after its first opening, so the null check makes repeated open
        /// notices do nothing.
        /// </summary>
        private void OnOpenCloud()
        {
            if(_cloud == null)
                return;
            _cloud.OpenCloud(() =>
            {
                RemoveWidget(_cloud,true);
                _cloud = null;
            });
        }

        /// <summary>
        /// This branch uses the same entry-method test as LoadProgress, so it updates the widget
        /// that was actually created.
        /// </summary>
        private void OnProgressUp(int currentRound, bool isRight)
        {
            // 汉字复习有对错
            if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 ||
                _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
            {
                _circleProgress?.SetProgress(currentRound, isRight);
            }
            else
            {
                _numberProgress?.SetProgress(currentRound);
            }
        }

        /// <summary>
        /// Shows the end-of-story effect and clears the controls. The sound call is not awaited, so
        /// the effect appears immediately.
        /// </summary>
        public void OnPlayEndEffect()
        {
            // 停止播放，隐藏所有按钮
            _view.Skip_Button.gameObject.SetActive(false);
            _view.Play_Button.gameObject.SetActive(false);
            SendNotification("historystorycmds_hide_back_button");
            Sound.PlayAsync("historystory.seg/audio/sound/sfxcgszb00006.ogg", Token);
            _view.EndEffect.SetActive(true);
        }
        
        #region 按钮
        /// <summary>
        /// With isTV set, the button is always hidden, whatever isActive says. Otherwise it can be
        /// shown only for the 识字表 entry method with a non-empty Words array. Example: 识字表 with
        /// Words of length 3 and isActive true shows it. A null or empty Words array hides it.
        /// </summary>
        private void SetPlayButtonActive(bool isActive)
        {
            if (_proxy.isTV)
            {
                // TV模式下不允许点击播放和跳过
                if (_view.Play_Button.gameObject.activeSelf)
                {
                    _view.Play_Button.gameObject.SetActive(false);
                }
            }
            else
            {
                // 只了解只剧情不显示播放按钮
                if (_proxy.EnterMethod != EnterStoryCheckpointMethod.识字表 || _proxy.Words == null || _proxy.Words.Length == 0)
                {
                    if (_view.Play_Button.gameObject.activeSelf)
                    {
                        _view.Play_Button.gameObject.SetActive(false);
                    }
                    return;
                }
                // 隐藏-显示 和已经显示-需要显示 的情况，不相等需要取消
                if(isActive != _view.Play_Button.gameObject.activeSelf)
                    _view.Play_Button.gameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// Follows the same rules as SetPlayButtonActive, except that Words is not checked, so 识字表
        /// with no words still shows the skip button.
        /// </summary>
        private void SetSkipButtonActive(bool isActive)
        {
            if (_proxy.isTV)
            {
                // TV模式下不允许点击播放和跳过
                if (_view.Skip_Button.gameObject.activeSelf)
                {
                    _view.Skip_Button.gameObject.SetActive(false);
                }
            }
            else
            {
                if (_proxy.EnterMethod != EnterStoryCheckpointMethod.识字表)
                {
                    if (_view.Skip_Button.gameObject.activeSelf)
                    {
                        _view.Skip_Button.gameObject.SetActive(false);
                    }
                    return;
                }
                // 隐藏-显示 和已经显示-需要显示 的情况，不相等需要取消
                if(isActive != _view.Skip_Button.gameObject.activeSelf)
                    _view.Skip_Button.gameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// The flag is set before the await so that a second click during loading is ignored.
        /// </summary>
        private async void OnClickPlayButton()
        {
            // 如果当前已经显示，禁止点击
            if (!_proxy.isOpenLearningUI && _proxy.Words != null)
            {
                _proxy.isOpenLearningUI = true;
                // 隐藏指引动画
                SendNotification("historystorycmds_hide_guide");
                var proxy = Facade.GetProxy<TableDataProxy>("TableDataProxy");
                var wordData = proxy.GetWordsData(_proxy.Words);
                // If the learning window already exists, it is shown again with the new data
                // instead of being created a second time.
                if (UI.Exists(UIs.WndLearning))
                {
                    UI.Show(Misc.UIs.WndLearning, new object[] { wordData });
                    return;
                }
                await UI.ShowAsync(Misc.UIs.WndLearning, new object[] { wordData }).SuppressCancellationThrow();
                // If the window still does not exist after the await, the flag is cleared so that
                // a later click can try again.
                if (!UI.Exists(UIs.WndLearning))
                    _proxy.isOpenLearningUI = false;
            }
        }

        private void OnClickSkipButton()
        {
            // Does not skip anything by itself. It only forwards the request as a notice.
            SendNotification("historystorycmds_click_skip_button");
        }
        #endregion
    }
}
