/*
 * Drives the history detail panel, made up of a header image, a title row from
 * ArChineseDetailMenuGroupWidget and scrolling content from ArChineseDetailContentGroupWidget.
 * InitDetailPanel must run first: it looks up proxies and child widgets, caches starting positions
 * and registers UpdateCheck to run every frame. For the data already shown, ShowPanel only resets
 * the layout. Otherwise it hides the old items, awaits the header texture and rebuilds both groups
 * before showing them. While the panel is shown, UpdateCheck lifts the title row and the header
 * image by the distance the content has scrolled, stopping each at a computed top position.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArChineseDetailPanelWidget : BaseWidget
    {
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private AgeReadingProxy _ageReadingProxy;
        private ArNormalClickBaseWidget _closeButtonWidget;

        private ArChineseDetailMenuGroupWidget _menuGroupWidget;
        private ArChineseDetailContentGroupWidget _contentGroupWidget;

        private int _currentCheckIndex;
        /// <summary>
        /// Reference of the section last passed to ShowPanel. It starts as a placeholder object, so
        /// any first call, even with null, takes the loading path.
        /// </summary>
        private ChineseHistoryData _chineseHistoryData;
        /// <summary>
        /// Owner object for the frame loop registered in InitDetailPanel; it is created in
        /// Initialize and disposed in OnDispose.
        /// </summary>
        private ISObject _refSObject;
        /// <summary>
        /// False until the first ResetRectState; until then UpdateCheck leaves all positions alone.
        /// </summary>
        private bool _hasShow;
        private Vector2 _oriHeadImagePos;
        private Vector2 _currentHeadImagePos;
        private RectTransform _headImageRect;
        private RectTransform _menuAllRect;
        private float _maxMenuPosY;
        private float _maxHeadImagePosY;
        private Vector2 _oriMenuAllPos;
        private Vector2 _currentMenuAllPos;
        private RectTransform _contentAllRect;
        private Vector2 _oriContentAllPos;
        private Vector2 _currentContentAllPos;
        private Vector2 _oriBackPos;
        private Vector2 _currentBackPos;
        private RectTransform _backRect;
        private RectTransform _referMoveContentRect;
        private Vector2 _oriMoveContentPos;
        /// <summary>
        /// How far the content has moved in y since the last layout reset.
        /// </summary>
        private float _deltaY;

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _refSObject?.Dispose();
        }

        public void InitDetailPanel()
        {
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            _closeButtonWidget = AddWidget<ArNormalClickBaseWidget>(FindObject("ReferSafeArea/Back", transform).transform);
            // Closing goes through a notification rather than calling HidePanel here.
            _closeButtonWidget.SetClickCallback(() =>
            {
                AppCore.Facade.SendNotification("armainpanelcmds_hide_chinese_history_detail_panel");
            });

            _menuGroupWidget =
                AddWidget<ArChineseDetailMenuGroupWidget>(FindObject("菜单栏", transform).transform);
            _contentGroupWidget =
                AddWidget<ArChineseDetailContentGroupWidget>(FindObject("内容栏", transform).transform);
            _chineseHistoryData = new ChineseHistoryData("Empty", 0, "Empty", 1, 1);

            _backRect = _closeButtonWidget.transform.GetComponent<RectTransform>();
            _oriBackPos = _backRect.anchoredPosition;
            _currentBackPos = _oriBackPos;

            _headImageRect = _titleImage.GetComponent<RectTransform>();
            _oriHeadImagePos = _headImageRect.anchoredPosition;
            _currentHeadImagePos = _oriHeadImagePos;

            _menuAllRect = _menuGroupWidget.transform.GetComponent<RectTransform>();
            _contentAllRect = _contentGroupWidget.transform.GetComponent<RectTransform>();

            // The content group's scrolling content; UpdateCheck follows its y.
            _referMoveContentRect = FindObject("内容栏/Container/Mask/Content", transform).GetComponent<RectTransform>();

            // Example: a row 120 high caps the row's y at -60, and with a header 400 high the
            // header's cap is 200 - 60 = 140.
            _maxMenuPosY = -0.5f * _menuAllRect.sizeDelta.y;
            _maxHeadImagePosY = 0.5f * _headImageRect.sizeDelta.y - 0.5f * _menuAllRect.sizeDelta.y;
            SGlobal.CurrentScene.Time.AddFrameLoop(_refSObject, UpdateCheck, true);
        }

        /// <summary>
        /// Example: with the row starting at -460, content whose y rose by 300 puts the row at
        /// -160. A rise of 450 would give -10, which is held at -60, while the header keeps rising
        /// until its own cap.
        /// </summary>
        private void UpdateCheck(float t)
        {
            if (!_hasShow)
            {
                return;
            }

            _deltaY = _referMoveContentRect.anchoredPosition.y - _oriMoveContentPos.y;
            _currentMenuAllPos.y = _oriMenuAllPos.y + _deltaY;
            if (_currentMenuAllPos.y > _maxMenuPosY)
            {
                _currentMenuAllPos.y = _maxMenuPosY;
            }

            _menuAllRect.anchoredPosition = _currentMenuAllPos;

            _currentHeadImagePos.y = _oriHeadImagePos.y + _deltaY;
            if (_currentHeadImagePos.y > _maxHeadImagePosY)
            {
                _currentHeadImagePos.y = _maxHeadImagePosY;
            }

            _headImageRect.anchoredPosition = _currentHeadImagePos;
        }

        public async UniTask ShowPanel(ChineseHistoryData chineseHistoryData, int targetCheckPoint = -1,bool isFromInit = false)
        {
            //若为同一数据,则直接设置展示状态后return.
            if (_chineseHistoryData == chineseHistoryData)
            {
                // The comparison is by reference, so the built groups and loaded texture are kept
                // and only positions and visibility are reset.
                SetShowState(targetCheckPoint);
                return;
            }

            //网络检测
            if (!isFromInit)
            {
                // Skipped when called during initialisation; both exits of LoadPanelState send the
                // close-loading notification.
                AppCore.UI.Show(UIs.WndNetwork, true);
            }

            // The old titles, bars, header and row stay hidden while the new header texture loads;
            // the panel itself is already active.
            _menuGroupWidget.HideAllMenuItem();
            _contentGroupWidget.HideAllBar();
            _titleImage.gameObject.SetActive(false);
            _menuGroupWidget.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
            // Stored before the await so that LoadPanelState, on failure, resets the data only if
            // no newer call has replaced it.
            _chineseHistoryData = chineseHistoryData;
            await LoadPanelState(chineseHistoryData, targetCheckPoint);
        }

        private async UniTask LoadPanelState(ChineseHistoryData chineseHistoryData, int targetCheckPoint)
        {
            var texture = chineseHistoryData == null
                ? await AppCore.Res
                    .LoadAsync<Texture2D>("agereadingextra.seg/texture/历史故事封面/历史故事-宣传顶图.png", Token)
                    .AsUniTask()
                : await AppCore.Res
                    .LoadAsync<Texture2D>("agereadingextra.seg/texture/历史故事封面/历史故事-宣传顶图.png", Token)
                    .AsUniTask();
            // The panel may be disposed while awaiting, so no widget is touched after disposal or a
            // failed load. The stored data is reset so the same story loads again next time.
            if (IsDisposed || !texture.IsLoaded)
            {
                if (_chineseHistoryData == chineseHistoryData)
                {
                    _chineseHistoryData = new ChineseHistoryData("Empty", 0, "Empty", 1, 1);
                }

                AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
                return;
            }

            _titleImage.texture = texture.Result;

            // The menu group clears its selection in InitGroup, so the first title is selected
            // after it. Both groups lay out below the header using its height.
            _menuGroupWidget.InitGroup(chineseHistoryData, _headImageRect.sizeDelta.y);
            _contentGroupWidget.InitGroup(chineseHistoryData, _headImageRect.sizeDelta.y);
            //调用该函数,设置默认状态.
            _menuGroupWidget.SetOriState(0);

            _contentGroupWidget.LoadState();
            // The layout reset runs after both groups are built, because ResetRectState reads
            // their starting positions.
            SetShowState(targetCheckPoint);

            AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
        }

        private void UpdateAdaptiveContainer()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", FindObject("ReferSafeArea", transform)
                .GetComponent<SafeAreaAdaptiveContainer>());
        }

        public void SelectMenuContentItem(int index)
        {
            _contentGroupWidget.SelectContentBar(index);
        }

        /// <summary>
        /// Selects the title without the content notification, so the menu can follow a
        /// content-side change without sending the change back.
        /// </summary>
        public void ChangeMenuItemState(int index)
        {
            _menuGroupWidget.ChangeMenuItemState(index);
        }

        /// <summary>
        /// Puts the content, row, back button and header back at their starting positions;
        /// multiplying Vector2.up by a y also sets x to 0. _hasShow is set last, and since the
        /// content is back at its start, UpdateCheck begins from a delta of 0.
        /// </summary>
        private void ResetRectState()
        {
            _oriMoveContentPos = Vector2.up * _contentGroupWidget.oriMovePosY;
            _referMoveContentRect.anchoredPosition = _oriMoveContentPos;

            _oriMenuAllPos = Vector2.up * _menuGroupWidget.oriAllPosY;
            _currentMenuAllPos = _oriMenuAllPos;
            _menuAllRect.anchoredPosition = _currentMenuAllPos;

            _currentBackPos = _oriBackPos;
            _backRect.anchoredPosition = _oriBackPos;

            _currentHeadImagePos = _oriHeadImagePos;
            _headImageRect.anchoredPosition = _oriHeadImagePos;

            _hasShow = true;
        }

        private void SetShowState(int targetCheckPoint)
        {
            ResetRectState();
            _titleImage.gameObject.SetActive(true);
            _menuGroupWidget.gameObject.SetActive(true);
            _closeButtonWidget.Show();
            this.gameObject.SetActive(true);

            //当展示详细页面时，更新安全区域的尺寸.
            UpdateAdaptiveContainer();
        }

        /// <summary>
        /// Marks the content group's downloads as failed, stops all voices, hides the panel and
        /// clears the proxy's download item. The built groups and stored data remain, so showing
        /// the same section again skips loading.
        /// </summary>
        public void HidePanel()
        {
            _contentGroupWidget.ForceSetDownloadFail();
            Audio.Voice.StopAll(false, true);
            this.gameObject.SetActive(false);
            _closeButtonWidget.Hide();
            _ageReadingProxy.ClearDownloadItem();
        }

        private RawImage _titleImage;

        protected override void InitFinder()
        {
            base.InitFinder();
            _titleImage = FindObject("头图", transform).GetComponent<RawImage>();
            _clickMask = FindObject("ClickMask", transform);
        }

        private GameObject _clickMask;

        public void ShowClick()
        {
            _clickMask.SetActive(true);
        }

        public void HideClick()
        {
            _clickMask.SetActive(false);
        }

        public void StartDownloadAfterVerification()
        {
            _contentGroupWidget.StartDownloadAfterVerification();
        }

        protected ArChineseDetailPanelWidget(Transform transform) : base(transform)
        {
        }
    }
}
