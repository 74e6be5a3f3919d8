/*
 * Runs the subpackage selection screen, which places a game panel and a story panel side by side
 * in one horizontal ScrollRect. OnInitData fetches the proxies and registers pointer and
 * late-update handlers. OnInitWidget must follow it to create the items, lay out both panels and
 * restore the saved scroll position. Scroll changes drive the background material, the tab
 * highlight, item visibility and whether the next click reaches the panels. Notifications move the
 * scroll, toggle the input mask, open windows or store state, and a half-second poll restarts icon
 * loading when the network returns.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Product;
using DG.Tweening;
using Hotfix.Download.UI;
using Hotfix.Table;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_SubpackagePanelMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_SubpackagePanelMediator";
        private readonly UI_Wnd_SubpackagePanelView _view;
        private GameDataProxy _gameDataProxy;
        private GamePanelTypesettingProxy _gamePanelTypesetting;
        private StoryPanelTypesettingProxy _storyPanelTypesetting;
        private PanelTypesettingProx _panelTypesetting;
        private GameConfigProxy _gameConfigProxy;
        private StoryConfigProxy _storyConfigProxy;
        private NewSubpackageIconProxy _newSubpackageIconProxy;
        private StoryPanelWidget _storyPanelWidget;
        private GamePanelWidget _gamePanelWidget;
        private ScrollRect _scrollRect;
        private Material _backgroundMat;
        /// <summary>
        /// Gates OnPointerClick. Pointer down and scroll changes set it, and a blocked click only
        /// re-arms it.
        /// </summary>
        private bool _couldClick = true;
        /// <summary>
        /// Starts true, so no scroll sound plays until a pointer down has cleared it.
        /// </summary>
        private bool _startScroll = true;
        private AniIconLoaderProxy _aniIconLoaderProxy;
        /// <summary>
        /// Seconds gathered since the last reachability check; it is reset to zero each time the
        /// 0.5 second threshold is reached.
        /// </summary>
        private float _networkReachabilityTimer;
        private NetworkReachability _networkReachability;

        public UI_Wnd_SubpackagePanelMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SubpackagePanelView;
        }

        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// Removes the two pointer handlers and the late-update poll that OnInitData registered.
        /// </summary>
        protected override void OnRemoved()
        {
            _view.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnPointerClick));
            _view.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown));
            _view.gameObject.UnHandleLateUpdateEvent(CheckNetworkReachability);
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("change_to_target_panel");
            list.Add("will_to_subpackage");
            list.Add("show_finish_download_window");
            list.Add("hide_finish_download_window");
            list.Add("change_u_i_mask_state");
            list.Add("update_new_subpackage_icon_info");
            list.Add("before_into_subpackage");
            return list;
        }

        /// <summary>
        /// Arguments are cast without checks, so each sender must pass the expected type in
        /// args[0]: a PanelType, a string item id or a bool.
        /// </summary>
        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "change_to_target_panel":
                    if ((GameDataProxy.PanelType)args[0] == GameDataProxy.PanelType.Game)
                    {
                        ChangeToGamePanel();
                    }
                    else if ((GameDataProxy.PanelType)args[0] == GameDataProxy.PanelType.Story)
                    {
                        ChangeToStoryPanel();
                    }

                    break;
                case "will_to_subpackage":
                    _view.Mask.SetActive(true);
                    break;
                case "show_finish_download_window":
                    string panelItemId = args[0] as string;
                    ShowFinishDownloadWindow(panelItemId);
                    break;
                case "hide_finish_download_window":
                    TryHideFinishDownloadWindow();
                    break;
                case "change_u_i_mask_state":
                    bool state = (bool)args[0];
                    _view.Mask.SetActive(state);
                    break;
                // Points the new-icon proxy at the first item of the chosen panel, so that panel
                // must already hold at least one item.
                case "update_new_subpackage_icon_info":
                    GameDataProxy.PanelType panelType = (GameDataProxy.PanelType)args[0];
                    if (panelType == GameDataProxy.PanelType.Game)
                    {
                        _newSubpackageIconProxy.targetItemObjBase = _gamePanelWidget.ItemObjBases[0];
                    }
                    else if(panelType==GameDataProxy.PanelType.Story)
                    {
                        _newSubpackageIconProxy.targetItemObjBase = _storyPanelWidget.ItemObjBases[0];
                    }
                    break;
                // Stores the horizontal scroll position so OnInitWidget can restore it through
                // SetScrollValue the next time the screen is built.
                case "before_into_subpackage":
                    _gameDataProxy.LastScrollNormalizedPosX = _scrollRect.normalizedPosition.x;
                    break;
            }
        }

        /// <summary>
        /// Must run before OnInitWidget, which uses every proxy and widget fetched here. The first
        /// ScrollRect found among the view's children is taken as the panel scroller.
        /// </summary>
        public override void OnInitData()
        {
            FrameTool.Set60FrameRate();
            _networkReachability = Application.internetReachability;
            _newSubpackageIconProxy = AppCore.Facade.GetProxy<NewSubpackageIconProxy>("NewSubpackageIconProxy");
            _gameConfigProxy = AppCore.Facade.GetProxy<GameConfigProxy>("GameConfigProxy");
            _storyConfigProxy = AppCore.Facade.GetProxy<StoryConfigProxy>("StoryConfigProxy");
            _gamePanelWidget = _view.GamePanel_Widget;
            _storyPanelWidget = _view.StoryPanel_Widget;
            _gamePanelWidget.Init();
            _storyPanelWidget.Init();
            _scrollRect = _view.gameObject.GetComponentInChildren<ScrollRect>();
            _scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
            _backgroundMat = _view.Background_Image.material;
            _gameDataProxy = AppCore.Facade.GetProxy<GameDataProxy>("GameDataProxy");
            _gamePanelTypesetting = AppCore.Facade.GetProxy<GamePanelTypesettingProxy>("GamePanelTypesettingProxy");
            _storyPanelTypesetting = AppCore.Facade.GetProxy<StoryPanelTypesettingProxy>("StoryPanelTypesettingProxy");
            _panelTypesetting = AppCore.Facade.GetProxy<PanelTypesettingProx>("PanelTypesettingProxy");
            _view.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnPointerClick));
            _view.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown));
            _view.gameObject.HandleLateUpdateEvent(CheckNetworkReachability);
        }

       
        /// <summary>
        /// Items are created before RequestForSuccess updates their download state. Because that
        /// method is async void, the steps after it can run before the request finishes, and its
        /// completion refreshes the items again. The closing OnScrollValueChanged call with a zero
        /// vector refreshes the background, tab highlight and item visibility once, as if the
        /// scroll stood at the start.
        /// </summary>
        public override void OnInitWidget()
        {
            _gamePanelWidget.InitCreatItem(_gameConfigProxy.GetCount());
            _storyPanelWidget.InitCreatItem(_storyConfigProxy.GetCount());
            RequestForSuccess();
            _gamePanelWidget.AddIconInfos();
            _storyPanelWidget.AddIconInfos();
            _view.PanelSeletcButtons_Widget.RegisterButtons();
            _aniIconLoaderProxy = AppCore.Facade.GetProxy<AniIconLoaderProxy>("AniIconLoaderProxy");
            _aniIconLoaderProxy.StartLoadWaitLoadIconList(FindNextIconNeedLoad);
            InitPanelTypesetting();
            SetScrollValue(_gameDataProxy.LastScrollNormalizedPosX);
            OnScrollValueChanged(Vector2.zero);
            XPI.Log.Info("创造园准备完成！！！！！！！！！！！！！！！！！！！！");
            Tools.Audio.GetBgmChannel().Play("main/audio/bgm/bgmbbbs00001.ogg", true);
            TryShowUpdateWindow();

            // Registers the parent-center entry on the view's ParentSystem with a condition that
            // always passes.
            _view.ParentSystem.ButtonDown(() => { return true; }, () => { OpenParentCenter(); }, 1.25f);
        }

        private void OpenParentCenter()
        {
            AppCore.UI.Close(UIs.WndFinishDownloadWindow);
            GameCenter.ShowParentCenter();
        }

        /// <summary>
        /// Runs every late update but checks reachability at most once per 0.5 seconds of summed
        /// frame time. It reacts only to a change, so a steady network state costs only the timer.
        /// </summary>
        private void CheckNetworkReachability()
        {
            _networkReachabilityTimer += Time.deltaTime;
            if (_networkReachabilityTimer < 0.5f)
            {
                return;
            }

            _networkReachabilityTimer = 0;
            if (_networkReachability != Application.internetReachability)
            {
                _networkReachability = Application.internetReachability;
                DoWhileInternetReachabilityChanged(_networkReachability);
            }
        }

        /// <summary>
        /// When any network becomes reachable, the subpackage data is requested again if none is
        /// loaded. The icon loader is stopped before both panels queue their icons again, so
        /// loading restarts from the new queue. Losing the network does nothing here.
        /// </summary>
        private void DoWhileInternetReachabilityChanged(NetworkReachability networkReachability)
        {
            switch (networkReachability)
            {
                case NetworkReachability.NotReachable:
                    break;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    if (!BundleSubAppData.HasData)
                    {
                        RequestForSuccess();
                    }

                    _aniIconLoaderProxy.Stop();
                    _gamePanelWidget.AddIconInfos();
                    _storyPanelWidget.AddIconInfos();
                    _aniIconLoaderProxy.StartLoadWaitLoadIconList(FindNextIconNeedLoad);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Game entries win: a story update is considered only when no game config is marked new,
        /// and only the first new entry of a list is used.
        /// </summary>
        private void TryShowUpdateWindow()
        {
            var newConfig = _gameConfigProxy.GameConfigs.Find(config => config.IsNew);
            if (newConfig != null)
            {
                TryShowUpdateWindow(GameDataProxy.PanelType.Game, newConfig.PANELITEMID);
                return;
            }

            var newStoryConfig = _storyConfigProxy.StoryConfigs.Find(config => config.IsNew);
            if (newStoryConfig != null)
            {
                TryShowUpdateWindow(GameDataProxy.PanelType.Story, newStoryConfig.ID);
            }
        }

        /// <summary>
        /// Skipped for new players and for items whose saved flag is already set. ShowUpdateWindow
        /// sets that flag, so this path shows a given item's window only once.
        /// </summary>
        private void TryShowUpdateWindow(GameDataProxy.PanelType panelType, string panelItemID)
        {
            //判断是否第一次打开app
            if (DataSave.GetBool("UpdateDataKey" + panelItemID) || _gameDataProxy.IsNewPlayer)
            {
                return;
            }

            ShowUpdateWindow(panelType, panelItemID);
        }
        
        /// <summary>
        /// Same lookup and priority as TryShowUpdateWindow, but without the saved-flag and
        /// new-player checks.
        /// </summary>
        private void ShowUpdateWindow()
        {
            var newConfig = _gameConfigProxy.GameConfigs.Find(config => config.IsNew);
            if (newConfig != null)
            {
                ShowUpdateWindow(GameDataProxy.PanelType.Game, newConfig.PANELITEMID);
                return;
            }

            var newStoryConfig = _storyConfigProxy.StoryConfigs.Find(config => config.IsNew);
            if (newStoryConfig != null)
            {
                ShowUpdateWindow(GameDataProxy.PanelType.Story, newStoryConfig.ID);
            }
        }


        /// <summary>
        /// The mask goes up and the flag is saved before the window is requested, so the flag is
        /// stored even if showing the window fails.
        /// </summary>
        private async
            void ShowUpdateWindow(GameDataProxy.PanelType panelType, string panelItemID)
        {
            _view.Mask.SetActive(true);
            DataSave.SaveBool("UpdateDataKey" + panelItemID, true);
            _newSubpackageIconProxy.SetPanelItemData(panelType, panelItemID);
            await AppCore.UI.ShowAsync(UIs.WndUpdateWindow);
        }

        private void TryHideFinishDownloadWindow()
        {
            AppCore.UI.Close(UIs.WndFinishDownloadWindow);
        }

        private void ShowFinishDownloadWindow(string panelItemID)
        {
            AppCore.UI.ShowAsync(UIs.WndFinishDownloadWindow, panelItemID);
        }

        //根据位置取得当前面板角标
        private int GetCurrentPanelIndex(Vector2 normalizedPos)
        {
            // Maps a normalized scroll x to panel 0 (game) or 1 (story). The x is shifted by 600
            // units over the scrollable range, then compared with the end of the game panel plus
            // spacing. Example: content 3900 and viewport 1200 give a range of 2700, and x 0.7
            // becomes (1890 + 600) / 2700 ≈ 0.92. With first offset 100, game length 2000 and
            // spacing 200, the boundary is 2300 / 2700 ≈ 0.85, so the result is 1.
            float centerOffset = _scrollRect.content.rect.size.x - _scrollRect.viewport.rect.size.x;
            float normalizedX = normalizedPos.x;
            normalizedX = (normalizedX * centerOffset + 600) / centerOffset;
            if (normalizedX <= 0)
            {
                return 0;
            }
            else if (normalizedX >= 1)
            {
                return 1;
            }


            float firstPanelLength = _panelTypesetting.firstPanelOffset + _gamePanelTypesetting.GetLength() +
                                     _panelTypesetting.spacing;
            float offest = firstPanelLength / centerOffset;
            if (offest < normalizedX)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Waits for the subpackage data request, then runs the update check and refreshes the
        /// download state of both panels. Callers do not await it.
        /// </summary>
        private async void RequestForSuccess()
        {
            await BundleSubAppData.RequestAsync();
            XPI.Log.Info("RequestForSuccess 创建时更新下载状态");
            MainSubAppCtrl.CheckUpdate();
            _gamePanelWidget.UpdateItemsDownloadState();
            _storyPanelWidget.UpdateItemsDownloadState();
        }

        /// <summary>
        /// Takes the queue in order and returns null for a missing or empty list.
        /// </summary>
        private AniIconInfo FindNextIconNeedLoad(List<AniIconInfo> waitLoadIconInfo)
        {
            if (waitLoadIconInfo == null || waitLoadIconInfo.Count == 0)
            {
                return null;
            }

            return waitLoadIconInfo[0];
        }

        //初始化面板排版信息
        private void InitPanelTypesetting()
        {
            // Content width is both panel lengths plus the leading, trailing and between-panel
            // gaps. Each panel is moved into the content and placed by its x. Example: game 2000,
            // story 1500, offsets 100 and 100 and spacing 200 give a width of 3900, with the game
            // panel at x 100 and the story panel at 2300.
            var gameTypesettingLength = _gamePanelTypesetting.GetLength();
            var storyTypesettingLength = _storyPanelTypesetting.GetLength();
            var sizeDelta = _scrollRect.content.sizeDelta;
            sizeDelta.x = gameTypesettingLength + storyTypesettingLength + _panelTypesetting.firstPanelOffset +
                          _panelTypesetting.lastPanelOffset + _panelTypesetting.spacing;
            _scrollRect.content.sizeDelta = sizeDelta;
            _gamePanelWidget.panelTransform.SetParent(_scrollRect.content);
            var gamePanelAchoredPos = _gamePanelWidget.panelTransform.GetComponent<RectTransform>().anchoredPosition;
            gamePanelAchoredPos.x = _panelTypesetting.firstPanelOffset;
            _gamePanelWidget.panelTransform.GetComponent<RectTransform>().anchoredPosition = gamePanelAchoredPos;
            _storyPanelWidget.panelTransform.SetParent(_scrollRect.content);
            var storyPanelAnchoredPos = _storyPanelWidget.panelTransform.GetComponent<RectTransform>().anchoredPosition;
            storyPanelAnchoredPos.x = _panelTypesetting.firstPanelOffset + gameTypesettingLength +
                                      _panelTypesetting.spacing;
            _storyPanelWidget.panelTransform.GetComponent<RectTransform>().anchoredPosition = storyPanelAnchoredPos;
        }

        //滑动到剧场面板
        private void ScrollToStoryPanel()
        {
            // Masks input for the one-second tween and lifts the mask on completion. The target is
            // the same ratio that ChangeToStoryPanel jumps to.
            _view.Mask.SetActive(true);
            var targetNormalizedPosX =
                (_gamePanelTypesetting.GetLength() + _panelTypesetting.firstPanelOffset) /
                (_scrollRect.content.rect.width - _scrollRect.viewport.rect.width);
            DOTween.To(() => { return _scrollRect.normalizedPosition.x; }, (x) => { SetScrollValue(x); },
                targetNormalizedPosX, 1).OnComplete(() =>
            {
                _view.Mask.SetActive(false);
            });
        }

        private void ChangeToStoryPanel()
        {
            // Game length plus leading offset over the scrollable range, for example (2000 + 100)
            // / (3900 - 1200) ≈ 0.78.
            var targetNormalizedPosX = (_gamePanelTypesetting.GetLength() + _panelTypesetting.firstPanelOffset) /
                                       (_scrollRect.content.rect.width -
                                        _scrollRect.viewport.rect.width);
            SetScrollValue(targetNormalizedPosX);
        }

        private void ChangeToGamePanel()
        {
            SetScrollValue(0);
        }

        /// <summary>
        /// Every scroll move goes through here. Only x changes, and it is clamped to 0..1, so 1.3
        /// becomes 1.
        /// </summary>
        private void SetScrollValue(float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            var normalizedPositon = _scrollRect.normalizedPosition;
            normalizedPositon.x = t;
            _scrollRect.normalizedPosition = normalizedPositon;
        }

        /// <summary>
        /// The background _Transitions value runs from 1 at the left end to 0 at the right. Clicks
        /// are allowed only while x lies just past either end, in (-0.001, 0) or (1, 1.001); any
        /// other value blocks them. The first change after a pointer down plays the scroll sound
        /// once.
        /// </summary>
        private void OnScrollValueChanged(Vector2 pos)
        {
            var posX = Mathf.Clamp(pos.x, 0, 1);
            _backgroundMat.SetFloat("_Transitions", 1 - posX);
            if ((pos.x > -0.001f && pos.x < 0) || (pos.x > 1f && pos.x < 1.001f))
            {
                _couldClick = true;
            }
            else
            {
                _couldClick = false;
            }

            var currentPanelIndex = GetCurrentPanelIndex(pos);
            _view.PanelSeletcButtons_Widget.ChangeButtonActive(currentPanelIndex);
            if (_startScroll == false)
            {
                _startScroll = true;
                Tools.Audio.GetSoundChannel().Play("main/audio/sound/sfxbbbs00002.ogg", false);
            }

            _gamePanelWidget.UpdateItemsActive();
            _storyPanelWidget.UpdateItemsActive();
        }

        /// <summary>
        /// A blocked click is swallowed and only re-arms clicking. An allowed click is passed to
        /// both panel widgets.
        /// </summary>
        private void OnPointerClick(PointerEventData eventData)
        {
            if (!_couldClick)
            {
                _couldClick = true;
            }
            else
            {
                _gamePanelWidget.OnPointerClick(eventData);
                _storyPanelWidget.OnPointerClick(eventData);
            }
        }

        /// <summary>
        /// A press made while the scroll still moves at a velocity magnitude of 5 or more blocks
        /// the following click. Every press also clears _startScroll, so the next scroll change
        /// plays its sound.
        /// </summary>
        private void OnPointerDown(PointerEventData eventData)
        {
            //速度超过一定幅度不能点击
            if (_scrollRect.velocity.magnitude >= 5)
            {
                _couldClick = false;
            }
            else
            {
                _couldClick = true;
            }

            _startScroll = false;
        }
    }
}
