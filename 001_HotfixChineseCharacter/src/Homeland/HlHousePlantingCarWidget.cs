/*
 * Drives a planting cart in the house scene whose bar of seed items scrolls sideways. InitCarData
 * must run first: it resolves the proxies, finds the bar and the door tool widget, and registers
 * begin, drag and end handlers on the cart's detection collider. SetNormalState then builds the
 * bar. It loads one prefab per unlocked seed tool and adds a widget only for seeds whose count is
 * above zero, placing them 0.7 units apart. Drags from the collider, the touch input control and
 * each seed item all reach OnScrollDragAction, which moves the bar within its scroll limits with
 * an elastic overshoot. A guide section moves the camera, shows a drag hint from the first seed to
 * a planting point and loops a voice line until the player touches or drags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHousePlantingCarWidget : BaseWidget
    {
        /// <summary>
        /// _minScrollVal is the bar's local x with no scroll, while CheckMaxScrollValue recomputes
        /// _maxScrollVal from the number of items shown.
        /// </summary>
        private float _minScrollVal = 0.8f;
        private float _maxScrollVal = 2.9f;
        protected GameObject _carBoxCollider;
        private Transform _optionsBar;
        private List<HlHouseSeedItemWidget> _seedItemWidgets;

        private UGUIEventHandleData _beginDragData;
        private UGUIEventHandleData _onDragData;
        private UGUIEventHandleData _endDragData;
        private bool _isLock;
        private bool _isClickDoor;
        private string _toolName;
        private bool _isCanInteractive;
        private HomelandProxy _homelandProxy;
        private HlHouseProxy _houseProxy;
        private GameProxy _hlGameProxy;
        private HlHousePlantingCarDoorToolWidget _housePlantingCarDoorToolWidget;
        private HlHouseInputControl _inputControl;
        private List<string> _newShowUnlockTool;

        private bool _isScrolling;
        private Vector3 _currentOptionsBarPos;
        /// <summary>
        /// Only the x component matters: the bar may overshoot either scroll limit by at most 0.2
        /// units while dragged.
        /// </summary>
        private Vector3 _dragElastic = new Vector3(0.2f, 0f, 0f);
        /// <summary>
        /// Scales how far a drag has gone past a limit before that distance is capped by
        /// _dragElastic.x, so overshoot grows at a tenth of the finger's pace.
        /// </summary>
        private float _backFactor = 0.1f;
        private Vector2 _deltaPos;
        private bool _isCanScrollDrag;
        private float _dis;
        /// <summary>
        /// Seconds of snap-back tween per unit of overshoot in OnScrollEndDrag.
        /// </summary>
        private float _gridSpeed = 0.002f;

        private float _finalVal;

        private bool _isInCheckState;
        private bool _hasShowGuide;
        /// <summary>
        /// Touch count recorded when the guide appears, so fingers already down at that moment do
        /// not dismiss it.
        /// </summary>
        private int _tempCount;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _loopGuideVoiceCor;

        protected HlHousePlantingCarWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Must be called before any other member that reads the proxies, _optionsBar or the door
        /// tool widget. The bar's current local position is stored as the starting point for all
        /// later drag math.
        /// </summary>
        public void InitCarData(string toolName, List<string> newShowUnlockTool)
        {
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
            _hlGameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            _newShowUnlockTool = newShowUnlockTool;
            _toolName = toolName;
            _carBoxCollider = BaseView.FindObject("正常/检测区/种植区_家具_种子车检测区",transform);
            _optionsBar = BaseView.FindObject("正常/OptionsBar", transform).transform;
            _housePlantingCarDoorToolWidget = this.AddWidget<HlHousePlantingCarDoorToolWidget>(
                BaseView.FindObject("正常/汉字主版本-精灵之家-种植区-道具车001/种植区_道具车_门",transform).transform);
            _currentOptionsBarPos = _optionsBar.localPosition;
            _beginDragData = new UGUIEventHandleData(UGUIEventName.BeginDrag, OnScrollBeginDrag);
            _onDragData = new UGUIEventHandleData(UGUIEventName.Drag, OnScrollDrag);
            _endDragData = new UGUIEventHandleData(UGUIEventName.EndDrag, OnScrollEndDrag);
            _carBoxCollider.HandleUGUIEvent(_beginDragData);
            _carBoxCollider.HandleUGUIEvent(_onDragData);
            _carBoxCollider.HandleUGUIEvent(_endDragData);
            _carBoxCollider.HandleApplicationPauseEvent(ApplicationFocus);
            // The widget's own BoxCollider is turned off, while the drag handlers stay registered
            // on the detection-area object.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            _inputControl = new HlHouseInputControl();
            // Touch deltas from the input control go to the Touch overload of OnScrollDrag, and
            // its force-end callback finishes a scroll in progress.
            _inputControl.SetInputCallback(_toolName, null, OnScrollDrag, null, ForceEndInputCallback);
            // Outside the editor the collider's Drag handler is removed, so motion comes only from
            // the touch input path. Begin and end still come from the collider.
            if (!_houseProxy.IsEditor)
            {
                _carBoxCollider.UnHandleUGUIEvent(_onDragData);
            }
        }

        public void StartDownLoadTower()
        {
            _housePlantingCarDoorToolWidget?.StartDownloadCallback();
        }

        public void FailOpenClick()
        {
            _housePlantingCarDoorToolWidget?.OpenClick();
        }

        /// <summary>
        /// 强制结束拖拽滚动
        /// </summary>
        private void ForceEndInputCallback()
        {
            // OnScrollEndDrag ignores its argument, so a fresh PointerEventData is enough to end
            // the scroll, snap the bar back and release the camera lock.
            if (_isCanScrollDrag)
            {
                var eventData = new PointerEventData(EventSystem.current);
                OnScrollEndDrag(eventData);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Handlers are removed only while the game object still exists.
            if (gameObject != null)
            {
                _carBoxCollider.UnHandleUGUIEvent(_beginDragData);
                _carBoxCollider.UnHandleUGUIEvent(_onDragData);
                _carBoxCollider.UnHandleUGUIEvent(_endDragData);
                _carBoxCollider.UnHandleApplicationPauseEvent(ApplicationFocus);
            }
        }

        /// <summary>
        /// A pause during a scroll would leave the camera lock open and the bar stretched, so the
        /// drag is ended here.
        /// </summary>
        private void ApplicationFocus(object b)
        {
            if (_isScrolling)
            {
                var eventData = new PointerEventData(EventSystem.current);
                OnScrollEndDrag(eventData);
            }
        }

        /// <summary>
        /// 设置正常状态
        /// </summary>
        /// <param name="isNewGet">是否是新增的</param>
        public async UniTask SetNormalState(bool isNewGet)
        {
            // The cart is shown before awaiting the bar build, so it is visible while the seed
            // prefabs load.
            gameObject.SetActive(true);
            //是否显示种子道具
            await SetShowSeedOptions().SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
        }

        public void SetIsCanInteractive(bool isCan)
        {
            _isCanInteractive = isCan;
        }

        /// <summary>
        /// Prefabs are preloaded in parallel in the same order as the tool list, so prefabs[i]
        /// belongs to spriteHouseTool[i] even when some tools are skipped. showSeedCount only
        /// counts seeds that are placed; for example, the third placed seed sits at x = -1.4.
        /// </summary>
        private async UniTask InitBar()
        {
            var spriteHouseTool = GetUnLockHouseTool();
            var count = spriteHouseTool.Count;
            var (isSuccess, prefabs) = await PreLoadPrefab(spriteHouseTool).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            _seedItemWidgets = new List<HlHouseSeedItemWidget>();
            var showSeedCount = 0;
            for (var i = 0; i < count; i++)
            {
                var tool = spriteHouseTool[i];
                var toolID = tool.ID;
                // A tool ID must name a HlToolDes member, or Enum.Parse throws.
                var toolDes = (HlToolDes)Enum.Parse(typeof(HlToolDes), toolID);
                var seedData = _hlGameProxy.GetHlHouseSeedData(toolDes);
                var seedCount = seedData.count;
                if (seedCount <= 0)
                {
                    continue;
                }

                var go = GameObject.Instantiate(prefabs[i].Result, _optionsBar);
                var itemWidget = AddWidget<HlHouseSeedItemWidget>(go.transform);
                _seedItemWidgets.Add(itemWidget);
                go.transform.localPosition = new Vector3(showSeedCount * -0.7f, 0, 0f);
                showSeedCount++;
                var seedType = _houseProxy.GetSeedType(toolDes);
                //初始化拖拽种子事件
                itemWidget.InitSeedDragEvent(OnScrollBeginDrag, OnScrollDrag, OnScrollDragAction, OnScrollEndDrag);
                itemWidget.SetBeginDragCallback(BeginDragToolCallback);
                // Items start inactive, and SetShowSeedOptions activates them all after the loop.
                go.SetActive(false);
                var isNewUnlockTool = false;
                // The new-unlock badge applies only to the two unlock-by-reward get types, and
                // only when the ID is in the list passed to InitCarData.
                if (tool.ToolGetType == (int)ToolGetType.小红花解锁 ||
                    tool.ToolGetType == (int)ToolGetType.礼物盒解锁)
                {
                    isNewUnlockTool = _newShowUnlockTool.Exists(x => x == toolID); 
                }

                // Each item's InitSeed is awaited in turn, so items finish setting up one after
                // another.
                await itemWidget.InitSeed(toolID, seedType, (ToolGetType)tool.ToolGetType, tool.Price, seedCount, false,
                    isNewUnlockTool).SuppressCancellationThrow();
            }

            CheckMaxScrollValue(showSeedCount);
            CheckOpenDragScroll();
            // When no seed has stock, the collider is hidden and the door tool is shown without
            // playing tips.
            if (showSeedCount == 0)
            {
                HideOption(false);
            }
        }

        /// <summary>
        /// Three items fit without scrolling. For example, 5 items give 0.8 + 2 × 0.7 = 2.2, while
        /// 3 or fewer give a max equal to the min, leaving no range.
        /// </summary>
        private void CheckMaxScrollValue(int count)
        {
            if (count > 3)
            {
                _maxScrollVal = _minScrollVal + (count - 3) * 0.7f;
            }
            else
            {
                _maxScrollVal = _minScrollVal;
            }
        }

        private void CheckOpenDragScroll()
        {
            // Scrolling is enabled only with more than three items, the same threshold
            // CheckMaxScrollValue uses.
            _isCanScrollDrag = _seedItemWidgets.Count > 3;
        }

        /// <summary>
        /// Called when a seed item leaves the bar. The remaining items are re-spaced to i × -0.7,
        /// and the first item's move callback refreshes visibility. If the stored position is now
        /// past the smaller max, the bar tweens back to it over 0.25 s.
        /// </summary>
        public void UpdateBarOptionPosition(HlHouseSeedItemWidget item)
        {
            if (_seedItemWidgets.Contains(item))
            {
                _seedItemWidgets.Remove(item);
            }

            var count = _seedItemWidgets.Count;
            CheckMaxScrollValue(count);
            CheckOpenDragScroll();
            if (count > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    _seedItemWidgets[i].DoLocalMoveX(i * -0.7f, i == 0 ? CheckIsNeedHide : null);
                }

                if (_currentOptionsBarPos.x > _maxScrollVal)
                {
                    _optionsBar.DOLocalMoveX(_maxScrollVal, 0.25f).SetLink(_optionsBar.gameObject);
                }
            }
            else
            {
                // Removing the last item hides the collider and shows the door tool, with tips
                // this time.
                HideOption();
            }
        }

        private void HideOption(bool isPlayTips = true)
        {
            _carBoxCollider.SetActive(false);
            _housePlantingCarDoorToolWidget.ShowTool(isPlayTips);
        }

        /// <summary>
        /// The tool table is indexed by seed type. A tool is kept only when some unlocked entry's
        /// toolDes, as a string, equals the tool's ID.
        /// </summary>
        private List<HlSpriteHouseTool> GetUnLockHouseTool()
        {
            var unLockHouseTools = _hlGameProxy.GetHlHouseSeedData();
            var toolsKeyValuePairs = _houseProxy.GetSeedData();
            var showTools = new List<HlSpriteHouseTool>();
            // The enum range is inclusive from Corn to Strawberry, and this order decides the
            // left-to-right order of the bar.
            for (var i = HlHouseProxy.PlantingSeedType.Corn; i <= HlHouseProxy.PlantingSeedType.Strawberry; i++)
            {
                var spriteHouseTool = toolsKeyValuePairs[i];
                // 通过解锁的判断是否增加到车里
                if (unLockHouseTools.Exists(x => x.toolDes.ToString() == spriteHouseTool.ID))
                {
                    showTools.Add(spriteHouseTool);
                }
            }

            return showTools;
        }

        /// <summary>
        /// Starts one load per tool at once, with the path chosen by the tool's seed type, and
        /// returns the results in the input order.
        /// </summary>
        private async UniTask<IRes<GameObject>[]> PreLoadPrefab(List<HlSpriteHouseTool> spriteHouseTool)
        {
            var (isSuccess, list) = await UniTask.WhenAll(spriteHouseTool.Select(x => AppCore.Res.LoadAsync<GameObject>(_houseProxy.seedPathDic[_houseProxy.GetSeedType(x.ID)], Token).AsUniTask()
            ).ToArray()).SuppressCancellationThrow();
            return list;
        }

        /// <summary>
        /// Builds the bar, then activates every item and applies the visible-window check, so items
        /// outside the window are hidden as soon as they appear.
        /// </summary>
        public async UniTask SetShowSeedOptions()
        {
            await InitBar().SuppressCancellationThrow();
            for (var i = 0; i < _seedItemWidgets.Count; i++)
            {
                _seedItemWidgets[i].gameObject.SetActive(true);
            }

            CheckIsNeedHide();
            CheckOpenDragScroll();
        }

        /// <summary>
        /// Ignored when there are three items or fewer. Otherwise it asks for the camera lock so
        /// the camera stays still during the scroll.
        /// </summary>
        private void OnScrollBeginDrag(PointerEventData event3D)
        {
            if (!_isCanScrollDrag)
            {
                return;
            }

            AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", "种植车 OnScrollBeginDrag");
            // Stops any running snap-back tween, because it would otherwise fight the positions
            // set during the drag.
            _optionsBar.DOKill();
            _deltaPos = Vector3.zero;
            _isScrolling = true;
        }

        private void OnScrollDrag(PointerEventData event3D)
        {
            if (!_isCanScrollDrag || !_isScrolling)
            {
                return;
            }

            // Pointer path; the Touch overload below does the same for input-control touches.
            OnScrollDragAction(event3D.delta);
        }

        private void OnScrollDrag(Touch touch)
        {
            if (!_isCanScrollDrag || !_isScrolling)
            {
                return;
            }

            OnScrollDragAction(touch.deltaPosition);
        }

        /// <summary>
        /// 拖拽回调
        /// </summary>
        private void OnScrollDragAction(Vector2 deltaPos)
        {
            // Pixel deltas are scaled by 0.005: a 40 px drag moves 0.2 units. The delta is
            // subtracted, so the bar moves against the finger's x.
            _deltaPos = deltaPos * 0.005f;
            // Past the max, the overshoot is 0.1 of the distance, capped at 0.2. For example, with
            // max 2.2, position 2.2 and a scaled delta of -1, the candidate is 3.2, overshoot 0.1,
            // and the new x is 2.3. Because the next step starts from 2.3, further drag creeps
            // toward the 2.4 cap.
            if (_currentOptionsBarPos.x - _deltaPos.x > _maxScrollVal)
            {
                _finalVal = Mathf.Abs(_currentOptionsBarPos.x - _deltaPos.x - _maxScrollVal) * _backFactor;
                _finalVal = _finalVal < _dragElastic.x ? _finalVal : _dragElastic.x;
                _currentOptionsBarPos = new Vector3(_maxScrollVal, _currentOptionsBarPos.y, _currentOptionsBarPos.z) +
                                        _dragElastic * (_finalVal / _dragElastic.x);
            }
            else if (_currentOptionsBarPos.x - _deltaPos.x < _minScrollVal)
            {
                _finalVal = Mathf.Abs(_currentOptionsBarPos.x - _deltaPos.x - _minScrollVal) * _backFactor;
                _finalVal = _finalVal < _dragElastic.x ? _finalVal : _dragElastic.x;
                _currentOptionsBarPos = new Vector3(_minScrollVal, _currentOptionsBarPos.y, _currentOptionsBarPos.z) -
                                        _dragElastic * (_finalVal / _dragElastic.x);
            }
            else
            {
                _currentOptionsBarPos -= new Vector3(_deltaPos.x, 0f, 0f);
            }

            // Position and item visibility are refreshed on every drag step.
            _optionsBar.localPosition = _currentOptionsBarPos;
            CheckIsNeedHide();
        }

        /// <summary>
        /// 结束拖拽
        /// </summary>
        private void OnScrollEndDrag(PointerEventData event3D)
        {
            if (!_isCanScrollDrag)
            {
                return;
            }

            _isScrolling = false;
            AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", "种植车 OnScrollBeginDrag");
            _optionsBar.DOKill();
            var barPos = _optionsBar.localPosition;
            var cx = barPos.x;
            if (cx >= _maxScrollVal)
            {
                _dis = Mathf.Abs(cx - _maxScrollVal);
                _optionsBar.DOLocalMoveX(_maxScrollVal, _dis * _gridSpeed).SetEase(Ease.OutBack)
                    .SetLink(_optionsBar.gameObject);
            }
            else if (cx <= _minScrollVal)
            {
                _dis = Mathf.Abs(cx - _minScrollVal);
                _optionsBar.DOLocalMoveX(_minScrollVal, _dis * _gridSpeed).SetEase(Ease.OutBack)
                    .SetLink(_optionsBar.gameObject);
            }
        }

        /// <summary>
        /// Items whose world x is outside the open window between 38 and 41 are hidden; an item
        /// exactly at 38 or 41 is hidden.
        /// </summary>
        private void CheckIsNeedHide()
        {
            for (var i = 0; i < _seedItemWidgets.Count; i++)
            {
                var pos = _seedItemWidgets[i].transform.position;
                if (pos.x <= 38f || pos.x >= 41f)
                {
                    _seedItemWidgets[i].IsShowHide(false);
                    continue;
                }

                _seedItemWidgets[i].IsShowHide(true);
            }
        }

        #region【新手引导相关逻辑】

        /// <summary>
        /// 检查指引
        /// </summary>
        public bool CheckGuide(bool isIgnoreCameraMove)
        {
            if (_homelandProxy.HasPlantingGuide() || _isInCheckState)
            {
                return false;
            }

            if (_seedItemWidgets.Count <= 0 || _seedItemWidgets[0] == null)
            {
                return false;
            }

            _isInCheckState = true;
            AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
            _houseProxy.ForceEndAllInput();
            _houseProxy.HouseCameraWidget.SetIsForceStopMoveCamera(true);
            if (isIgnoreCameraMove)
            {
                _houseProxy.HouseCameraWidget.AutoMoveToTaregt(transform.position.x, () =>
                {
                    gameObject.HandleUpdateEvent(UpdateCheckGuide);
                    _tempCount = Input.touchCount;
                    AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
                    ShowGuide();
                }, 0.1f);
            }
            else
            {
                _houseProxy.HouseCameraWidget.AutoMoveToTaregt(transform.position.x, () =>
                {
                    gameObject.HandleUpdateEvent(UpdateCheckGuide);
                    _tempCount = Input.touchCount;
                    AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
                    ShowGuide();
                }, 0.25f);
            }


            return true;
        }

        /// <summary>
        /// In the editor a left click dismisses the guide. On devices, a falling touch count lowers
        /// the baseline, and a new touch or a camera drag dismisses it.
        /// </summary>
        private void UpdateCheckGuide()
        {
            if (XPI.Sys.Info.IsEditor)
            {
                UpdateCheckInEditor();
                return;
            }

            if (Input.touchCount < _tempCount)
            {
                _tempCount = Input.touchCount;
            }

            if (Input.touchCount > _tempCount || _houseProxy.IsDragCamera)
            {
                HideGuide();
            }
        }

        private void UpdateCheckInEditor()
        {
            if (Input.GetMouseButtonDown(0) && _hasShowGuide)
            {
                HideGuide();
            }
        }

        /// <summary>
        /// 展示引导
        /// </summary>
        private void ShowGuide()
        {
            // Bails out when there are no items, the guide is already shown, or no planting point
            // exists under the parent. The seed and planting point positions go from the main
            // camera's world space to the screen, then to UI camera world space, giving the drag
            // hint's endpoints.
            if (_seedItemWidgets.Count <= 0 || _seedItemWidgets[0] == null)
            {
                return;
            }

            if (_hasShowGuide)
            {
                return;
            }

            var plntingPointGo = BaseView.FindObject("土地块/种植点1", transform.parent);
            if (plntingPointGo == null)
            {
                return;
            }

            _hasShowGuide = true;
            AppCore.UI.Show(UIs.WndGuide);
            var cameraCamera = _houseProxy.mainCamera;
            var seedWorld = cameraCamera.WorldToScreenPoint(_seedItemWidgets[0].transform.position);
            var seedStartPivot = AppCore.UI.UICamera.ScreenToWorldPoint(seedWorld);
            var plantingWold = cameraCamera.WorldToScreenPoint(plntingPointGo.transform.position);
            var plantingEndPivot = AppCore.UI.UICamera.ScreenToWorldPoint(plantingWold);
            AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", seedStartPivot, plantingEndPivot, 1f,
                false);
            // The coroutine handle is kept so HideGuide can stop the voice loop.
            _loopGuideVoiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopGuideVoiceCor("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01221.ogg"));
        }
        
        /// <summary>
        /// 隐藏引导
        /// </summary>
        private void HideGuide()
        {
            RemoveCheck();
            _houseProxy.HouseCameraWidget.SetIsForceStopMoveCamera(false);
            if (!_hasShowGuide)
            {
                return;
            }

            _hasShowGuide = false;
            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
            SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
        }

        private void RemoveCheck()
        {
            if (!_isInCheckState)
            {
                return;
            }

            _isInCheckState = false;
            gameObject.UnHandleUpdateEvent(UpdateCheckGuide);
        }

        /// <summary>
        /// Waits 0.2 s, then plays the voice and waits its length plus 5 s, forever; only removing
        /// the coroutine stops it.
        /// </summary>
        private IEnumerator LoopGuideVoiceCor(string loopVoiceKey)
        {
            yield return Coro.Wait(0.2f);
            var isLoop = true;
            while (isLoop)
            {
                yield return Coro.Wait(Audio.Voice.Play(loopVoiceKey, false).Length);
                yield return Coro.Wait(5);
            }
        }

        #endregion

        /// <summary>
        /// 拖动第一个道具回调
        /// </summary>
        public void BeginDragToolCallback()
        {
            if (!_homelandProxy.HasPlantingGuide())
            {
                _homelandProxy.CompletePlantingGuide();
            }
        }
    }
}
