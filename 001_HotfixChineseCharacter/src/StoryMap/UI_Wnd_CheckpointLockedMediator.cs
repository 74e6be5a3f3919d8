/*
 * Runs the popup that points the player to their next lesson, test or unit test, and closes it by
 * a button, the picture, a link or a timeout. On registration it reads the current lesson id and
 * fills in the picture, label and word slots once. On show it hides the guide and map activity,
 * plays a voice line and loads the title picture. It wires TV remote or back-button input and, for
 * lesson ids up to 3, schedules an automatic "go to learn" after 3 seconds. Close paths share
 * _isShow and _timeHandler: each stops the timer, bails once the window is no longer shown, and
 * reports the result through SharjahEventProxy.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static XPI.Res;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using static Hotfix.Audio;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_CheckpointLockedMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_CheckpointLockedMediator";
        /// <summary>
        /// Set with an "as" cast, so it is null if the mediator is built with a different view
        /// type; every handler reads it without a check.
        /// </summary>
        readonly UI_Wnd_CheckpointLockedView _view;

        SharjahEventProxy _sharjahProxy;

        LockedTopTitleWidget _topTitleWidget;
        GameProxy _gameProxy;
        /// <summary>
        /// Read once in OnRegistered and not refreshed, so a lesson change while the mediator lives
        /// is not picked up.
        /// </summary>
        int _lessonId;
        /// <summary>
        /// The auto-advance timeout; it is only created in OnShowed, so it stays null for lesson
        /// ids above 3 and all calls go through ?. or a null check.
        /// </summary>
        ITimeHandler _timeHandler;
        /// <summary>
        /// True from OnShowed until CloseWindow; the click, timeout and link handlers check it so
        /// that a second trigger (for example timer plus click) does nothing.
        /// </summary>
        bool _isShow;
        /// <summary>
        /// The first OpenTvManifest on TV builds the manifest through BindTvButtons; later opens
        /// only reopen the manifest under NAME.
        /// </summary>
        bool _isBindTvButton;
        /// <summary>
        /// Captured on a remote press and checked on release, so a release only acts when the press
        /// began while this window's manifest was current.
        /// </summary>
        string _currentManifestKey;

        public UI_Wnd_CheckpointLockedMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CheckpointLockedView;
        }

        protected override void OnRegistered()
        {
            // _gameProxy and _lessonId must be set before InitView, which reads both.
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _lessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId;
            InitView();
        }

        protected override void OnRemoved()
        {
            _view.GoToLearn_Button.onClick.RemoveListener(GoToLearnButtonOnClick);
            _view.CloseButton_Button.onClick.RemoveListener(CloseButtonOnClick);

            // Called here as well as in CloseWindow, so the remote handlers and the escape handler
            // are dropped even if the window is removed without being closed.
            CloseTvManifest();

            if (_timeHandler != null)
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
        }

        public override List<string> ListenNotices()
        {
            List<string> listenList = new List<string>();
            listenList.Add("appcmd_open_link_complete");
            listenList.Add("appcmd_open_link_fail");
            return listenList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_open_link_complete":
                    // args[0] is the LoginSource and args[1] the webview flag; notices from other
                    // sources are ignored, so only links opened from this popup affect it.
                    if ((LoginSource)args[0] == LoginSource.去学习弹窗)
                        OpenLinkComplete((bool)args[1]);
                    break;
                case "appcmd_open_link_fail":
                    if ((LoginSource)args[0] == LoginSource.去学习弹窗)
                        OpenDefaultLink();
                    break;
            }
        }

        public override void OnInitData()
        {
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        public override void OnInitWidget()
        {
            _topTitleWidget = AddWidget<LockedTopTitleWidget>(_view.TitlePicture.transform);
            // Touching the title widget only cancels the auto-advance; it does not close the
            // window.
            _topTitleWidget.SetOnClickCallback(() =>
            {
                _timeHandler?.Stop();
            });

            _view.GoToLearn_Button.onClick.AddListener(GoToLearnButtonOnClick);
            _view.CloseButton_Button.onClick.AddListener(CloseButtonOnClick);

            // Tapping the picture counts the same as the go-to-learn button.
            _view.TargetImage.OnClick(GoToLearnButtonOnClick);
        }

        /// <summary>
        /// async void: after each await the code checks Destroyed, because the mediator can be
        /// removed while the title or guide is loading, and continuing would touch a torn-down
        /// view.
        /// </summary>
        public override async void OnShowed()
        {
            base.OnShowed();
            _isShow = true;
            SendNotification("appcmd_hide_guide");
            SendNotification("storymapcmds_hide_map_activity");
            Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00002.ogg", Token, false);
            if (ChineseCharacterUtility.IsTV())
            {
                await _topTitleWidget.LoadTitlePicture();
                if (Destroyed)
                {
                    return;
                }
            }
            else
            {
                // Off TV, the guide window is shown first. The click guide, the appearance event
                // and the title only follow if this window is still showing once that await ends.
                await AppCore.UI.ShowAsync(Main.UIs.WndGuide);
                if (Destroyed)
                {
                    return;
                }

                if (AppCore.UI.IsShowing(Main.UIs.WndCheckpointLocked))
                {
                    // The pointing hand is not shown while the map download frame is open, so it
                    // is not drawn over that frame.
                    if (!AppCore.UI.IsShowing(Main.UIs.FrmMapDownload))
                    {
                        SendNotification("appcmd_show_click_guide", _view.GoToLearn_Button.transform.position);
                    }

                    _sharjahProxy.SendMapPopAppears(SharjahEventProxy.WindowType.去学习弹窗);
                    await _topTitleWidget.LoadTitlePicture();
                    if (Destroyed)
                    {
                        return;
                    }
                }
            }

            // Called on both platforms: on TV it sets up the remote, and elsewhere it may only
            // register the back-button handler.
            OpenTvManifest();
            
            if (AppCore.UI.IsShowing(Main.UIs.FrmMapDownload))
            {
                return;
            }

            // Auto-advance applies only to early lessons; e.g. _lessonId 2 schedules
            // GoToLearnButtonOnClick after 3 seconds, while _lessonId 4 returns here with no
            // timer.
            if (_lessonId > 3)
            {
                return;
            }
            
            _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, GoToLearnButtonOnClick, 3f);
        }

        void OpenLinkComplete(bool isWebView)
        {
            _sharjahProxy.SendMapPopResults(SharjahEventProxy.WindowType.去学习弹窗, SharjahEventProxy.WindowCloseType.跳转);
            // The jump result is reported in every case, but the window (and title) closes only
            // for a non-webview link while still shown; after a webview link it stays open.
            if (!isWebView && _isShow)
            {
                CloseWindow(true);
            }
        }

        void OpenDefaultLink()
        {
            // Fallback when the link fails: asks for the member center with this popup as the
            // source.
            AppCore.Facade.SendNotification("storymapcmds_open_member_center", MemberSource.去学习弹窗);
        }

        void GoToLearnButtonOnClick()
        {
            // Stops the timer first so it cannot fire later. The _isShow guard then makes a timer
            // call arriving after a click a no-op, so the result is reported once.
            _timeHandler?.Stop();
            if (!_isShow)
            {
                return;
            }

            // The camera tween is requested before closing and the checkpoint trigger after it, so
            // the checkpoint starts only once the popup is hidden.
            SendNotification("storymapcmds_camera_tween_to_character");
            CloseWindow();
            SendNotification("storymapcmds_auto_trigger_checkpoint");
            _sharjahProxy.SendMapPopResults(SharjahEventProxy.WindowType.去学习弹窗, SharjahEventProxy.WindowCloseType.跳转);
        }
        
        void CloseButtonOnClick()
        {
            _timeHandler?.Stop();
            if (!_isShow)
            {
                return;
            }

            CloseWindow();
            _sharjahProxy.SendMapPopResults(SharjahEventProxy.WindowType.去学习弹窗, SharjahEventProxy.WindowCloseType.关闭);
        }

        void CloseWindow(bool isHideTop = false)
        {
            // Cleared first so any handler that runs during or after closing sees the window as
            // gone.
            _isShow = false;
            if (isHideTop)
            {
                _topTitleWidget.Hide();
            }
            AppCore.UI.Hide(Main.UIs.WndCheckpointLocked);
            // Undoes what OnShowed hid: map activity comes back and the click guide is removed.
            SendNotification("storymapcmds_show_map_activity");
            SendNotification("appcmd_hide_click_guide");
            CloseTvManifest();
        }

        /// <summary>
        /// Picks the map to check: the current map while its state is 学习中, otherwise the last story
        /// map. If everything is learned, nothing is shown and the view keeps its default contents.
        /// </summary>
        void InitView()
        {
            StoryMapProxy proxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy") as StoryMapProxy;
            int mapId = proxy.mapId;

            if (proxy.MapLearnState != MapState.学习中)
            {
                mapId = _gameProxy.GetLastStoryMapID();
            }

            if (_gameProxy.IsAllFinishLearn())
            {
                return;
            }

            // 当前地图最大关卡值
            int mapMaxCheckpoint = _gameProxy.Config.GetChapterMaxCheckpoint(mapId);

            if (_gameProxy.CheckIsFinishedBeforeTesting(_lessonId))
            {
                // E.g. a map whose max checkpoint is 10 with _lessonId 11 shows the unit-test
                // picture; the BenBen variant is used when mapId is below displayBenBenMapId.
                if (_lessonId == mapMaxCheckpoint + 1)
                {
                    ShowUnitLesson(mapId < _gameProxy.Config.displayBenBenMapId);
                    return;
                }

                ShowNormalLesson(_lessonId);
                return;
            }

            // When CheckIsFinishedBeforeTesting returns false, the test for the previous lesson
            // (_lessonId - 1) is shown instead of the current one.
            ShowTestLesson(_lessonId - 1);
        }

        void ShowUnitLesson(bool isBenBen)
        {
            LoadTargetImage(isBenBen
                ? "storymapuiaddition.seg/ui/gotolearning/config/unit_benben.png"
                : "storymapuiaddition.seg/ui/gotolearning/config/unit_daidai.png");
            _view.Info_TextMeshProUGUI.text = "单元考";
            _view.TitleTip.SetActive(true);
        }

        void ShowTestLesson(int lesson)
        {
            string testName = _gameProxy.Config.GetCheckpointGame(lesson).UnitTestStr;
            LoadTargetImage(GetTestPath(testName));
            _view.Info_TextMeshProUGUI.text = "测试";
            _view.TitleTip.SetActive(true);
        }

        /// <summary>
        /// Checks run in order and the first match wins; a name matching none of them gets the
        /// rabbit picture.
        /// </summary>
        string GetTestPath(string testName)
        {
            //楷体 冰淇淋	烤串	海底抓鱼	开车	钓鱼
            if (testName.Contains("钓鱼"))
            {
                return "storymapuiaddition.seg/ui/gotolearning/config/test_fish.png";
            }

            if (testName.Contains("烤串"))
            {
                return "storymapuiaddition.seg/ui/gotolearning/config/test_bbq.png";
            }

            if (testName.Contains("冰淇淋机"))
            {
                return "storymapuiaddition.seg/ui/gotolearning/config/test_ice.png";
            }

            if (testName.Contains("开车"))
            {
                return "storymapuiaddition.seg/ui/gotolearning/config/test_driver.png";
            }

            if (testName.Contains("海底抓鱼"))
            {
                return "storymapuiaddition.seg/ui/gotolearning/config/test_undersea.png";
            }

            return "storymapuiaddition.seg/ui/gotolearning/config/test_rabbit.png";
        }
        
        /// <summary>
        /// Fills the word slots under WordParent in order. Null or empty words are skipped without
        /// using a slot, and filling stops when slots run out. E.g. words ["a","","b"] with 5 slots
        /// fill slots 0 and 1 with "a" and "b", leaving slots 2 to 4 as they were. Each slot needs
        /// a child at "字/Word" holding a TextMeshProUGUI.
        /// </summary>
        void ShowNormalLesson(int lesson)
        {
            string typeName = _gameProxy.Config.GetCheckpointGame(lesson).GameType;
            LoadTargetImage(GetLessonPath(typeName));
            List<string> words = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLessonWordList(lesson);
            int curWordIndex = 0;
            int wordParentChildCount = _view.WordParent.transform.childCount;
            for (int i = 0; i < words.Count; i++)
            {
                if (curWordIndex >= wordParentChildCount)
                {
                    break;
                }

                if (!words[i].IsNullOrEmpty())
                {
                    Transform curTrans = _view.WordParent.transform.GetChild(curWordIndex);
                    curTrans.gameObject.SetActive(true);
                    curTrans.Find("字/Word").GetComponent<TMPro.TextMeshProUGUI>().text = words[i];
                    curWordIndex += 1;
                }
            }
        }

        /// <summary>
        /// Checks run in order, first match wins; any other game type gets the gift picture.
        /// </summary>
        string GetLessonPath(string typeName)
        {
            if (typeName.Contains("打精灵"))
            {
                return "storymapuiaddition.seg/ui/gotolearning/config/lesson_fight.png";
            }
            
            if (typeName.Contains("粘纸片精灵"))
            {
                return "storymapuiaddition.seg/ui/gotolearning/config/lesson_copy.png";
            }

            return "storymapuiaddition.seg/ui/gotolearning/config/lesson_gift.png";
        }

        /// <summary>
        /// Loads in one call and uses the result at once; if the handle is null or not yet loaded,
        /// the image keeps its current sprite, with no retry.
        /// </summary>
        void LoadTargetImage(string path)
        {
            IRes<Sprite> img = AppCore.Res.Load<Sprite>(path);
            if (img == null || !img.IsLoaded)
            {
                return;
            }

            _view.TargetImage_Image.sprite = img.Result;
        }

        void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
                return;
            // Marked bound before sending, so later OpenTvManifest calls only reopen the manifest.
            _isBindTvButton = true;
            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null)
                manifest.isHideCursorWhenPressEnter = false;
            SendNotification("tvremotecontrollercmds_add_buttons", NAME, new GameObject[]
            {
                _view.GoToLearn, _view.CloseButton
            });
        }

        void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                if (_isBindTvButton)
                    SendNotification("tvremotecontrollercmds_open_manifest", NAME);
                else
                    BindTvButtons();

                // GoToLearn is the default remote focus each time the manifest opens.
                SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.GoToLearn);
                // Added on every open and removed in CloseTvManifest, so opens and closes must
                // stay paired to avoid a handler being added twice.
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        void CloseTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Hides the cursor before closing the manifest, so it does not stay on screen once
                // the popup is gone.
                RemoteControlManager.IsShowCursor = false;
                SendNotification("tvremotecontrollercmds_close_manifest", NAME);
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
            }
            
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        void OnPressTVButton(object buttonObject)
        {
            _currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }

        void OnReleaseTVButton(object buttonObject)
        {
            // The key is cleared on both paths, so each release consumes the press captured before
            // it.
            if (_currentManifestKey != NAME)
            {
                _currentManifestKey = null;
                return;
            }

            _currentManifestKey = null;

            // Remote Escape on this window acts as the close button.
            if ((RemoteControlButton)buttonObject == RemoteControlButton.Escape)
            {
                CloseButtonOnClick();
            }
        }

        /// <summary>
        /// On TV this does nothing, since remote Escape is handled in OnReleaseTVButton. With the
        /// back button enabled off TV it closes the popup. It returns true in every case.
        /// </summary>
        bool OnPressEscape()
        {
            if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton())
            {
                CloseButtonOnClick();
            }

            return true;
        }
    }
}
