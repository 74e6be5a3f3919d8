/*
 * Drives a paged sprite-atlas panel. It reacts to facade notifications, builds up to nine map
 * pages on demand, lets the player swipe or press buttons to slide between neighboring pages, and
 * plays a spawn animation when a sprite on the current page is clicked. Show awaits InitData,
 * whose setup runs once: it loads the effects, the page indicator points, the display prefab and
 * the first pages, then wires the buttons and a per-frame update. A bar of obtained but unposted
 * sprites can be dragged onto pages; a force-move notice turns to the sprite's page, and a cancel
 * notice either posts the sprite or restores the item. A one-time guide state locks swiping and
 * buttons until the first post completes, while _lastPage, _currentPage, _nextPage and
 * _currentMapIndex are the shared state every turn method rotates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Mediator bound to the atlas view. Pages are widgets cached in _atlasDic by name, and the
    /// flags _canDrag, _isMoving and _isClicking together gate all input.
    /// </summary>
    public class UI_Frm_HlLandSpriteAtlasMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_HlLandSpriteAtlasMediator";

        readonly UI_Frm_HlLandSpriteAtlasView _view;

        /// <summary>
        /// False until Show finishes initialization, and cleared during page slides and sprite
        /// animations so swipes and button clicks are ignored.
        /// </summary>
        bool _canDrag = false;

        /// <summary>
        /// Number of pages. The 1-based _currentMapIndex runs from 1 to this value, and InitPoint
        /// creates this many indicator points.
        /// </summary>
        int _maxIndex = 9;
        /// <summary>
        /// True between a press that began outside the sprite bar and its release; OnUpdate
        /// compares the release position with _lastPos.
        /// </summary>
        bool _isDown = false;
        Vector2 _lastPos;
        private HlMainLandProxy _mainLandProxy;
        private HomelandDayNightProxy _homelandDayNightProxy;

        HlLandSpriteAtlasPosWidget _spritePos;

        /// <summary>
        /// Point sprite for unselected pages, taken from the first indicator image before any point
        /// is highlighted.
        /// </summary>
        Sprite _normalPointSprite;

        /// <summary>
        /// Neighbor page objects: _lastPage sits at LastPagePos, _currentPage at the panel origin
        /// and _nextPage at NextPagePos. Each turn rotates them.
        /// </summary>
        GameObject _nextPage;
        GameObject _currentPage;
        GameObject _lastPage;
        /// <summary>
        /// Key in _atlasDic of the page marked current; it is updated at the end of each turn.
        /// </summary>
        private string _currentAtlasName = "";

        List<Image> _pointImages;

        Sprite _currentPointSprite;

        /// <summary>
        /// 1-based index of the shown page; point image _currentMapIndex - 1 is the highlighted
        /// one.
        /// </summary>
        int _currentMapIndex = 1;

        /// <summary>
        /// Every page widget created so far, keyed by GetPageName. Entries are only added, so
        /// turning back to a page reuses its object.
        /// </summary>
        Dictionary<string, HlLandSpriteAtlasPageWidget> _atlasDic;

        /// <summary>
        /// Sprite ids reported as obtained by GameProxy, passed to every page widget when it is
        /// created.
        /// </summary>
        private List<string> _gotSpriteList;
        private HlLandSpriteAtlasOptionBarWidget _barWidget;
        /// <summary>
        /// Makes InitData run its setup only once; later Show calls just show the panel again.
        /// </summary>
        private bool _isInit = false;
        private bool _isInGuideState = false;
        private HlLandSpriteAtlasOptionItemWidget _guideSpriteItem;
        /// <summary>
        /// Handle of the looping guide voice coroutine. It is removed when the guide drag hides and
        /// when the mediator is removed.
        /// </summary>
        private ILRSCoroutine.CoroutineID _loopGuideVoice;
        private HlLandSpriteAtlasOutlineWidget _outlineWidget;
        private GameObject _bornEffect;
        private GameObject _fallEffect;
        private GameObject _bgEffect;
        /// <summary>
        /// The view component is cast with as, so a component of another type leaves _view null.
        /// </summary>
        public UI_Frm_HlLandSpriteAtlasMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_HlLandSpriteAtlasView;
        }

        /// <summary>
        /// Notices handled by HandleNotices; the names must match the switch cases there exactly.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("homelandmainlandcmds_show_sprite_atlas");
            list.Add("networkstatuscmds_network_disconnected");
            list.Add("networkstatuscmds_network_status_changed");
            list.Add("homelandmainlandcmds_force_movet_to_target_page");
            list.Add("homelandmainlandcmds_cancle_force_movet_to_target_page");
            return list;
        }

        /// <summary>
        /// Argument positions are fixed per notice: a network status enum, a sprite id string, or
        /// an option item followed by a success flag.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandmainlandcmds_show_sprite_atlas":
                    this.Show();
                    break;
                case "networkstatuscmds_network_disconnected":
                    this.StopDownload();
                    break;
                case "networkstatuscmds_network_status_changed":
                    this.OnChangeNetworkStatus((NetworkStatusProxy.NetworkStatus)args[0]);
                    break;
                case "homelandmainlandcmds_force_movet_to_target_page":
                    this.OnForceMoveToTargetPage((string)args[0]);
                    break;
                case "homelandmainlandcmds_cancle_force_movet_to_target_page":
                    this.OnCancelForceMoveToTargetPage((HlLandSpriteAtlasOptionItemWidget)args[0], (bool)args[1]);
                    break;
            }
        }

        /// <summary>
        /// Stops the guide voice loop so the coroutine does not outlive the mediator.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            if (_loopGuideVoice != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoice);
                _loopGuideVoice = null;
            }
        }

        /// <summary>
        /// Caches the two proxies whose flags Show sets and OnClickCloseButton resets.
        /// </summary>
        public override void OnInitData()
        {
            base.OnInitData();
            _homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");
            _mainLandProxy = AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy");
        }

        /// <summary>
        /// Set when Show hid the day-night duration window, so closing can show that window again.
        /// </summary>
        private bool _isNeedShowSetDurationUI = false;

        /// <summary>
        /// Async void, so callers do not wait. The click mask stays active while InitData runs, and
        /// the Destroyed check stops all further work if the mediator was torn down during the
        /// await.
        /// </summary>
        async void Show()
        {
            _isNeedShowSetDurationUI = false;
            if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.WndHlDayNightSetDuartion))
            {
                AppCore.UI.Hide(UIs.WndHlDayNightSetDuartion);
                _isNeedShowSetDurationUI = true;
            }
            _homelandDayNightProxy.isShowOther = true;
            _mainLandProxy.isShowSpriteAtlas = true;
            AppCore.Facade.SendNotification("homelandcmds_hide_flower_title");
            _view.ClickMask.SetActive(true);
            // SuppressCancellationThrow turns cancellation into a result instead of an exception,
            // so the Destroyed check below decides whether to continue.
            await InitData().SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            // Moves the panel's parent to the end of its siblings so it draws over the other UI.
            _view.Panel.transform.parent.SetAsLastSibling();
            _view.Panel.SetActive(true);
            _view.ClickMask.SetActive(false);
            _canDrag = true;
            SendNotification("screenadaptivecmds_adapt_ui", _view.SafeArea_SafeAreaAdaptiveContainer);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }

            // The guide runs while GameProxy reports the post-to-atlas guide as not done.
            // Otherwise, the first ever opening plays a voice line after 0.85 seconds, and the bar
            // of unposted sprites is shown.
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlHasPostSpriteToAtlasGuide())
            {
                EnterGuideState();
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").CompleteOpenSpriteAtlas();
            }
            else
            {
                if (!AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").HasOpenSpriteAtlas())
                {
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").CompleteOpenSpriteAtlas();
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02023.ogg");
                    }, 0.85f);
                }
                ShowBar();
            }
        }

        /// <summary>
        /// Obtained sprites still to be posted; InitBar fills this list and each page widget
        /// receives it.
        /// </summary>
        private List<string> _needPostsSpriteList;
        /// <summary>
        /// The body runs once, and step order matters. InitAtlas needs _spritePos, whose transform
        /// CreatePage moves to the top, and it also needs _gotSpriteList and _needPostsSpriteList,
        /// which pages receive in Init.
        /// </summary>
        async UniTask InitData()
        {
            if (!_isInit)
            {
                _isInit = true;
                // The three effect objects are the first three children of the Effect node, in
                // this order, so the view must provide at least three.
                _bornEffect = _view.Effect.transform.GetChild(0).gameObject;
                EffectManager.ShowHolders("精灵生成特效_Holder", _bornEffect);
                _fallEffect = _view.Effect.transform.GetChild(1).gameObject;
                EffectManager.ShowHolders("精灵落地特效_Holder", _fallEffect);
                _bgEffect = _view.Effect.transform.GetChild(2).gameObject;
                EffectManager.ShowHolders("精灵展示气氛特效_Holder", _bgEffect);

                _gotSpriteList = new List<string>();
                // The result of this call is not kept.
                Finder.All<SpriteData>();
                _gotSpriteList = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetGotSprite();
                InitBar();
                await InitPoint().SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                _view.TitleText_TextMeshProUGUI.text = GetPageName(_currentMapIndex);

                var assetSprite = await AppCore.Res.LoadAsync<GameObject>("homelandspeiteatlas.seg/prefab/图鉴展示.prefab", Token);
                // If the display prefab fails to load, no pages are created and AddClickListener
                // is never called, leaving the buttons and swipes unwired.
                if (assetSprite.IsLoaded && !Destroyed)
                {
                    _spritePos = AddWidget<HlLandSpriteAtlasPosWidget>(UnityEngine.Object.Instantiate(assetSprite.Result, _view.transform).transform);
                    _spritePos.InitPos();
                    await InitAtlas().SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }

                    // The display learns the starting page only after the pages exist.
                    _spritePos.UpdateCurrentPageIndex(_currentMapIndex);
                    AddClickListener();
                }
            }
        }

        /// <summary>
        /// Keeps obtained sprites that are neither S00 nor s00 nor already posted. The bar and
        /// outline widgets exist only when at least one sprite remains, so _barWidget and
        /// _outlineWidget can stay null.
        /// </summary>
        void InitBar()
        {
            var _needCheckSprites = AppCore.Facade.GetProxy<GameProxy>("GameProxy").GetHasPostSprite();
            _needPostsSpriteList = new List<string>();
            for (int i = 0; i < _gotSpriteList.Count; i++)
            {
                if (_gotSpriteList[i] != "S00" && _gotSpriteList[i] != "s00" && !_needCheckSprites.Contains(_gotSpriteList[i]))
                {
                    _needPostsSpriteList.Add(_gotSpriteList[i]);
                }
            }

            if (_needPostsSpriteList.Count > 0)
            {
                _barWidget = AddWidget<HlLandSpriteAtlasOptionBarWidget>(_view.transform.Find("角色贴纸栏"));
                _barWidget.InitBar(_needPostsSpriteList);

                _outlineWidget = AddWidget<HlLandSpriteAtlasOutlineWidget>(_view.Panel.transform.Find("精灵描边"));
                _outlineWidget.InitOutLineData();
            }
        }

        /// <summary>
        /// The bar and the page indicator points take turns: showing the bar hides PointBar, and
        /// HideBar shows it again.
        /// </summary>
        void ShowBar()
        {
            if (_barWidget == null)
            {
                return;
            }
            _barWidget.ShowBar();
            _view.Panel.transform.Find("按钮/PointBar").gameObject.SetActive(false);
        }

        /// <summary>
        /// Does nothing without a bar, since the guide needs an unposted sprite to drag. Otherwise
        /// it hides the navigation buttons, takes the guide item from the bar and turns to that
        /// item's page; the drag hint starts once the bar reports it is shown.
        /// </summary>
        public void EnterGuideState()
        {
            if (_barWidget == null)
            {
                return;
            }

            AppCore.UI.Show(UIs.WndGuide);
            _isInGuideState = true;
            HideButton();
            _guideSpriteItem = _barWidget.GuideSprite();
            // The guide sprite becomes the dragged sprite, so a successful cancel notice posts it.
            _currentDragSprite = _guideSpriteItem.SpriteId;
            AutoMoveToTargetPage(_guideSpriteItem.SpriteId);
            _barWidget.ShowBar(ShowGuideDrag);
            _view.Panel.transform.Find("按钮/PointBar").gameObject.SetActive(false);
        }

        /// <summary>
        /// Draws a drag hint from the bar item to the position the current page gives for the same
        /// sprite, then starts the repeating voice prompt.
        /// </summary>
        void ShowGuideDrag()
        {
            if (!_isInGuideState)
            {
                return;
            }

            var startPos = _guideSpriteItem.GetImageTrans().position;
            var endPos = _atlasDic[GetPageName(_currentMapIndex)].GetGuideSpritePos(_guideSpriteItem.SpriteId);
            AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", startPos, endPos, 1f, false);
            _loopGuideVoice = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayGuideVoice());
        }



        /// <summary>
        /// Waits 0.65 seconds, then repeats the prompt for as long as the guide lasts. Each wait is
        /// 5 seconds plus the length Play returns, so a 3-second line recurs every 8 seconds.
        /// </summary>
        IEnumerator PlayGuideVoice()
        {
            yield return Coro.Wait(0.65f);
            Audio.Voice.StopAll();
            float inerval = 5 + Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02044.ogg").Length;
            while (_isInGuideState)
            {
                yield return Coro.Wait(inerval);
                Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02044.ogg");
            }
        }

        /// <summary>
        /// Clears the hint and the voice loop but keeps the guide flag, so a failed drop can call
        /// ShowGuideDrag again.
        /// </summary>
        void HideGuideDrag()
        {
            if (!_isInGuideState)
            {
                return;
            }

            AppCore.Facade.SendNotification("appcmd_hide_guide");
            if (_loopGuideVoice != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoice);
                _loopGuideVoice = null;
            }
        }


        /// <summary>
        /// Guarded by the flag, so calling it outside the guide, as the post-completion callback
        /// may, has no effect. It ends the guide in the bar, the current page and GameProxy, then
        /// restores the page buttons.
        /// </summary>
        void CompleteGuideState()
        {
            if (!_isInGuideState)
            {
                return;
            }

            AppCore.UI.Close(UIs.WndGuide);
            _isInGuideState = false;

            if (_barWidget != null)
            {
                _barWidget.CompleteGuideState();
            }
            _atlasDic[GetPageName(_currentMapIndex)].CompleteGuideState();
            _isInGuideState = false;
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").CompletePostSpriteToAtlasGuide();
            ShowButton();
        }

        void HideBar()
        {
            if (_barWidget == null)
            {
                return;
            }
            _barWidget.HideBar();
            _view.Panel.transform.Find("按钮/PointBar").gameObject.SetActive(true);
        }

        /// <summary>
        /// Destroys the bar and nulls the field, so later ShowBar, HideBar and EnterGuideState
        /// calls return early.
        /// </summary>
        void HideBarWithDestroy()
        {
            if (_barWidget == null)
            {
                return;
            }

            _barWidget.HideBarWithDestroy();
            _barWidget = null;
            _view.Panel.transform.Find("按钮/PointBar").gameObject.SetActive(true);
        }

        /// <summary>
        /// Builds _maxIndex point images, reusing existing children of PointBar and cloning child 0
        /// for the rest, so PointBar needs at least one child. After the highlight sprite loads,
        /// only point _currentMapIndex - 1 gets it; for example, index 1 lights point 0.
        /// </summary>
        async UniTask InitPoint()
        {
            _pointImages = new List<Image>();
            for (int i = 0; i < _maxIndex; i++)
            {
                if (_view.PointBar.transform.childCount > i)
                {
                    _pointImages.Add(_view.PointBar.transform.GetChild(i).GetComponent<Image>());
                }
                else
                {
                    var item = UnityEngine.Object.Instantiate(_view.PointBar.transform.GetChild(0).gameObject, _view.PointBar.transform);
                    _pointImages.Add(item.GetComponent<Image>());
                }
            }

            var assetSprite = await AppCore.Res.LoadAsync<Sprite>("homelandspeiteatlas.seg/ui/切换点-亮.png", Token);
            if (assetSprite.IsLoaded && !Destroyed)
            {
                _currentPointSprite = assetSprite.Result;
                _normalPointSprite = _pointImages[0].sprite;
                for (int i = 0; i < _pointImages.Count; i++)
                {
                    if (i == _currentMapIndex - 1)
                    {
                        _pointImages[_currentMapIndex - 1].sprite = _currentPointSprite;
                    }
                    else
                    {
                        _pointImages[i].sprite = _normalPointSprite;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the current page first and marks it as current. It then creates the previous
        /// page only when the index is above 1 and the next page only when the index is below
        /// _maxIndex, placing each at its side anchor; forced creation loads synchronously.
        /// </summary>
        async UniTask InitAtlas()
        {
            _atlasDic = new Dictionary<string, HlLandSpriteAtlasPageWidget>();
            await CreatePage(_currentMapIndex, 1, true).SuppressCancellationThrow();
            _currentAtlasName = GetPageName(_currentMapIndex);
            _atlasDic[_currentAtlasName].SetIsCurrentPage(true);
            if (Destroyed)
            {
                return;
            }
            if (_currentMapIndex > 1)
            {
                await CreatePage(_currentMapIndex - 1, 0, true).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                if (_lastPage != null)
                {
                    _lastPage.transform.position = _view.LastPagePos.transform.position;
                }
            }
            if (_currentMapIndex < _maxIndex)
            {
                await CreatePage(_currentMapIndex + 1, 2, true).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                if (_nextPage != null)
                {
                    _nextPage.transform.position = _view.NextPagePos.transform.position;
                }
            }
            ShowButton();
        }

        /// <summary>
        /// type picks the slot: 0 sets _lastPage, 1 sets _currentPage, and anything else sets
        /// _nextPage. A cached page is reused; otherwise isForce loads the prefab synchronously.
        /// Without isForce, an async load that fails or finishes after destruction returns without
        /// touching any slot.
        /// </summary>
        async UniTask CreatePage(int indx, int type, bool isForce = false)
        {
            GameObject tempasset = null;
            string name = GetPageName(indx);
            if (_atlasDic.ContainsKey(name))
            {
                tempasset = _atlasDic[name].gameObject;
            }
            else if (isForce)
            {
                tempasset = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>(GetPagePath(indx)).Result, _view.Panel.transform);
            }
            else
            {
                var page = await AppCore.Res.LoadAsync<GameObject>(GetPagePath(indx), Token);
                if (page.IsLoaded && !Destroyed)
                {
                    tempasset = UnityEngine.Object.Instantiate(page.Result, _view.Panel.transform);
                }
                else
                {
                    return;
                }
            }

            // Only new pages are centered and set up. The reordering keeps the point bar and the
            // sprite display above the freshly added page.
            if (!_atlasDic.ContainsKey(name))
            {
                tempasset.transform.localPosition = Vector3.zero;
                _view.PointBar.transform.parent.SetAsLastSibling();
                _spritePos.transform.SetAsLastSibling();
                var pageWidget = AddWidget<HlLandSpriteAtlasPageWidget>(tempasset.transform);
                pageWidget.Init(_gotSpriteList, _needPostsSpriteList);
                pageWidget.SetClickCallback(OnClickSpriteButton);
                _atlasDic.Add(name, pageWidget);
            }

            switch (type)
            {
                case 0:
                    _lastPage = tempasset;
                    break;
                case 1:
                    _currentPage = tempasset;
                    break;
                default:
                    _nextPage = tempasset;
                    break;
            }
        }

        /// <summary>
        /// Id of the sprite being dragged from the bar. A force move or the guide sets it, and it
        /// is cleared after a post or a cancel outside the guide.
        /// </summary>
        string _currentDragSprite;
        void OnForceMoveToTargetPage(string spriteId)
        {
            HideGuideDrag();
            _currentDragSprite = spriteId;
            AutoMoveToTargetPage(spriteId);
        }

        /// <summary>
        /// Derives the target page from the number after the last dash in the sprite's
        /// SpriteIconBelong, halved and truncated: a value ending in -6 gives 3, and one ending in
        /// -5 gives 2. A result of 0, for example from -1, is logged and the move is skipped. The
        /// same page only gets a highlight; otherwise it turns, with isNear true when the pages are
        /// adjacent.
        /// </summary>
        void AutoMoveToTargetPage(string spriteId)
        {
            var spriteBelongStr = Finder.Get<HlSpriteInfo>(spriteId.ToLower()).SpriteIconBelong;
            var arr = spriteBelongStr.Split("-");
            int tempIndex = (int)(StringExtention.ToInt(arr[arr.Length - 1]) * 0.5f);
            Log.Info($"拖拽精灵：{spriteId}  当前_currentMapIndex:{_currentMapIndex} tempIndex:{tempIndex}");
            if (tempIndex == 0)
            {
                Log.Error($"{spriteId} 读取表格：{spriteBelongStr} 获得末尾数值：{arr[arr.Length - 1]} 不符合预期 直接跳出");
                return;
            }
            if (_currentMapIndex == tempIndex)
            {
                Log.Info($"不翻了");
                ShowTargetSprite();
            }
            else if (tempIndex > _currentMapIndex)
            {
                TurnToNextPage(tempIndex, tempIndex - _currentMapIndex == 1);
            }
            else
            {
                TurnToLastPage(tempIndex, _currentMapIndex - tempIndex == 1);
            }
        }

        /// <summary>
        /// On success, the sprite is recorded as read and posted, and the item animates onto the
        /// page behind the click mask; the guide ends when that animation finishes. The item then
        /// leaves the bar, and the bar is destroyed once it reports it is empty. On failure, the
        /// item resets: inside the guide the drag hint replays and _currentDragSprite is kept, and
        /// outside it the highlight and outline clear.
        /// </summary>
        void OnCancelForceMoveToTargetPage(HlLandSpriteAtlasOptionItemWidget optionItemWidget, bool isSuccess)
        {
            var page = _atlasDic[GetPageName(_currentMapIndex)];
            if (isSuccess)
            {
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadSpriteNameName(_currentDragSprite);
                AppCore.Facade.GetProxy<GameProxy>("GameProxy").UpdateHasPostSprite(_currentDragSprite, true);
                _view.ClickMask.SetActive(true);
                var icon = optionItemWidget.GetImageTrans();
                page.ShowItemMove(_currentDragSprite, optionItemWidget.GetImageTrans(), () =>
                {
                    _view.ClickMask.SetActive(false);
                    CompleteGuideState();
                });
                _barWidget.RemoveTargetItem(optionItemWidget);
                if (_barWidget.CheckIsNeedDestroy())
                {
                    HideBarWithDestroy();
                }
                page.UpdateCurrentItemState("");
                _outlineWidget.HideOutline();
                _currentDragSprite = "";
            }
            else
            {
                optionItemWidget.ResetState();
                if (_isInGuideState)
                {
                    ShowGuideDrag();
                }
                else
                {
                    page.UpdateCurrentItemState("");
                    _outlineWidget.HideOutline();
                    _currentDragSprite = "";
                }
            }
        }

        /// <summary>
        /// Asks the current page to highlight the dragged sprite using the outline widget.
        /// </summary>
        void ShowTargetSprite()
        {
            var page = _atlasDic[GetPageName(_currentMapIndex)];
            Log.Info("当前展示面板：" + page.transform.name);
            page.UpdateCurrentItemState(_currentDragSprite, _outlineWidget);
        }
        /// <summary>
        /// Each page covers two maps: index 3 gives the name ending in 5-6, which matches the
        /// prefab GetPagePath returns for 3.
        /// </summary>
        string GetPageName(int index)
        {
            return $"地图{index * 2 - 1}-{index * 2}";
        }

        /// <summary>
        /// Indexes 1 to 8 map to their own prefabs; every other value, including 9, falls through
        /// to the last prefab.
        /// </summary>
        string GetPagePath(int index)
        {
            switch (index)
            {
                case 1: return "homelandspeiteatlas.seg/prefab/地图1-2.prefab";
                case 2: return "homelandspeiteatlas.seg/prefab/地图3-4.prefab";
                case 3: return "homelandspeiteatlas.seg/prefab/地图5-6.prefab";
                case 4: return "homelandspeiteatlas.seg/prefab/地图7-8.prefab";
                case 5: return "homelandspeiteatlas.seg/prefab/地图9-10.prefab";
                case 6: return "homelandspeiteatlas.seg/prefab/地图11-12.prefab";
                case 7: return "homelandspeiteatlas.seg/prefab/地图13-14.prefab";
                case 8: return "homelandspeiteatlas.seg/prefab/地图15-16.prefab";
                default:
                    return "homelandspeiteatlas.seg/prefab/地图17-18.prefab";
            }
        }

        /// <summary>
        /// Skipped during the guide, which keeps both buttons hidden. Otherwise, the next button
        /// shows below _maxIndex and the last button above 1.
        /// </summary>
        void ShowButton()
        {
            if (_isInGuideState)
            {
                return;
            }
            if (_currentMapIndex >= _maxIndex)
            {
                if (_view.NextButton.activeSelf)
                {
                    _view.NextButton.SetActive(false);
                }
            }
            else
            {
                if (!_view.NextButton.activeSelf)
                {
                    _view.NextButton.SetActive(true);
                }
            }

            if (_currentMapIndex <= 1)
            {
                if (_view.LastButoon.activeSelf)
                {
                    _view.LastButoon.SetActive(false);
                }
            }
            else
            {
                if (!_view.LastButoon.activeSelf)
                {
                    _view.LastButoon.SetActive(true);
                }
            }
        }

        public void HideButton()
        {
            _view.NextButton.SetActive(false);
            _view.LastButoon.SetActive(false);
        }
        /// <summary>
        /// True for the whole of a page turn; OnUpdate and the button handlers ignore input
        /// meanwhile.
        /// </summary>
        bool _isMoving = false;
        /// <summary>
        /// True from the start of a sprite spawn animation until its second callback; it blocks
        /// page turns and further sprite clicks.
        /// </summary>
        private bool _isClicking = false;
        /// <summary>
        /// With forceIndex -1 it slides one page: the previous page moves in from LastPagePos over
        /// 0.5 seconds while the current page moves to NextPagePos. After a 0.55-second wait, the
        /// references rotate, the index drops and the new previous page loads asynchronously. With
        /// a forceIndex it jumps: the old page slides out, the target and its neighbors are created
        /// synchronously, the target slides in from LastPagePos over 0.25 seconds, and the dragged
        /// sprite is highlighted. On page 1 it returns at once.
        /// </summary>
        async void TurnToLastPage(int forceIndex = -1, bool isNear = false)
        {
            if (_currentMapIndex <= 1)
            {
                return;
            }
            _isMoving = true;
            _atlasDic[_currentAtlasName].SetIsCurrentPage(false);
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03007.ogg");
            _view.ClickMask.SetActive(true);
            _canDrag = false;
            if (forceIndex == -1)
            {
                if (_lastPage != null)
                {
                    _lastPage.transform.position = _view.LastPagePos.transform.position;
                    _lastPage.transform.DOLocalMove(Vector3.zero, 0.5f).SetLink(_lastPage);
                }

                _currentPage.transform.DOMove(_view.NextPagePos.transform.position, 0.5f).SetLink(_currentPage);
                // The wait is slightly longer than the 0.5-second tweens, so both slides finish
                // before the references rotate.
                await UniTask.Delay(TimeSpan.FromSeconds(0.55f)).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                _canDrag = true;
                _nextPage = _currentPage;
                _currentPage = _lastPage;
                if (_currentMapIndex - 1 < _pointImages.Count)
                {
                    _pointImages[_currentMapIndex - 1].sprite = _normalPointSprite;
                }
                _currentMapIndex--;

                _spritePos.UpdateCurrentPageIndex(_currentMapIndex);
                await CreatePage(_currentMapIndex - 1, 0).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                if (_lastPage != null)
                {
                    _lastPage.transform.position = _view.LastPagePos.transform.position;
                }
            }
            else
            {
                if (_currentMapIndex - 1 < _pointImages.Count)
                {
                    _pointImages[_currentMapIndex - 1].sprite = _normalPointSprite;
                }
                // The old point is cleared before the index jumps, because the shared tail only
                // lights the new point.
                _currentMapIndex = forceIndex;
                _currentPage.transform.DOMove(_view.NextPagePos.transform.position, 0.25f).SetLink(_currentPage);
                _spritePos.UpdateCurrentPageIndex(_currentMapIndex);
                if (_currentMapIndex > 1)
                {
                    await CreatePage(_currentMapIndex - 1, 0, true).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }
                    _lastPage.transform.position = _view.LastPagePos.transform.position;
                }
                await CreatePage(_currentMapIndex, 1, true).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                _currentPage.transform.position = _view.LastPagePos.transform.position;
                _currentPage.transform.DOLocalMove(Vector3.zero, 0.25f).SetLink(_nextPage);

                await CreatePage(forceIndex + 1, 2, true).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                // When the target is adjacent, the new next page is the old current page, still
                // sliding to NextPagePos, so it is not snapped there.
                if (!isNear)
                {
                    _nextPage.transform.position = _view.NextPagePos.transform.position;
                }
                ShowTargetSprite();
                await UniTask.Delay(TimeSpan.FromSeconds(0.3f)).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                _canDrag = true;
            }
            // Shared tail for both branches: it marks the new current page, lights its point,
            // updates the title and buttons, and releases the mask and the moving flag.
            _currentAtlasName = GetPageName(_currentMapIndex);
            _atlasDic[_currentAtlasName].SetIsCurrentPage(true);
            if (_currentMapIndex - 1 < _pointImages.Count)
            {
                _pointImages[_currentMapIndex - 1].sprite = _currentPointSprite;
            }
            _view.TitleText_TextMeshProUGUI.text = GetPageName(_currentMapIndex);
            _view.ClickMask.SetActive(false);
            ShowButton();
            _isMoving = false;
        }

        /// <summary>
        /// Mirror of TurnToLastPage: pages move in from NextPagePos and out to LastPagePos, the
        /// index rises, and nothing happens on the last page. In a jump, the next neighbor is
        /// created only below _maxIndex.
        /// </summary>
        async void TurnToNextPage(int forceIndex = -1, bool isNear = false)
        {
            if (_currentMapIndex >= _maxIndex)
            {
                return;
            }
            _isMoving = true;
            _atlasDic[_currentAtlasName].SetIsCurrentPage(false);
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03007.ogg");
            _view.ClickMask.SetActive(true);
            _canDrag = false;
            if (forceIndex == -1)
            {
                if (_nextPage != null)
                {
                    _nextPage.transform.position = _view.NextPagePos.transform.position;
                    _nextPage.transform.DOLocalMove(Vector3.zero, 0.5f).SetLink(_nextPage);
                }
                _currentPage.transform.DOMove(_view.LastPagePos.transform.position, 0.5f).SetLink(_currentPage);
                await UniTask.Delay(TimeSpan.FromSeconds(0.55f)).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                _canDrag = true;
                _lastPage = _currentPage;
                _currentPage = _nextPage;
                if (_currentMapIndex - 1 < _pointImages.Count)
                {
                    _pointImages[_currentMapIndex - 1].sprite = _normalPointSprite;
                }
                _currentMapIndex++;

                _spritePos.UpdateCurrentPageIndex(_currentMapIndex);
                await CreatePage(_currentMapIndex + 1, 2).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                if (_nextPage != null)
                {
                    _nextPage.transform.position = _view.NextPagePos.transform.position;
                }
            }
            else
            {
                if (_currentMapIndex - 1 < _pointImages.Count)
                {
                    _pointImages[_currentMapIndex - 1].sprite = _normalPointSprite;
                }
                _currentMapIndex = forceIndex;
                _currentPage.transform.DOMove(_view.LastPagePos.transform.position, 0.25f).SetLink(_currentPage);
                _spritePos.UpdateCurrentPageIndex(_currentMapIndex);
                await CreatePage(_currentMapIndex - 1, 0, true).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                // For an adjacent target, the new previous page is the old current page, still
                // sliding to LastPagePos, so its tween is left to finish.
                if (!isNear)
                {
                    _lastPage.transform.position = _view.LastPagePos.transform.position;
                }

                await CreatePage(_currentMapIndex, 1, true).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                _currentPage.transform.position = _view.NextPagePos.transform.position;
                _currentPage.transform.DOLocalMove(Vector3.zero, 0.25f).SetLink(_nextPage);

                if (_currentMapIndex < _maxIndex)
                {
                    await CreatePage(forceIndex + 1, 2, true).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }
                    _nextPage.transform.position = _view.NextPagePos.transform.position;
                }
                ShowTargetSprite();
                await UniTask.Delay(TimeSpan.FromSeconds(0.3f)).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
                _canDrag = true;
            }
            _currentAtlasName = GetPageName(_currentMapIndex);
            _atlasDic[_currentAtlasName].SetIsCurrentPage(true);
            if (_currentMapIndex - 1 < _pointImages.Count)
            {
                _pointImages[_currentMapIndex - 1].sprite = _currentPointSprite;
            }
            _view.TitleText_TextMeshProUGUI.text = GetPageName(_currentMapIndex);
            _view.ClickMask.SetActive(false);
            ShowButton();
            _isMoving = false;
        }
        /// <summary>
        /// Per-frame swipe check, disabled during the guide and while turning, clicking, or before
        /// the panel is ready. A press over the sprite bar is ignored, so dragging a bar item does
        /// not turn pages.
        /// </summary>
        void OnUpdate()
        {
            if (_isInGuideState)
            {
                return;
            }

            if (!_canDrag || _isClicking || _isMoving)
            {
                return;
            }
            if (!_isDown)
            {
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began))
                {
                    if (IsPointerOverBarObject())
                    {
                        return;
                    }
                    _isDown = true;
                    _lastPos = Input.mousePosition;
                }
            }
            if (_isDown)
            {
                if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended))
                {
                    _isDown = false;
                    Vector2 posEnd = Input.mousePosition;
                    // A release more than 100 pixels right of the press turns back, and one more
                    // than 100 pixels left turns forward. For example, a press at x 300 and a
                    // release at 450 differ by 150, so TurnToLastPage runs.
                    if (posEnd.x - _lastPos.x > 100)
                    {
                        TurnToLastPage();
                    }
                    else if (_lastPos.x - posEnd.x > 100)
                    {
                        TurnToNextPage();
                    }
                }
            }
        }

        /// <summary>
        /// Raycasts all UI at the primary touch position, or at the mouse position while a mouse
        /// button is held, pressed or released this frame. It reports whether any hit object
        /// carries the bar's name. With no touchscreen, if the legacy touch lookup throws, it
        /// returns false.
        /// </summary>
        public bool IsPointerOverBarObject()
        {
            var pointer = new PointerEventData(EventSystem.current);
            try
            {
                var pos = Touchscreen.current?.primaryTouch.position;
                pointer.position = pos != null ? pos.value : Input.GetTouch(0).position;
            }
            catch (Exception)
            {

                return false;
            }

            if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
            {
                pointer.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }

            List<RaycastResult> _raycastResult = new List<RaycastResult>();

            if (EventSystem.current)
            {
                EventSystem.current.RaycastAll(pointer, _raycastResult);
            }

            for (int i = 0; i < _raycastResult.Count; i++)
            {
                if (_raycastResult[i].gameObject.name == "角色贴纸栏")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ignored while a spawn animation runs. The page's download callback does nothing if that
        /// page has stopped being current in the meantime. Otherwise it updates the display's
        /// sprite ids, locks input, places the birth effect on the item and runs ShowSprite; the
        /// three callbacks swap effects, unlock clicking, and restore dragging only if the panel is
        /// still shown.
        /// </summary>
        void OnClickSpriteButton(HlLandSpriteAtlasPageItemWidget item)
        {
            if (_isClicking)
            {
                return;
            }
            _isDown = false;
            string name = GetPageName(_currentMapIndex);
            if (_atlasDic.ContainsKey(name))
            {
                var page = _atlasDic[name];
                page.StartDownload(() =>
                {
                    if (!page.IsCurrentPage)
                    {
                        return;
                    }
                    _spritePos.UpdatePageSpriteId(_currentMapIndex, _atlasDic[name].items);

                    PlaySound();
                    _isClicking = true;
                    _view.ClickMask.SetActive(true);
                    _canDrag = false;
                    _bornEffect.transform.position = item.transform.position;
                    _bornEffect.SetActive(true);
                    _spritePos.ShowSprite(item, () =>
                                 {
                                     _fallEffect.SetActive(true);
                                     _bgEffect.SetActive(true);
                                     _bornEffect.SetActive(false);
                                 },
                                 () =>
                                 {
                                     _view.ClickMask.SetActive(false);
                                     _isClicking = false;
                                 },
                                 () =>
                                 {
                                     if (_view.Panel.activeSelf)
                                     {
                                         _canDrag = true;
                                     }
                                     _fallEffect.SetActive(false);
                                     _bgEffect.SetActive(false);
                                     _bornEffect.SetActive(false);
                                 });
                });
            }
            else
            {
                PlaySound();
                _isClicking = false;
            }
        }

        /// <summary>
        /// Names of the current page's children, skipping the two children named here.
        /// </summary>
        List<string> GetCurrentPageLists()
        {
            List<string> temp = new List<string>();
            for (int i = 0; i < _currentPage.transform.childCount; i++)
            {
                if (_currentPage.transform.GetChild(i).name == "阴影" || _currentPage.transform.GetChild(i).name == "下载部分")
                {
                    continue;
                }
                temp.Add(_currentPage.transform.GetChild(i).name);
            }
            return temp;
        }
        /// <summary>
        /// Plays two click sounds and sends the BGM volume notice with 0.6 and 0.5.
        /// </summary>
        void PlaySound()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03008.ogg");
            AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 0.6f, 0.5f);
        }

        /// <summary>
        /// Uses the same guards as swiping, and resets _isDown so a press in progress does not also
        /// end as a swipe.
        /// </summary>
        void OnClickNextButton()
        {
            if (!_canDrag || _isClicking || _isMoving)
            {
                return;
            }
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            _isDown = false;
            TurnToNextPage();

        }

        void OnClickLastButton()
        {
            if (!_canDrag || _isClicking || _isMoving)
            {
                return;
            }
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            _isDown = false;
            TurnToLastPage();
        }

        /// <summary>
        /// Undoes Show: it hides the bar and guide hint, restores the duration window if Show hid
        /// it, resets the proxy flags, hides the panel, and stops downloads and effects. It
        /// unregisters the escape handler under the same condition used to register it. _isInit
        /// stays true, so the next Show reuses the pages already built.
        /// </summary>
        void OnClickCloseButton()
        {
            HideBar();
            HideGuideDrag();
            Audio.Voice.StopAll();
            if (_isNeedShowSetDurationUI)
            {
                AppCore.UI.Show(UIs.WndHlDayNightSetDuartion);
            }
            _homelandDayNightProxy.ShowOtherFalseCheckIsNight();
            _mainLandProxy.isShowSpriteAtlas = false;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendSpriteFinish(SharjahEventProxy.SpriteHomeModule.精灵图鉴);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            _isDown = false;
            _view.Panel.SetActive(false);
            _canDrag = false;
            StopDownload();
            _bornEffect.SetActive(false);
            _fallEffect.SetActive(false);
            _bgEffect.SetActive(false);
            AppCore.Facade.SendNotification("homelandcmds_show_flower_title");
            AppCore.Facade.SendNotification("appcmd_show_back");
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").Clear();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }

        }
        /// <summary>
        /// Returns when no pages exist yet, since the disconnect notice can arrive before
        /// initialization.
        /// </summary>
        public void StopDownload()
        {
            if (_atlasDic == null)
            {
                return;
            }

            foreach (var item in _atlasDic)
            {
                item.Value.StopDownload();
            }
        }
        /// <summary>
        /// Forwards the status to every page created so far, and does nothing before
        /// initialization.
        /// </summary>
        public void OnChangeNetworkStatus(NetworkStatusProxy.NetworkStatus status)
        {
            if (_atlasDic == null)
            {
                return;
            }

            foreach (var item in _atlasDic)
            {
                item.Value.OnChangeNetworkStatus(status);
            }
        }

        /// <summary>
        /// Called once at the end of InitData; the update hook runs OnUpdate every frame.
        /// </summary>
        void AddClickListener()
        {
            _view.NextButton_Button.onClick.AddListener(OnClickNextButton);
            _view.LastButoon_Button.onClick.AddListener(OnClickLastButton);
            _view.ReturnButton_Button.onClick.AddListener(OnClickCloseButton);
            _view.gameObject.HandleUpdateEvent(OnUpdate);
        }

        void RemoveClickListener()
        {
            _view.NextButton_Button.onClick.RemoveAllListeners();
            _view.LastButoon_Button.onClick.RemoveAllListeners();
            _view.ReturnButton_Button.onClick.RemoveAllListeners();
            _view.gameObject.UnHandleUpdateEvent(OnUpdate);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        /// <summary>
        /// Closes the atlas the same way the return button does, then returns true.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickCloseButton();
            return true;
        }
        /// <summary>
        /// Removes the button listeners, the update hook and the escape handler when the mediator
        /// is removed.
        /// </summary>
        protected override void OnRemoved()
        {
            RemoveClickListener();
        }
    }
}
