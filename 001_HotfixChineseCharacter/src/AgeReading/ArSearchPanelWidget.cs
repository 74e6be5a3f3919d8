/*
 * Drives the search screen. It lays out the search field and the history, result, empty-result and
 * recommendation bars, then runs a search one content category at a time. StartSearchItem resets
 * the bars and starts SearchingCor. SearchingCor calls LoadSearchData for the current
 * _searchInfoType and polls _isInSearching every 0.02 s. The success and fail callbacks clear that
 * flag and advance the type. The loop ends once a branch sets the type to 无 or 12 s have passed in
 * total, and the outcome decides which bars show. InitSearchPanel must run before the show and
 * search methods, because it creates the child widgets they use.
 */
using System;
using System.Collections;
using Babybus.Uno;
using ILRuntime.Redstone;
using UnityEngine;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 搜索结果界面
    /// 大家都在看
    /// 历史记录
    /// 搜索结果
    /// </summary>
    public class ArSearchPanelWidget : BaseWidget
    {
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private AgeReadingProxy _ageReadingProxy;


        private ArSearchFiledWidget _searchFiledWidget;
        private ArSearchHistoryBarWidget _historyBarWidget;
        private ArSearchResultBarWidget _searchResultBarWidget;
        private ArSearchContentBarWidget _searchEmptyResultBarWidget;
        private ArSearchPushBarWidget _pushBarWidget;

        private ArNormalClickBaseWidget _closeButtonWidget;

        /// <summary>
        /// Set while a category request is pending; SearchingCor waits on it and the callbacks
        /// clear it.
        /// </summary>
        private bool _isInSearching;
        /// <summary>
        /// Last searched word, which the network retry action reuses.
        /// </summary>
        private string _word;

        /// <summary>
        /// Category being searched. It is incremented after each media or audio reply, and setting
        /// it to 无 stops the loop.
        /// </summary>
        private AgeReadingProxy.SearchInfoType _searchInfoType;
        private ILRSCoroutine.CoroutineID _searchingCor;
        /// <summary>
        /// Request sender, recreated for every search.
        /// </summary>
        private ArRequestControl _requestControl;

        /// <summary>
        /// Blocks input while a search runs; ShowClick and HideClick toggle it.
        /// </summary>
        private GameObject _clickMask;
        private RectTransform _searchRectTrans;
        private RectTransform _contentRectTrans;

        public void InitSearchPanel()
        {
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");

            _clickMask = FindObject("ClickMask", transform);
            _searchFiledWidget = AddWidget<ArSearchFiledWidget>(_searchRectTrans);


            _closeButtonWidget = AddWidget<ArNormalClickBaseWidget>(FindObject("ReferSafeArea/Back", transform).transform);
            _closeButtonWidget.SetClickCallback(() =>
            {
                AppCore.Facade.SendNotification("armainpanelcmds_hide_search_panel");
            });
            //历史记录
            _historyBarWidget = AddWidget<ArSearchHistoryBarWidget>(FindObject("适配对象/Container/Mask/Content/历史搜索", transform).transform);
            //相关内容bar
            _searchResultBarWidget = AddWidget<ArSearchResultBarWidget>(FindObject("适配对象/Container/Mask/Content/相关内容", transform).transform);
            //无相关内容bar
            _searchEmptyResultBarWidget = AddWidget<ArSearchContentBarWidget>(FindObject("适配对象/Container/Mask/Content/相关内容空状态", transform).transform);
            //推荐内容bar
            _pushBarWidget = AddWidget<ArSearchPushBarWidget>(FindObject("适配对象/Container/Mask/Content/大家都在看", transform).transform);


            // 适配 内容 大小
            RectTransform timesTable = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).GetComponent<RectTransform>();
            // Content takes the window layer's full size. The container fills it minus the search
            // bar height and is shifted down by half that height, e.g. a 1920×1080 layer with a
            // 200-high bar gives a 1920×880 container at y −100.
            _contentRectTrans.sizeDelta = new Vector2(timesTable.rect.width, timesTable.rect.height);
            _contentRectTrans.anchoredPosition = Vector2.zero;

            var containerRectTrans = FindObject("适配对象/Container", transform).GetComponent<RectTransform>();
            containerRectTrans.sizeDelta = new Vector2(_contentRectTrans.sizeDelta.x, _contentRectTrans.sizeDelta.y - _searchRectTrans.sizeDelta.y);
            containerRectTrans.anchoredPosition = new Vector2(0, -_searchRectTrans.sizeDelta.y * 0.5f);


            // The mask and inner content take the container size, and each bar gets its width from
            // that size.
            var maskRectTrans = FindObject("适配对象/Container/Mask", transform).GetComponent<RectTransform>();
            maskRectTrans.sizeDelta = containerRectTrans.sizeDelta;
            maskRectTrans.anchoredPosition = Vector2.zero;

            var contentRectTrans = FindObject("适配对象/Container/Mask/Content", transform).GetComponent<RectTransform>();
            contentRectTrans.sizeDelta = maskRectTrans.sizeDelta;
            contentRectTrans.anchoredPosition = Vector2.zero;

            // InitBarState uses only the width of this size.
            _historyBarWidget.InitBarState(contentRectTrans.sizeDelta);
            _searchResultBarWidget.InitBarState(contentRectTrans.sizeDelta);
            _searchEmptyResultBarWidget.InitBarState(contentRectTrans.sizeDelta);
            _pushBarWidget.InitBarState(contentRectTrans.sizeDelta);
        }

        public void ShowPanel(AgeReadingProxy.AgeType ageType, AgeReadingServerResult serverResult)
        {
            var proxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            // Marks the proxy as entered from search; HidePanel clears the flag.
            proxy.isFromSearch = true;

            HideClick();

            // The recommendation bar is filled from the given server result; the history bar shows
            // only if it has items.
            _pushBarWidget.UpdateBar(ageType, serverResult);
            _historyBarWidget.ShowBar();
            _searchEmptyResultBarWidget.HideBar();

            gameObject.SetActive(true);
            // Starts the focus-watching frame loop, which NormalHide and HidePanel stop.
            _searchFiledWidget.StartCheckCurrentState();

            UpdateAdaptiveContainer();
            _closeButtonWidget?.BindEscapeHandler();
        }

        private void UpdateAdaptiveContainer()
        {
            // Asks the screen adapter to fit the safe-area container; this runs on every show.
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", FindObject("ReferSafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>());
        }

        public void HidePanel()
        {
            var proxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            proxy.isFromSearch = false;

            // Restores the idle layout, with history and recommendations visible and results
            // hidden, for the next opening.
            _historyBarWidget.ShowBar();
            _searchResultBarWidget.HideBar();
            _searchEmptyResultBarWidget.HideBar();
            _pushBarWidget.ShowBar();

            gameObject.SetActive(false);

            // Removes a running search coroutine along with the panel.
            if (_searchingCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_searchingCor);
                _searchingCor = null;
            }

            HideClick();
            // Closes any loading view that a pending search left open.
            AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
            _searchFiledWidget.StopCheckCurrentState();
            _closeButtonWidget?.UnBindEscapeHandle();
        }

        /// <summary>
        /// Toggles only visibility, the focus loop and the escape binding, leaving the bars and
        /// search state as they are.
        /// </summary>
        public void NormalShow()
        {
            gameObject.SetActive(true);
            _searchFiledWidget.StartCheckCurrentState();
            UpdateAdaptiveContainer();
            _closeButtonWidget?.BindEscapeHandler();
        }

        public void NormalHide()
        {
            gameObject.SetActive(false);
            _searchFiledWidget.StopCheckCurrentState();
            _closeButtonWidget?.UnBindEscapeHandle();
        }

        public bool CheckIsActive()
        {
            return gameObject.activeSelf;
        }

        public void ShowClick()
        {
            _clickMask.SetActive(true);
        }

        public void HideClick()
        {
            _clickMask.SetActive(false);
        }

        /// <summary>
        /// Clearing the reference after disposal lets RegisterRequestControl always begin from a
        /// new control.
        /// </summary>
        private void RemoveRequestControl()
        {
            if (_requestControl != null)
            {
                _requestControl.Dispose(true);
                _requestControl = null;
            }
        }

        private void RegisterRequestControl()
        {
            RemoveRequestControl();
            // The control gets its own new GameObject; this local name hides the widget's
            // gameObject property.
            var gameObject = new GameObject();
            _requestControl = AddWidget<ArRequestControl>(gameObject.transform);
        }

        public void StartSearchItem(string word)
        {
            // Each search gets a new request control, which replaces the one from an earlier
            // search.
            RegisterRequestControl();

            _word = word;
            // Shows the network window. The retry action below reruns the search with _word, the
            // word most recently stored here.
            AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.WndNetwork, true);

            _ageReadingProxy.ageReadingCommonProxy.SetForceNetRetryAction(() =>
            {
                StartSearchItem(_word);
            }, null);

            // Blocks input until SearchingCor finishes and calls HideClick.
            ShowClick();

            // The word is added to history, then the history bar is hidden for the search.
            _historyBarWidget.UpdateHistoryItem(word);
            _historyBarWidget.HideBar();

            _searchResultBarWidget.ResetCurrentBar();
            // The placeholder becomes the searched word, so submitting an empty field repeats this
            // search.
            _searchFiledWidget.UpdatePlaceholderText(word);
            _searchResultBarWidget.HideBar();
            _searchEmptyResultBarWidget.HideBar();
            _pushBarWidget.HideBar();

            // Any search already in progress is removed before the new coroutine starts, so only
            // one runs at a time.
            if (_searchingCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_searchingCor);
            }

            _searchingCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, SearchingCor(word));
        }

        private IEnumerator SearchingCor(string word)
        {
            // One waiter, reused for every 0.02 s poll.
            Coro.CoroWaiter frame = Coro.Wait(0.02f);

            _searchInfoType = AgeReadingProxy.SearchInfoType.视频;
            // Elapsed time is counted across all categories, not per request. After 600 polls, 12
            // s in total, the search gives up.
            var time = 0f;

            var isTimeOutFail = false;
            // Each pass sends one category. LoadSearchData or the callbacks advance
            // _searchInfoType, and any branch that sets 无 ends the loop.
            while (_searchInfoType != AgeReadingProxy.SearchInfoType.无)
            {
                if (isTimeOutFail) break;

                LoadSearchData(word);
                while (_isInSearching)
                {
                    yield return frame;
                    time += 0.02f;
                    // Polling runs only while a request is pending. Synchronous branches (local
                    // data, no network, unknown type) clear the flag at once, so no wait happens.
                    if (time >= 12)
                    {
                        isTimeOutFail = true;
                        break;
                    }
                }
            }

            // On timeout only the bars change: the empty-result and recommendation bars show.
            if (isTimeOutFail)
            {
                _searchResultBarWidget.HideBar();
                _searchEmptyResultBarWidget.ShowBar();
                _pushBarWidget.ShowBar();
            }
            else
            {
                // Normal completion drops the retry action and closes loading. Results show if the
                // result bar received any; otherwise the empty-result and recommendation bars
                // show.
                _ageReadingProxy.ageReadingCommonProxy.SuccessRemoveRetryAction();
                AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
                if (_searchResultBarWidget.CheckIsGetResult())
                {
                    _searchResultBarWidget.LoadBarState(word);
                    _searchResultBarWidget.ShowBar();
                    _searchEmptyResultBarWidget.HideBar();
                    _pushBarWidget.HideBar();
                }
                else
                {
                    _searchResultBarWidget.HideBar();
                    _searchEmptyResultBarWidget.ShowBar();
                    _pushBarWidget.ShowBar();
                }
            }

            // Input is unblocked in both outcomes.
            HideClick();
        }

        private void LoadSearchData(string word)
        {
            // Set before sending, so SearchingCor waits until a callback clears it.
            _isInSearching = true;


            XPI.Log.Info($"开始检索，关键词：{word} 当前类型{_searchInfoType}", Color.green);
            // Video and audio go to the server and 历史故事 is filled locally; any other value ends
            // the search.
            if (_networkStatusProxy.CheckNetworkConnected())
            {
                switch (_searchInfoType)
                {
                    case AgeReadingProxy.SearchInfoType.视频:
                        var mediaRequest = new GetAgeReadingSearchMediaRequest();
                        mediaRequest.keyWord = word;
                        _requestControl.SendAgeReadingSearchMessage(mediaRequest, GetDataSuccess, GetDataFail);
                        break;
                    case AgeReadingProxy.SearchInfoType.音频:
                        var audioRequest = new GetAgeReadingSearchAudioRequest();
                        audioRequest.keyWord = word;
                        _requestControl.SendAgeReadingSearchMessage(audioRequest, GetDataSuccess, GetDataFail);
                        break;
                    case AgeReadingProxy.SearchInfoType.历史故事:
                        LoadChineseData(word);
                        break;
                    default:
                        XPI.Log.Error("超出了 检查检查");
                        _isInSearching = false;
                        _searchInfoType = AgeReadingProxy.SearchInfoType.无;
                        break;
                }
            }
            else
            {
                // Without a network this pass ends the loop and shows a tip. SearchingCor then
                // takes its non-timeout branch.
                _isInSearching = false;
                _searchInfoType = AgeReadingProxy.SearchInfoType.无;
                XPI.Log.Info("没有网络", Color.red);
                var refProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
                refProxy.ShowWithoutNetTip();
            }
        }

        private void GetDataSuccess(BBJsonObject jsonObject)
        {
            // Replies that arrive after disposal are ignored.
            if (IsDisposed) return;

            // In the editor only, the raw reply is written to AgeReadingSearchOutputMedia.txt or
            // AgeReadingSearchOutputAudio.txt under Application.dataPath, replacing the earlier
            // file.
            if (XPI.Sys.Info.IsEditor)
            {
                var tempMediaStr = "Media";
                if (_searchInfoType == AgeReadingProxy.SearchInfoType.音频)
                    tempMediaStr = "Audio";

                var strJsonFileName = "AgeReadingSearchOutput" + tempMediaStr + ".txt";
                var wPath = Application.dataPath + "/" + strJsonFileName;

                using (System.IO.StreamWriter sw1 = new System.IO.StreamWriter(wPath))
                {
                    sw1.Write(jsonObject.ToString());
                }

                XPI.Log.Info("保存本地json文件：" + wPath, Color.green);
            }

            try
            {
                // Any type other than 视频 is parsed as audio. The parsed result goes to its slot in
                // UpdateResultBar, with null in the other slot.
                if (_searchInfoType == AgeReadingProxy.SearchInfoType.视频)
                {
                    var result = new ArSearchMediaServerResult(jsonObject);
                    result.RemoveLimitMedia();
                    _searchResultBarWidget.UpdateResultBar(result, null);
                }
                else
                {
                    var result = new ArSearchAudioServerResult(jsonObject);
                    result.RemoveLimitAudio();
                    _searchResultBarWidget.UpdateResultBar(null, result);
                }

                // Moves to the next enum value and releases the wait in SearchingCor.
                _searchInfoType++;
                _isInSearching = false;
            }
            catch (Exception e)
            {
                XPI.Log.Exception(e);
                // A parse error is treated as a failed request with code -1, which still advances
                // the category so the search goes on.
                GetDataFail("-1", "解析数据失败");
            }
        }

        private void GetDataFail(string errorCode, string msg)
        {
            if (IsDisposed) return;

            XPI.Log.Error("数据获取失败：" + errorCode + " - " + msg);
            XPI.Log.Info("数据获取失败 展示拉取失败面板", Color.red);
            // A failed category is skipped instead of ending the whole search.
            _searchInfoType++;
            _isInSearching = false;
        }

        private void LoadChineseData(string word)
        {
            // Passes the word to the result bar without a request, then sets 无, so this category
            // is the last.
            _searchResultBarWidget.UpdateChineseHistoryDataData(word);
            _searchInfoType = AgeReadingProxy.SearchInfoType.无;
            _isInSearching = false;
        }


        protected ArSearchPanelWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Search bar rect whose height InitSearchPanel subtracts from the content.
            _searchRectTrans = FindObject("搜索栏对象", transform).GetComponent<RectTransform>();
            _contentRectTrans = FindObject("适配对象", transform).GetComponent<RectTransform>();
            //不检索页面
            _clickMask = FindObject("ClickMask", transform);
        }
    }
}
