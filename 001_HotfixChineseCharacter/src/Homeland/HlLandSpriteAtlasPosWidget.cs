/*
 * Shows one creature from an atlas page as an enlarged model over a backdrop. It loads or reuses
 * the creature's prefab and plays a timed entrance coroutine. The user can spin the creature with
 * a horizontal drag, tap it to make it dance, or step to neighbouring creatures on the same page
 * with previous and next buttons. Closing or escape tears it all down. InitPos must run first
 * because it creates the dictionaries and handlers, and each page must be registered with
 * UpdatePageSpriteId and selected with UpdateCurrentPageIndex before ShowSprite, because the range
 * index and button state both read _pageSpriteIdDic[_currentPageIndex]. Every coroutine is added
 * with _refObj as owner, and _isPlayAnimation and _isCanDrag are the shared gates for taps and
 * input.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using static Hotfix.Audio;
using static Hotfix.AppCore;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using XPI;
using ILRuntime.Redstone;
using App.Main;
using Coro = ILRuntime.Redstone.Coro;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class  HlLandSpriteAtlasPosWidget: BaseWidget
    {
        /// <summary>
        /// Name-voice clips keyed by creature id; only LoadSprite fills it, ChangeSprite reads it
        /// to time the name fade-in, and entries are dropped when their creature is destroyed.
        /// </summary>
        private Dictionary<string, AudioClip> _spriteNameDic;
        /// <summary>
        /// Creature widgets alive under _spritePos, keyed by id; close and ChangeSprite remove an
        /// entry before destroying its widget, so a later show instantiates that creature again.
        /// </summary>
        private Dictionary<string, HlLandSpriteAtlasSpriteWidget> _spriteDic;
        /// <summary>
        /// The creature on display; null after a close or when GenerateSprite found no prefab.
        /// </summary>
        private HlLandSpriteAtlasSpriteWidget _spriteWidget;
        
        /// <summary>
        /// Kept so OnClickCloseButton can remove the entrance coroutine midway.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _showSpriteCoroutineId;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _playAnimationCoroutineId;
        
        private HlLandSpriteAtlasPageItemWidget _picItem;
        /// <summary>
        /// True during the entrance and a tap animation; blocks starting another tap animation and
        /// is cleared by close.
        /// </summary>
        private bool _isPlayAnimation;
        
        /// <summary>
        /// Set by OnBeginDrag and zeroed by OnPointerDown; compared with _endPoint in OnPointerUp
        /// to tell a tap from a drag.
        /// </summary>
        private Vector3 _startPoint;
        private Vector3 _currentPoint;
        private Vector3 _endPoint;
        /// <summary>
        /// Horizontal pointer movement since the last drag event, in pixels, applied directly as
        /// degrees of yaw.
        /// </summary>
        private float _rotation;
        
        /// <summary>
        /// Stored by ShowSprite and invoked at the end of every close.
        /// </summary>
        private Action _closeCallback;
        
        /// <summary>
        /// The handler objects are kept so OnDispose can unregister the same instances that InitPos
        /// registered.
        /// </summary>
        private UGUIEventHandleData _downHandleData;
        private UGUIEventHandleData _upHandleData;
        private UGUIEventHandleData _beginDragHandleData;
        private UGUIEventHandleData _dragHandleData;
        private UGUIEventHandleData _endDragHandleData;
        
        private int _currentPageIndex; //当前页面索引
        /// <summary>
        /// Ranges from 0 to the current page's item count minus one; an unmatched id falls back to
        /// 0.
        /// </summary>
        private int _currentSpriteRangeIndex; //当前精灵数量范围内的序号
        private Dictionary<int, HlLandSpriteAtlasPageItemWidget[]> _pageSpriteIdDic; //页面索引与当前页面中精灵map
        private bool _isCanDrag; //是否能够拖拽精灵
        
        private HlLandSpriteAtlasDescribeWidget _describeWidget;
        private HlNormalClickBaseWidget _nextButtonWidget;
        private HlNormalClickBaseWidget _lastButtonWidget;
        
        /// <summary>
        /// Owner passed with every coroutine added to the scene; created in Initialize and disposed
        /// in OnDispose.
        /// </summary>
        protected ISObject _refObj;
        
        private Image _backImage;
        private Transform _spritePos;
        private Transform _spriteParentPos;
        private Image _spriteClickImage;
        private Image _nameImage;
        private TMP_Text _nameText;
        private Button _closeButton;
        
        protected HlLandSpriteAtlasPosWidget(Transform transform) : base(transform)
        {
        }
        
        #region 初始化
        
        /// <summary>
        /// Finds children by path under this widget; the Image on "Pos" is the input surface, and
        /// the creature prefab is parented under a child of "Pos", so moving and scaling "Pos"
        /// carries the creature.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _backImage = transform.GetComponent<Image>();
            _spriteParentPos = BaseView.FindObject("Pos", transform).transform;
            _spriteClickImage = _spriteParentPos.GetComponent<Image>();
            _spritePos = BaseView.FindObject("Pos/精灵位置", transform).transform;
            _nameImage = BaseView.FindObject("牌子", transform).GetComponent<Image>();
            _nameText = BaseView.FindObject("牌子/Text (TMP)", transform).GetComponent<TMP_Text>();
            _closeButton = BaseView.FindObject("ReturnButton", transform).GetComponent<Button>();
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // Must exist before ShowSprite or the tap and switch handlers add a coroutine.
            _refObj = new SObjectInternal();
        }
        
        /// <summary>
        /// Registers the close button listener and the five pointer handlers, creates the caches
        /// and the page map, and builds the description and arrow sub-widgets.
        /// </summary>
        public void InitPos()
        {
            _closeButton.onClick.AddListener(OnClickCloseButton);

            _downHandleData = new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown);
            _upHandleData = new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp);
            _beginDragHandleData = new UGUIEventHandleData(UGUIEventName.BeginDrag, OnBeginDrag);
            _dragHandleData = new UGUIEventHandleData(UGUIEventName.Drag, OnDrag);
            _endDragHandleData = new UGUIEventHandleData(UGUIEventName.EndDrag, OnEndDrag);
            
            // All five events go to the same Image; ShowSpriteStep enables it and close disables
            // it, so input only reaches the handlers while a creature is on screen.
            _spriteClickImage.gameObject.HandleUGUIEvent(_downHandleData);
            _spriteClickImage.gameObject.HandleUGUIEvent(_upHandleData);
            _spriteClickImage.gameObject.HandleUGUIEvent(_beginDragHandleData);
            _spriteClickImage.gameObject.HandleUGUIEvent(_dragHandleData);
            _spriteClickImage.gameObject.HandleUGUIEvent(_endDragHandleData);

            _spriteDic = new Dictionary<string, HlLandSpriteAtlasSpriteWidget>();
            _spriteNameDic = new Dictionary<string, AudioClip>();

            _describeWidget = this.AddWidget<HlLandSpriteAtlasDescribeWidget>(BaseView.FindObject("介绍文底板", transform).transform);
            _nextButtonWidget = this.AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("下一页", transform).transform);
            _nextButtonWidget.SetClickCallback(OnClickNextCallback);
            // Clickability only; whether the arrows are visible is decided separately by
            // CheckButtonState.
            _nextButtonWidget.SetIsCanClick(true);
            
            _lastButtonWidget = this.AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("上一页", transform).transform);
            _lastButtonWidget.SetClickCallback(OnClickLastCallback);
            _lastButtonWidget.SetIsCanClick(true);
            
            _isCanDrag = true;
            _pageSpriteIdDic = new Dictionary<int, HlLandSpriteAtlasPageItemWidget[]>();
        }
        
        #endregion
        
        #region 回收

        /// <summary>
        /// Unregisters exactly the handler objects registered in InitPos, guarded in case the
        /// lookups never succeeded.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            
            if (_closeButton != null)
            {
                _closeButton.onClick.RemoveAllListeners();
            }

            if (_spriteClickImage != null)
            {
                _spriteClickImage.gameObject.UnHandleUGUIEvent(_downHandleData);
                _spriteClickImage.gameObject.UnHandleUGUIEvent(_upHandleData);
                _spriteClickImage.gameObject.UnHandleUGUIEvent(_beginDragHandleData);
                _spriteClickImage.gameObject.UnHandleUGUIEvent(_dragHandleData);
                _spriteClickImage.gameObject.UnHandleUGUIEvent(_endDragHandleData);
            }
            
            _refObj?.Dispose();
            
            // ShowSprite registers the escape handler under the same condition, so it is removed
            // under it here.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        #endregion
        
        #region 更新图鉴页面索引
        
        public void UpdateCurrentPageIndex(int index)
        {
            Log.Info($"UpdateCurrentPageIndex 更新图鉴页面：{index}");
            // Must name a page already registered through UpdatePageSpriteId, or the dictionary
            // lookups in GetSpriteIdRangeIndex and CheckButtonState throw.
            _currentPageIndex = index;
        }
        
        //更新页面中精灵ID
        public void UpdatePageSpriteId(int index, HlLandSpriteAtlasPageItemWidget[] pageItems)
        {
            Log.Info($"UpdatePageSpriteId 更新图鉴页面绑定id：{index}+spriteId.count：{pageItems.Length}");
            // The first registration for a page wins; later calls with the same index are ignored,
            // so a page's item array is never replaced.
            if (_pageSpriteIdDic.ContainsKey(index))
            {
                return;
            }
            
            _pageSpriteIdDic.Add(index, pageItems);
        }

        //精灵id所在排序序号
        private  int GetSpriteIdRangeIndex(string spriteId)
        {
            // Linear search of the current page's items by id; for items [a, b, c] and id "c" it
            // returns 2, while no match logs an error and returns 0, treating the creature as
            // first on the page.
            for (int i = 0; i < _pageSpriteIdDic[_currentPageIndex].Length; i++)
            {
                if(_pageSpriteIdDic[_currentPageIndex][i].spriteId == spriteId)
                {
                    return i;   
                }
            }
            
            Log.Error($"当前图鉴页面：{_currentPageIndex} 未匹配到精灵：{spriteId}");
            return 0;
        }
        
        #endregion
        
        #region 展示精灵

        public async void ShowSprite(HlLandSpriteAtlasPageItemWidget item, Action fallEndCallback, Action showEndCallback, Action closeCallback)
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                // Registered on each show; OnClickCloseButton unregisters it.
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
           
            
            // Computed before the awaits so CheckButtonState at the end of the entrance sees this
            // creature's position on the page.
            _currentSpriteRangeIndex = GetSpriteIdRangeIndex(item.spriteId); //获取当前selected精灵排序序号
            Log.Info($"获取当前精灵：{item.spriteId}  排序队列：{_currentSpriteRangeIndex}");
            await GenerateSprite(item).SuppressCancellationThrow();
            if (IsDisposed) return;
            // Stored only after generation, so an immediate close below already calls the new
            // callback.
            _closeCallback = closeCallback;
            // With no creature to show, the entrance is skipped and the view closes at once, so
            // the callers' click lock is released.
            if (_spriteWidget == null)
            {
                showEndCallback?.Invoke();
                OnClickCloseButton();
                return;
            }
            
            // The backdrop appears only once a creature is ready to show.
            _backImage.enabled = true;

            // The entrance runs as a coroutine whose id is kept so close can remove it partway.
            _showSpriteCoroutineId = SGlobal.CurrentScene.Coroutine.Add(_refObj, ShowSpriteStep(item, fallEndCallback, showEndCallback));
        }

        /// <summary>
        /// Fills the description and name, places "Pos" at the tapped page item with zero scale so
        /// it stays invisible until ShowSpriteStep grows it, then reuses a cached widget or
        /// instantiates, initialises and caches a new one.
        /// </summary>
        private async UniTask GenerateSprite(HlLandSpriteAtlasPageItemWidget item)
        {
            await _describeWidget.UpdateDescribe(item.spriteId).SuppressCancellationThrow();
            if (IsDisposed) return;

            _nameText.text = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteName(item.spriteId);

            _spriteParentPos.position = item.transform.position;
            _spriteParentPos.localScale = Vector3.zero;

            if (_spriteDic.ContainsKey(item.spriteId))
            {
                //如果已经显现过则直接调用已有信息
                _spriteWidget = _spriteDic[item.spriteId];
                //如果已经获得精灵 状态为普通材质
                if (item.HasGot)
                {
                    _spriteWidget.SetNormalMat();
                }

                _spriteWidget.NormalShow();
            }
            else
            {
                //实例化新精灵
                var spriteDefaultPrefab = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadSpriteDefaultPrefab(item.spriteId).SuppressCancellationThrow()).Item2;
                // On a missing prefab or disposal this returns without setting _spriteWidget, which
                // a close has left null, and ShowSprite then closes the view.
                if (spriteDefaultPrefab == null || IsDisposed) return;

                var spriteObject = Object.Instantiate(spriteDefaultPrefab, _spritePos);
                
                ChineseCharacterUtility.ChangeLayer(spriteObject.transform,5);
                _spriteWidget = this.AddWidget<HlLandSpriteAtlasSpriteWidget>(spriteObject.transform);
                // The widget is cached only after InitSprite completes, so disposal during init
                // leaves it out of _spriteDic.
                await _spriteWidget.InitSprite(item.spriteId).SuppressCancellationThrow();
                if (IsDisposed) return;
                
                _spriteDic.Add(item.spriteId, _spriteWidget);
                
                if (!item.HasGot)
                {
                    _spriteWidget.SetGreyMaterial();
                }
            }
        }
        
        /// <summary>
        /// Timeline: 0.3 s hidden, then pop to scale 140 and jump while growing to 600 over 0.7 s
        /// along a curve; at 0.8 s the second jump, description and name fade start; at 1.0 s input
        /// opens; then the wait for the rest of the jump, the greeting, and one more second before
        /// taps are allowed.
        /// </summary>
        private IEnumerator ShowSpriteStep(HlLandSpriteAtlasPageItemWidget item, Action fallEndCallback, Action showEndCallback)
        {
            _isPlayAnimation = true;
            // Remembers the shown item; ChangeSprite later replaces it with the neighbour it
            // switches to.
            _picItem = item;
            yield return Coro.Wait(0.3f);

            _spriteParentPos.localScale = Vector3.one * 140;
            _spriteWidget.PlayJump_2();

            _spriteParentPos.DOScale(Vector3.one * 600, 0.7f).SetEase(Ease.OutQuad).SetLink(_spriteParentPos.gameObject);
            CurveMover.Move(_spriteParentPos.gameObject, new Vector3(0, 150, 100), 0.7f, () =>
            {
                fallEndCallback?.Invoke();
            }, 1, Ease.OutQuad, isRotate: false);

            yield return Coro.Wait(0.5f);

            var jumpTime = _spriteWidget.PlayJump_3();
            _describeWidget.ShowDescribe();
            _nameImage.gameObject.SetActive(true);
            _nameText.color = new Color(1, 1, 1, 0);
            _nameImage.color = new Color(1, 1, 1, 0);
            _nameText.DOFade(1, 0.5f).SetLink(_nameText.gameObject);
            _nameImage.DOFade(1, 0.5f).SetLink(_nameImage.gameObject);

            yield return Coro.Wait(0.2f);

            // Input starts only here, so drags or taps in the first second of the entrance are not
            // received.
            _spriteClickImage.enabled = true;
           
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadSpriteNameName(_spriteWidget.SpriteId);

            // The 0.2 s already waited since PlayJump_3 is subtracted; for a jump of 1.5 s this
            // waits 1.3 s more.
            yield return Coro.Wait(jumpTime - 0.2f);

            yield return Coro.Wait(_spriteWidget.PlaySayHi());
            _describeWidget.StartRead();
            _closeButton.gameObject.SetActive(true);

            // Runs after the close button is activated, so the adapted container includes it.
            UpdateAdaptiveContainer();

            showEndCallback?.Invoke();
            _spriteWidget.PlayIdle();

            // Shows the arrows for the current position; it runs again after the one-second wait,
            // when the tap gate also opens.
            CheckButtonState();

            yield return Coro.Wait(1);
            _isPlayAnimation = false;
            CheckButtonState();
        }

        private void UpdateAdaptiveContainer()
        {
            // Sends the close button's parent container to the adaptation command as a
            // notification argument.
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", _closeButton.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
        }

        #endregion

        #region 关闭精灵

        /// <summary>
        /// Shared teardown for the close button, escape, and a ShowSprite that produced no
        /// creature: stops the entrance and tap coroutines, destroys the creature and its cached
        /// clip and assets, hides all controls, then invokes the close callback, restores music
        /// volume and unregisters escape.
        /// </summary>
        private void OnClickCloseButton()
        {
            _isPlayAnimation = false;
            
            if (_showSpriteCoroutineId is not null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_showSpriteCoroutineId);
            }
            
            if (_playAnimationCoroutineId is not null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_playAnimationCoroutineId);
            }

            _backImage.enabled = false;
            _nameImage.gameObject.SetActive(false);
            if (_spriteWidget != null)
            {
                _spriteWidget.NormalHide();
                // The id and object are read before Dispose so they can still be used for the
                // cache and asset cleanup and DestroyImmediate afterwards.
                var spriteId = _spriteWidget.SpriteId;
                var spriteGo = _spriteWidget.gameObject;
                _spriteDic.Remove(spriteId);
                _spriteWidget.Dispose(false);
                _spriteWidget = null;
                Object.DestroyImmediate(spriteGo);

                _describeWidget.RemoveDescribeClip(true);
                if (_spriteNameDic.ContainsKey(spriteId))
                {
                    // Clears the value before removing the key; the same two-step removal appears
                    // in ChangeSprite.
                    _spriteNameDic[spriteId] = null;
                    _spriteNameDic.Remove(spriteId);
                }
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ClearAssetsAdd(spriteId);
            }

            _closeButton.gameObject.SetActive(false);
            _lastButtonWidget.HideButton();
            _nextButtonWidget.HideButton();
            _describeWidget.HideDescribe();
            // Disabling the input Image stops drags and taps from reaching the handlers until the
            // next entrance enables it.
            _spriteClickImage.enabled = false;

            _closeCallback?.Invoke();
            
            //恢复bgm volume
            AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f,0.5f);

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        
        /// <summary>
        /// Closes only while the close button is visible, which excludes the entrance and a running
        /// switch; escape is still reported handled with true in every case.
        /// </summary>
        private bool OnPressEscape()
        {
            if (_closeButton.gameObject.activeSelf)
            {
                OnClickCloseButton();
            }
            return true;
        }
        
        #endregion

        #region 左右手势

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!_isCanDrag)
            {
                return;
            }
            
            _startPoint = eventData.position;
            _currentPoint = eventData.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_isCanDrag)
            {
                return;
            }
            
            // Moving the pointer right from x = 300 to x = 312 gives -12, so the creature turns
            // -12 degrees about the world Y axis; moving left turns it positively.
            _rotation = _currentPoint.x - eventData.position.x;
            if (_spriteWidget != null)
            {
                _spriteWidget.transform.Rotate(new Vector3(0, _rotation, 0), Space.World);
            }
            _currentPoint = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!_isCanDrag)
            {
                return;
            }
            
            _endPoint = eventData.position;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!_isCanDrag)
            {
                return;
            }
            
            // A press that never begins a drag leaves both points at zero, so OnPointerUp sees a
            // difference of 0 and treats it as a tap.
            _startPoint = Vector3.zero;
            _endPoint = Vector3.zero;
        }
        
        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_isCanDrag)
            {
                return;
            }
            
            // A horizontal difference under one pixel counts as a tap.
            if (Mathf.Abs(_startPoint.x - _endPoint.x) < 1)
            {
                if (!_isPlayAnimation)
                {
                    // Only one tap animation at a time, and none during the entrance.
                    _playAnimationCoroutineId =SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayAnimation());
                }
            }
        }
        
        /// <summary>
        /// After one frame it checks again: a closed view leaves no creature, and a close in that
        /// frame has cleared the flag, so the dance is skipped; otherwise it pauses 0.5 s, dances,
        /// then returns to idle.
        /// </summary>
        private IEnumerator PlayAnimation()
        {
            _isPlayAnimation = true;
            
            yield return null;
            
            if (_spriteWidget == null)
            {
                _isPlayAnimation = false;
                yield break;
            }
            
            if (_isPlayAnimation)
            {
                yield return Coro.Wait(0.5f);
                
                yield return Coro.Wait(_spriteWidget.PlayDance_1());
                _spriteWidget.PlayIdle();
                
                _isPlayAnimation = false;
            }
        }

        #endregion
     
        #region 切换精灵
        
        //检查相应按钮是否展示
        private void CheckButtonState()
        {
            // For a page of three items: index 0 shows only next, index 2 only previous, index 1
            // both; a page of one item shows neither.
            if (_currentSpriteRangeIndex == 0)
            {
                _lastButtonWidget.HideButton();
                if (_pageSpriteIdDic[_currentPageIndex].Length > 1)
                {
                    _nextButtonWidget.ShowButton();
                }
                else
                {
                    _nextButtonWidget.HideButton();
                }
                return;
            }

            if (_currentSpriteRangeIndex == _pageSpriteIdDic[_currentPageIndex].Length - 1)
            {
                _lastButtonWidget.ShowButton();
                _nextButtonWidget.HideButton();
                return;
            }

            _lastButtonWidget.ShowButton();
            _nextButtonWidget.ShowButton();
        }

        /// <summary>
        /// Besides the arrows and dragging, it hides the close button, so neither escape nor close
        /// can interrupt a switch until the completion action unlocks everything.
        /// </summary>
        private void SetButtonIsCanClick(bool isCanClick)
        {
            _closeButton.gameObject.SetActive(isCanClick);
            _isCanDrag = isCanClick;
            _lastButtonWidget.SetIsCanClick(isCanClick);
            _nextButtonWidget.SetIsCanClick(isCanClick);
        }

        private void OnClickNextCallback()
        {
            // Input is locked before any earlier switch coroutine is removed and the new one
            // started.
            SetButtonIsCanClick(false);
            if (_changeSpriteCoroutine is not null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_changeSpriteCoroutine);
            }

            // Staying within the page relies on CheckButtonState hiding next at the last index and
            // previous at index 0.
            _changeSpriteCoroutine = SGlobal.CurrentScene.Coroutine.Add(_refObj, ChangeSprite(_currentSpriteRangeIndex + 1, () =>
            {
                SetButtonIsCanClick(true);
            }));
        }
        
        private void OnClickLastCallback()
        {
            SetButtonIsCanClick(false);
            if (_changeSpriteCoroutine is not null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_changeSpriteCoroutine);
            }
            
            _changeSpriteCoroutine = SGlobal.CurrentScene.Coroutine.Add(_refObj, ChangeSprite(_currentSpriteRangeIndex - 1, () =>
            {
                SetButtonIsCanClick(true);
            }));
        }
        
        
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _changeSpriteCoroutine;

        /// <summary>
        /// The old creature scales out while the target is taken from the cache or loaded in
        /// parallel; once the old one is gone it is destroyed and its clip and assets cleared, then
        /// after loading, the name and new creature fade in for the length of the name clip, or 0.5
        /// s.
        /// </summary>
        private IEnumerator ChangeSprite(int targetRangeIndex, Action action)
        {
            _currentSpriteRangeIndex = targetRangeIndex;
            CheckButtonState();

            _picItem = _pageSpriteIdDic[_currentPageIndex][_currentSpriteRangeIndex];
            _nameText.color = new Color(1, 1, 1, 0);
            _nameImage.color = new Color(1, 1, 1, 0);
            _nameText.text = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteName(_picItem.spriteId);
            _describeWidget.HideDescribe();
            // Not awaited here; the text is refreshed while the creature swap proceeds.
            _describeWidget.UpdateDescribe(_picItem.spriteId);

            HlLandSpriteAtlasSpriteWidget temp = _spriteWidget;

            // Removed from the cache first because this widget is destroyed below once its
            // scale-out ends.
            _spriteDic.Remove(temp.SpriteId);
            bool isChanging = true;
            temp.ScaleHide(() =>
            {
                isChanging = false;
            });
             
            bool isLoading = true;
            if (_spriteDic.ContainsKey(_picItem.spriteId))
            {
                _spriteWidget = _spriteDic[_picItem.spriteId];
                isLoading = false;
            }
            else
            {
                LoadSprite(_picItem, ()=>
                {
                    isLoading = false;
                });
            }
       
            while (isChanging)
            {
                yield return null;
            }

            string spriteId = temp.SpriteId;
            GameObject go = temp.gameObject;
            temp.Dispose(false);
            
            Object.DestroyImmediate(go);

            _describeWidget.RemoveDescribeClip(false);
            if (_spriteNameDic.ContainsKey(spriteId))
            {
                _spriteNameDic[spriteId] = null;
                _spriteNameDic.Remove(spriteId);
            }
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ClearAssetsAdd(spriteId);

            // The wait for loading comes after the old creature is cleaned up, so both operations
            // overlap. If LoadSprite returns early on disposal, isLoading stays true and this loop
            // never ends; it is removed only with the coroutine.
            while (isLoading)
            {
                yield return null;
            }

            // A missing prefab makes LoadSprite report completion without replacing _spriteWidget,
            // which still points at the destroyed widget; it is cleared, the arrows hidden and
            // input unlocked, leaving no creature on screen.
            if (_spriteWidget == temp)
            {
                _spriteWidget = null;
                _lastButtonWidget.HideButton();
                _nextButtonWidget.HideButton();
                action?.Invoke();
                yield break;
            }

            // With a 1.2 s name clip both fades and ScaleShow last 1.2 s; without a clip they last
            // 0.5 s.
            float time = 0.5f;
            if (_spriteNameDic.ContainsKey(_picItem.spriteId))
            {
                //精灵 名字
                time = Audio.Sound.Play(_spriteNameDic[_picItem.spriteId].name, _spriteNameDic[_picItem.spriteId]).Length;
            }
            _nameText.DOFade(1, time).SetLink(_nameText.gameObject);
            _nameImage.DOFade(1, time).SetLink(_nameImage.gameObject);
            // The completion action unlocks input only after the scale-in, and then the
            // description is shown and read.
            _spriteWidget.ScaleShow(time, () =>
            {
                action?.Invoke();
                _describeWidget.ShowDescribe();
                _describeWidget.StartRead();
            });
        }
        
        #endregion
        
        #region 加载精灵
        
        /// <summary>
        /// Instantiates and initialises the creature, hides it so ChangeSprite can scale it in,
        /// caches it, greys it when not owned and fetches its name voice once per id; the
        /// completion action runs after the voice load so the clip can set ChangeSprite's timing.
        /// </summary>
        private async void LoadSprite(HlLandSpriteAtlasPageItemWidget item, Action action)
        {
            //加载精灵
            GameObject spriteDefaultPrefab = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadSpriteDefaultPrefab(item.spriteId).SuppressCancellationThrow()).Item2;
            // A disposed widget returns without calling the completion action; a missing prefab
            // still reports completion.
            if (IsDisposed || _spritePos==null) return;
            if (spriteDefaultPrefab == null)
            {
                action?.Invoke();
                return;
            }
            
            GameObject spriteObject = Object.Instantiate(spriteDefaultPrefab, _spritePos);
            ChineseCharacterUtility.ChangeLayer(spriteObject.transform,5);
            _spriteWidget = this.AddWidget<HlLandSpriteAtlasSpriteWidget>(spriteObject.transform);
            await _spriteWidget.InitSprite(item.spriteId).SuppressCancellationThrow();
            if (IsDisposed) return;
            _spriteWidget.NormalHide();

            _spriteDic.Add(item.spriteId, _spriteWidget);
            if (!item.HasGot)
            {
                _spriteWidget.SetGreyMaterial();
            }

            // A null clip is not stored, so ChangeSprite falls back to its 0.5 s timing.
            if (!_spriteNameDic.ContainsKey(item.spriteId))
            {
                //加载精灵名字声音
                 var response = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetSpriteNameVoiceAudioClip(item.spriteId).SuppressCancellationThrow();
                 var result = response.Item2;
                 if (IsDisposed) return;
                 if (result != null)
                 {
                     _spriteNameDic.Add(item.spriteId, result);
                 }
            }

            action?.Invoke();
        }
        
        #endregion
    }
}
