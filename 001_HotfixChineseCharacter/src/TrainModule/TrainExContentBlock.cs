/*
 * Drives the exercise-library page by laying out a horizontal row of training-type part widgets in
 * a scroll view and keeping the selected menu type in step with the scroll position. A menu click
 * moves the content with a tween, and scrolling by hand changes the selected type. OnRegistered
 * creates one widget per content child and schedules InitContent. InitContent places the parts,
 * works out each part's normalised scroll range for SetCurrentToggle, and restores the position
 * saved in TrainingProxy when the page is entered again after a game. On TV builds, the page's
 * item buttons are added to the remote-control manifest when the page shows and removed when it
 * hides, and a frame loop scrolls the content by touch or mouse drag. _currentTrainingType and
 * _currentPartIndex hold the shared selection, and _isAutoMoving stops scroll events from changing
 * it during initialisation and tweens.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using ILRuntime.Redstone;
using UnityEngine.Events;
using Babybus.Evo.RemoteControl;
using UnityEngine.InputSystem;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.TrainModule
{
    /// <summary>
    /// 训练入口 - 练习库主内容Block
    /// <para>管理练习类型菜单按钮的显示</para>
    /// <para>管理中间每个类型具体内容的显示</para>
    /// </summary>
    public class TrainExContentBlock : BlockMediator
    {
        /// <summary>
        /// Hides the base NAME with new and is passed to the base constructor as this mediator's
        /// name.
        /// </summary>
        public new const string NAME = "TrainExContentBlock";

        //UI View
        private UI_Frm_TrainExercisePageView _view;

        //Proxy
        private TrainingProxy _proxy;
        private TrainModuleProxy _moduleProxy;

        //训练类型item
        private TrPartBaseWidget[] _parts;

        //当前练习类型
        private SpriteRoomTrainingType _currentTrainingType;

        /// <summary>
        /// InitContent returns early once this is set, so layout and position restore run at most
        /// once per registration.
        /// </summary>
        private bool _hasInit;

        /// <summary>
        /// Layout constants in content units: inset before the first part, gap between parts, and
        /// trailing space after the last part.
        /// </summary>
        private readonly float _frontWidth = 36;
        private readonly float _spaceingX = 30;
        private readonly float _paddingRight = 40;
        /// <summary>
        /// Not assigned in the constructor, so it keeps the default 0 and every part is placed at y
        /// 0.
        /// </summary>
        private readonly float _itemPosY;

        /// <summary>
        /// Width of the Content's parent rect, measured in InitContent and used as the visible
        /// width when clamping scroll targets.
        /// </summary>
        private float _screenWidth;
        /// <summary>
        /// Total content width, used both for Content.sizeDelta.x and as the divisor of each part's
        /// move range.
        /// </summary>
        private float _width;
        private float _scrollValue;
        /// <summary>
        /// Index into _parts that is kept in step with _currentTrainingType wherever the selection
        /// changes.
        /// </summary>
        private int _currentPartIndex;

        /// <summary>
        /// Starts true so OnScrollMoving ignores scroll events fired before InitContent finishes,
        /// and is set again while a menu-click tween runs.
        /// </summary>
        private bool _isAutoMoving = true;

        private List<GameObject> _tvButtons;
        /// <summary>
        /// Handle of the TV frame loop, kept so UnBindTVButton can remove OnUpdate.
        /// </summary>
        private ITimeHandler _updateTimeHnadler;
        /// <summary>
        /// Chosen when buttons are bound: true uses the Input System touchscreen in OnUpdate, false
        /// uses the legacy Input mouse and touch API.
        /// </summary>
        private bool _isUseTouchInput;
        private bool _isTouching;
        /// <summary>
        /// Previous and current pointer positions in UI-camera world space; their x difference is
        /// the drag step applied by ScrollTVMove.
        /// </summary>
        private Vector3 _lastPos;
        private Vector3 _mousePos;
        private Vector3 _tempPos;

        public TrainExContentBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            // Registers no proxies of its own; the ones it needs are fetched from the facade in
            // OnRegistered.
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Menu clicks, game entry and auto-enter are handled directly, while show and hide notices
        /// matter only to HandleNoticesOnTV.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("trainmodulecmds_menu_button_click");
            notices.Add("trainmodulecmds_exercise_page_enter_train_game");
            notices.Add("trainmodulecmds_auto_enter_ex_play_part");

            notices.Add("trainmodulecmds_show_page_finish");
            notices.Add("trainmodulecmds_hide_page");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "trainmodulecmds_menu_button_click":
                    OnClickTypeButton((SpriteRoomTrainingType)args[0]);
                    break;
                case "trainmodulecmds_exercise_page_enter_train_game":
                    // Snapshot of the content x and the selected type taken before leaving for a
                    // game; InitContent reads it once and clears it.
                    _proxy.trainExerciseRoom = new TrainExerciseRoomData();
                    _proxy.trainExerciseRoom.roomContentPosXOnLeaving = _view.Content_RectTransform.anchoredPosition3D.x;
                    _proxy.trainExerciseRoom.roomTrainingTypeOnLeaving = _currentTrainingType;
                    break;
                case "trainmodulecmds_auto_enter_ex_play_part":
                    if (_view.gameObject.activeSelf)
                    {
                        TrainingItemDownloadData downloadData = (TrainingItemDownloadData)args[0];
                        // The enum value is used as an index into _parts, so child order under
                        // Content must match enum order; the 综合 child is a TrUnitPartWidget and
                        // the others TrTypePartWidget, matching the casts here.
                        if (downloadData.type == SpriteRoomTrainingType.综合)
                        {
                            ((TrUnitPartWidget)_parts[(int)downloadData.type]).AutoClick(downloadData.downItemName);
                        }
                        else
                        {
                            ((TrTypePartWidget)_parts[(int)downloadData.type]).AutoClick(downloadData.downItemName);
                        }
                    }
                    break;
            }

            // Every notice also reaches the TV handler, which returns at once on non-TV builds.
            HandleNoticesOnTV(name, args);
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as UI_Frm_TrainExercisePageView;

            _proxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>("TrainModuleProxy");

            // One widget per Content child in sibling order, so _parts indices follow the
            // hierarchy order.
            _parts = new TrPartBaseWidget[_view.Content_RectTransform.childCount];
            for (int i = 0; i < _parts.Length; i++)
            {
                Transform child = _view.Content_RectTransform.GetChild(i);
                if (child.name == "综合")
                {
                    _parts[i] = AddWidget<TrUnitPartWidget>(child);
                }
                else
                {
                    _parts[i] = AddWidget<TrTypePartWidget>(child);
                }
            }

            _view.Scroll_ScrollRect.onValueChanged.AddListener(OnScrollMoving);
            _view.gameObject.HandleApplicationPauseEvent(OnApplicationPause);

            // Initialisation is delayed by one frame's deltaTime; widths of the parts and viewport
            // are read only then.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, InitContent, Time.deltaTime);
        }

        protected override void OnRemoved()
        {
            _view.Scroll_ScrollRect.onValueChanged.RemoveAllListeners();
            _view.gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);

            // Called even on non-TV builds; it returns immediately when nothing was bound.
            UnBindTVButton();
        }

        /// <summary>
        /// 进入内容 - 初始化
        /// </summary>
        private void InitContent()
        {
            if(_hasInit) return;
            // Defaults to the first part and selects menu button 0, assuming the 汉字 part is first.
            _currentTrainingType = SpriteRoomTrainingType.汉字;
            //view
            SendNotification("trainmodulecmds_menu_button_select", 0);

            _screenWidth = _view.Content_RectTransform.parent.GetComponent<RectTransform>().rect.width;

            for (int i = 0; i < _parts.Length; i++)
            {
                _parts[i].Init();
            }

            // Starts with the fixed margins and gaps, and the loop below adds each width; e.g.
            // three parts of width 200, 300 and 250 give 36 + 2*30 + 40 + 750 = 886.
            _width = _frontWidth + (_parts.Length - 1) * _spaceingX + _paddingRight;

            for (int i = 0; i < _parts.Length; i++)
            {
                if (i == 0)
                {
                    _parts[i].rectTran.anchoredPosition3D = new Vector3(_frontWidth, _itemPosY, 0);
                }
                else
                {
                    // Each part starts at the previous part's x plus its width plus the gap, so
                    // Init must have set width; with the widths above, x is 36, 266 and 596.
                    _parts[i].rectTran.anchoredPosition3D = new Vector3(_parts[i - 1].rectTran.anchoredPosition3D.x + _parts[i - 1].width + _spaceingX, _itemPosY, 0);
                }

                _width += _parts[i].width;
            }

            _view.Content_RectTransform.sizeDelta = new Vector2(_width, _view.Content_RectTransform.sizeDelta.y);

            //设置每个Item的滑动范围
            SetItemMoveRange();

            // When returning from a game, the saved x is applied directly without a tween, and the
            // index is found by type; if no part matches, _currentPartIndex keeps its earlier
            // value.
            if (_proxy.trainExerciseRoom != null)
            {
                _view.Content_RectTransform.anchoredPosition3D = new Vector3(_proxy.trainExerciseRoom.roomContentPosXOnLeaving, _view.Content_RectTransform.anchoredPosition3D.y, _view.Content_RectTransform.anchoredPosition3D.z);
                _currentTrainingType = _proxy.trainExerciseRoom.roomTrainingTypeOnLeaving;
                _proxy.trainExerciseRoom = null;
                for (int i = 0; i < _parts.Length; i++)
                {
                    if (_parts[i].trainingType == _currentTrainingType)
                    {
                        _currentPartIndex = i;
                        break;
                    }
                }

                SendNotification("trainmodulecmds_menu_button_select", _currentPartIndex);
            }

            // Scroll events can now update the selection.
            _isAutoMoving = false;
            _hasInit = true;
        }

        /// <summary>
        /// 设置每个item的可拖动范围
        /// </summary>
        private void SetItemMoveRange()
        {
            // Each part's range runs from its left edge to its right edge plus the gap, as a
            // fraction of _width; with the example, 886 gives 0.041–0.300, 0.300–0.673 and
            // 0.673–0.989.
            float startPos = _frontWidth;
            float minRate = startPos / _width;
            for (int i = 0; i < _parts.Length; i++)
            {
                _parts[i].moveRangeMin = minRate;

                startPos += _spaceingX + _parts[i].width;
                minRate = startPos / _width;
                _parts[i].moveRangeMax = minRate;
            }
        }

        /// <summary>
        /// 滑动改变当前选中的练习类型(监听view的滑动)
        /// </summary>
        private void SetCurrentToggle()
        {
            // Only the current part and its two neighbours are tested, so a fast scroll across
            // several parts moves the selection at most one step per scroll event.
            _scrollValue = _view.Scroll_ScrollRect.horizontalNormalizedPosition;
            //有时会出现滑动小于0或大于1的情况,故做如下处理
            if (_scrollValue < 0 && _currentPartIndex != 0)
            {
                _currentTrainingType = _parts[0].trainingType;
                _currentPartIndex = 0;
                AppCore.Facade.SendNotification("trainmodulecmds_menu_button_select", 0);
                return;
            }

            // At 1 or beyond, the last part is forced, because its range max stays below 1 (0.989
            // in the example).
            if (_scrollValue >= 1 && _currentPartIndex != _parts.Length - 1)
            {
                _currentTrainingType = _parts[_parts.Length - 1].trainingType;
                _currentPartIndex = _parts.Length - 1;
                AppCore.Facade.SendNotification("trainmodulecmds_menu_button_select", _parts.Length - 1);
                return;
            }

            // Ranges share their boundaries, so an inclusive min and exclusive max give each value
            // exactly one part; values in the leading inset, below the first min, keep the current
            // selection.
            if (_parts[_currentPartIndex].moveRangeMin <= _scrollValue &&
           _parts[_currentPartIndex].moveRangeMax > _scrollValue)
            {
                return;
            }

            if (_currentPartIndex != 0 &&
                _parts[_currentPartIndex - 1].moveRangeMin <= _scrollValue &&
                _parts[_currentPartIndex - 1].moveRangeMax > _scrollValue)
            {
                _currentTrainingType = _parts[_currentPartIndex - 1].trainingType;
                _currentPartIndex--;
                AppCore.Facade.SendNotification("trainmodulecmds_menu_button_select", _currentPartIndex);
                return;
            }

            if (_currentPartIndex != _parts.Length - 1 &&
                _parts[_currentPartIndex + 1].moveRangeMin <= _scrollValue &&
                _parts[_currentPartIndex + 1].moveRangeMax > _scrollValue)
            {
                _currentTrainingType = _parts[_currentPartIndex + 1].trainingType;
                _currentPartIndex++;
                AppCore.Facade.SendNotification("trainmodulecmds_menu_button_select", _currentPartIndex);
                return;
            }
        }

        /// <summary>
        /// 切换到制定练习类型
        /// </summary>
        /// <param name="type"></param>
        public void MoveToSelectedPart(SpriteRoomTrainingType type)
        {
            // If no part has the type, disSum stays 0 and the content moves back to its start.
            float disSum = 0;
            for (int i = 0; i < _parts.Length; i++)
            {
                if (_parts[i].trainingType == type)
                {
                    disSum = Mathf.Abs(_parts[i].rectTran.anchoredPosition3D.x);
                    // The target is the part's x minus 80, then capped at the largest scroll
                    // offset, which is content width minus viewport width.
                    disSum -= 80;
                    if (disSum > _view.Content_RectTransform.sizeDelta.x - _screenWidth)
                    {
                        disSum = _view.Content_RectTransform.sizeDelta.x - _screenWidth;
                    }

                    break;
                }
            }

            //距离超过1000时固定0.5秒,否则速度维持在每0.1秒移动200
            float dt = Mathf.Abs(Mathf.Abs(_view.Content_RectTransform.anchoredPosition3D.x) - disSum) > 1000 ? 0.5f : Mathf.Abs(Mathf.Abs(_view.Content_RectTransform.anchoredPosition3D.x) - disSum) / 200 * 0.1f;

            // The mask and the disabled ScrollRect block input during the tween, and _isAutoMoving
            // stops the moving content from reselecting parts; all three are restored in
            // OnComplete.
            _moduleProxy.OpenMask();
            _isAutoMoving = true;
            _view.Scroll_ScrollRect.enabled = false;
            // SetLink ties the tween to the content GameObject, so destroying the content stops
            // it.
            _view.Content_RectTransform.DOAnchorPos3DX(-disSum, dt).SetLink(_view.Content_RectTransform.gameObject).OnComplete(() =>
            {
                _moduleProxy.CloseMask();
                _isAutoMoving = false;
                _view.Scroll_ScrollRect.enabled = true;
            });
        }

        /// <summary>
        /// 点击练习类型按钮
        /// </summary>
        private void OnClickTypeButton(SpriteRoomTrainingType type)
        {
            //已经在当前
            if (_currentTrainingType == type) return;

            // The type is stored before the tween starts; _currentPartIndex is not changed here.
            _currentTrainingType = type;
            MoveToSelectedPart(type);
        }

        /// <summary>
        /// 滚动区- 拖动
        /// </summary>
        private void OnScrollMoving(Vector2 pos)
        {
            if (_isAutoMoving) return;
            // With the TV cursor shown, scrolling does not change the selection; OnSelected sets
            // it from the focused button instead.
            if (_moduleProxy.isTV && RemoteControlManager.IsShowCursor) return;
            SetCurrentToggle();
        }

        /// <summary>
        /// Pause
        /// </summary>
        public void OnApplicationPause(object obj)
        {
            // On resume (false argument), a content left beyond either end is snapped back to x 0
            // or to the right-most offset.
            if (!((bool)obj))
            {
                if (_view.Scroll_ScrollRect.horizontalNormalizedPosition < 0)
                {
                    _view.Content_RectTransform.anchoredPosition3D = new Vector3(0, _view.Content_RectTransform.anchoredPosition3D.y, _view.Content_RectTransform.anchoredPosition3D.z);
                    return;
                }

                if (_view.Scroll_ScrollRect.horizontalNormalizedPosition > 1)
                {
                    _view.Content_RectTransform.anchoredPosition3D = new Vector3(-(_view.Content_RectTransform.sizeDelta.x - _screenWidth), _view.Content_RectTransform.anchoredPosition3D.y, _view.Content_RectTransform.anchoredPosition3D.z);
                }
            }
        }

        private void HandleNoticesOnTV(string name, object[] args)
        {
            if (!_moduleProxy.isTV) return;
            switch (name)
            {
                case "trainmodulecmds_show_page_finish":
                    // Only show and hide of the exercise-library page bind or unbind the
                    // remote-control buttons.
                    if ((TrainModuleProxy.PageType)args[0] == TrainModuleProxy.PageType.练习库)
                    {
                        BindTVButton();
                    }
                    break;
                case "trainmodulecmds_hide_page":
                    if ((TrainModuleProxy.PageType)args[0] == TrainModuleProxy.PageType.练习库)
                    {
                        UnBindTVButton();
                    }
                    break;
            }
        }

        private void BindTVButton()
        {
            if (!_moduleProxy.isTV) return;
            // Checked at each bind, so the input path follows whether a touchscreen device exists
            // at that moment.
            _isUseTouchInput = Touchscreen.current != null;
            // Built once from the direct children of every part's contentTran, in part order, and
            // cached for later binds.
            if (_tvButtons == null)
            {
                _tvButtons = new List<GameObject>();
                for (int i = 0; i < _parts.Length; i++)
                {
                    for (int j = 0; j < _parts[i].contentTran.childCount; j++)
                    {
                        _tvButtons.Add(_parts[i].contentTran.GetChild(j).gameObject);
                    }
                }
            }

            SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, 1, _tvButtons.ToArray());
            SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 1, RemoteControlNavigation.Mode.WrapVertical);

            // The handlers are removed in UnBindTVButton, so bind and unbind must pair up to avoid
            // duplicate listeners.
            RemoteControlManager.Caster.Add("OnReachBorder", TvButtonReachBorder);
            RemoteControlManager.Caster.Add("OnSelected", OnSelected);
            // After 0.2 s, focus goes to the button whose name matches _proxy.tvItemName, which is
            // then cleared; with no name, the first button is used, so the list must not be empty.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                if (string.IsNullOrEmpty(_proxy.tvItemName))
                {
                    ChineseCharacterUtility.SetTVDefault(TVRemoteProxy.DefaultManifestName, _tvButtons[0].gameObject);
                }
                else
                {
                    SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName, CursorLockConfig.Default);
                    for (int i = 0; i < _tvButtons.Count; i++)
                    {
                        if (_tvButtons[i].name == _proxy.tvItemName)
                        {
                            ChineseCharacterUtility.SetTVDefault(TVRemoteProxy.DefaultManifestName, _tvButtons[i].gameObject);
                            break;
                        }
                    }

                    _proxy.tvItemName = null;
                }
            }, 0.2f);
            // A second bind overwrites this handle, and only the latest loop can then be removed.
            _updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate);
        }

        private void UnBindTVButton()
        {
            // Returns when not on TV or when nothing was ever bound.
            if (!_moduleProxy.isTV || _tvButtons == null) return;
            SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, 1, _tvButtons.ToArray());
            RemoteControlManager.Caster.Remove("OnReachBorder", TvButtonReachBorder);
            RemoteControlManager.Caster.Remove("OnSelected", OnSelected);
            if (_updateTimeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
            }
        }

        /// <summary>
        /// Maps the focused button to its part through parent == contentTran and sends a menu
        /// select only when the type changes.
        /// </summary>
        private void OnSelected(object args)
        {
            GameObject gameObject = args as GameObject;
            if (!_tvButtons.Contains(gameObject)) return;
            for (int i = 0; i < _parts.Length; i++)
            {
                if (gameObject.transform.parent == _parts[i].contentTran)
                {
                    if (_currentTrainingType == _parts[i].trainingType) {
                        break;
                    }
                    _currentTrainingType = _parts[i].trainingType;
                    _currentPartIndex = i;
                    AppCore.Facade.SendNotification("trainmodulecmds_menu_button_select", i);
                    break;
                }
            }
        }

        /// <summary>
        /// Shifts the content so the border-reached button comes into view, keeping the cursor
        /// locked while the 0.5 s tween runs, then restores the default lock.
        /// </summary>
        private async void TvButtonReachBorder(object args)
        {
            float rectX;
            GameObject gameObject = args as GameObject;
            if (_tvButtons.Contains(gameObject))
            {
                rectX = _view.Content_RectTransform.anchoredPosition3D.x - gameObject.transform.position.x;
                // Clamped to [-(content width - viewport width), 0]; e.g. content 886 and viewport
                // 600 allow x from -286 to 0.
                rectX = Mathf.Clamp(rectX, -(_view.Content_RectTransform.sizeDelta.x - _view.Scroll_Rect.rect.width), 0);
                if (_view.Content_RectTransform.anchoredPosition3D.x != rectX)
                {
                    SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName, CursorLockConfig.LockIfPointerOutside);

                    _view.Content_RectTransform.DOAnchorPos3DX(rectX, 0.5f).SetLink(_view.Content_RectTransform.gameObject);

                    // A cancelled delay is swallowed, so the cursor lock is still reset
                    // afterwards.
                    await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
                    SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName, CursorLockConfig.Default);
                }
            }
        }

        /// <summary>
        /// Runs each frame but only acts while the default manifest is current, tracking a single
        /// drag and passing each move to ScrollTVMove.
        /// </summary>
        public void OnUpdate(float t)
        {
            if (!_moduleProxy.isTV) return;
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) return;
            if (_isUseTouchInput)
            {
                UnityEngine.InputSystem.TouchPhase phase = Touchscreen.current.primaryTouch.phase.value;
                // A Moved phase with no drag in progress also starts one, so a drag whose Began
                // frame was missed records its start point instead of jumping.
                if (phase == UnityEngine.InputSystem.TouchPhase.Began || (!_isTouching && phase == UnityEngine.InputSystem.TouchPhase.Moved))
                {
                    if (_isTouching) return;
                    _isTouching = true;
                    _mousePos = Touchscreen.current.primaryTouch.position.value;
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(_mousePos);
                    _lastPos = _mousePos;
                }
                else if (phase == UnityEngine.InputSystem.TouchPhase.Moved)
                {
                    if (!_isTouching) return;
                    _lastPos = _mousePos;
                    _mousePos = Touchscreen.current.primaryTouch.position.value;
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(_mousePos);
                    ScrollTVMove();
                }
                else if (phase == UnityEngine.InputSystem.TouchPhase.Ended)
                {
                    if (!_isTouching) return;
                    _isTouching = false;
                }
            }
            else
            {
                // Legacy path: mouse button 0 or the first touch drives the same start, move and
                // end states.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began))
                {
                    if (_isTouching) return;
                    _isTouching = true;
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(Input.mousePosition);
                    _lastPos = _mousePos;
                }
                else if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved))
                {
                    if (!_isTouching) return;
                    _lastPos = _mousePos;
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(Input.mousePosition);
                    ScrollTVMove();
                }
                else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended))
                {
                    if (!_isTouching) return;
                    _isTouching = false;
                }
            }
        }

        private void ScrollTVMove()
        {
            // Adds the pointer's world-space x step to the content x and clamps it; e.g. x -100
            // with a step of -250 becomes -350, then -286 for the 886/600 example.
            if (_mousePos.x == _lastPos.x) return;
            _tempPos = _view.Content_RectTransform.anchoredPosition3D;
            _tempPos.x = _view.Content_RectTransform.anchoredPosition3D.x + (_mousePos.x - _lastPos.x);
            _tempPos.x = Mathf.Clamp(_tempPos.x, -(_view.Content_RectTransform.rect.width - _view.Scroll_Rect.rect.width), 0);
            _view.Content_RectTransform.anchoredPosition3D = _tempPos;
        }
    }
}
