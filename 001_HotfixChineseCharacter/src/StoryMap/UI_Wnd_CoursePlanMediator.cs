/*
 * Drives a horizontal carousel of three course cards, one per grade of chapters. The cards sit 588
 * units apart, with the centred card at full scale and its neighbours shrunk and masked. The
 * Last/Next buttons and short flicks call Move for a tweened one-step slide. Long drags scrub the
 * cards with the finger through FollowHand and settle in OnLongEndDrag, and the first non-TV
 * showing plays AutoMove as a guided tour. All of these end by updating CurrentIndex and the
 * sibling order, while _isMoving, _isDrag and the full-screen Mask keep them from overlapping.
 * Picking a chapter leads to EnterMap, which may route through a download confirmation; on TV the
 * buttons are also registered with the remote-control cursor.
 */
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Lifecycle order the code depends on: OnInitData sets _isTV, OnInitWidget builds the widgets
    /// and _partCount, OnRegistered hooks input and the frame loop, and OnShowed lays out the
    /// cards. CurrentIndex clamps against _partCount, so it must not be set before OnInitWidget has
    /// run.
    /// </summary>
    public class UI_Wnd_CoursePlanMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_CoursePlanMediator";

        private readonly UI_Wnd_CoursePlanView _view;
        private BackButtonWidget _backButton;
        private CoursePlanTipWidget _tip;
        private CoursePlanPartWidget[] _parts;
        private AnimationCurve _clickCurve;
        /// <summary>
        /// Handle of the per-frame OnUpdate loop, kept so that OnRemoved can remove exactly that
        /// loop.
        /// </summary>
        private ITimeHandler _updateTimeHnadler;
        private GameProxy _gameProxy;
        private SharjahEventProxy _dravedexProxy;

        /// <summary>
        /// Chapter picked in EnterMap, kept in a field so that the later
        /// "storymapcmds_course_plan_verify" notice can still load it after the download dialog
        /// closes.
        /// </summary>
        private int _enterChapter;
        private readonly float _middleScale = 1.0f;
        /// <summary>
        /// Has no initializer, so it is 0: the centred card's mask goes to alpha 0 while the side
        /// cards go to 0.6.
        /// </summary>
        private readonly float _middleColorA;
        private readonly float _sideScale = 0.7f;
        private readonly float _sideColorA = 0.6f;
        /// <summary>
        /// Spacing between card centres. Card i rests at x = (i - CurrentIndex) * 588, so with
        /// CurrentIndex 1 the cards sit at -588, 0 and 588.
        /// </summary>
        private readonly float _dis = 588;

        /// <summary>
        /// True while a Move slide is in flight; clicks, drags and the back button are ignored
        /// until its timeout clears it.
        /// </summary>
        private bool _isMoving;
        private bool _isDrag;
        /// <summary>
        /// Set once a drag lasts longer than 0.2 s or its progress passes 0.6. It is cleared only
        /// in OnLongEndDrag, not when a drag begins.
        /// </summary>
        private bool _isLongDrag;
        /// <summary>
        /// False until the first short-drag step has been followed, so that this first step
        /// measures from _lastPosOnShort instead of _lastPos.
        /// </summary>
        private bool _isFirstFollowHand;
        /// <summary>
        /// The two most recent pointer positions of a short drag; their difference decides flick
        /// direction in OnDrag and OnEndDrag.
        /// </summary>
        private Vector2 _lastPosOnShort;
        private Vector2 _lastPos;
        private Vector2 _currentPosOnShort;
        /// <summary>
        /// Scratch vector reused by the click test and the SetPart* helpers.
        /// </summary>
        private Vector3 _pos;
        /// <summary>
        /// _lastTemp is the previous FollowHand progress. It detects the moment progress crosses
        /// 0.5 and a second consecutive clamp at 1.
        /// </summary>
        private float _lastTemp;
        /// <summary>
        /// Drag progress toward the neighbour card: horizontal finger distance divided by half the
        /// screen width, clamped to 1 in FollowHand.
        /// </summary>
        private float _temp;
        /// <summary>
        /// Real time when the drag began; OnDrag compares against it for the 0.2 s long-drag
        /// threshold.
        /// </summary>
        private float _time;

        private int _partCount;
        private int _currentPartIndex;
        /// <summary>
        /// Index of the centred card, always clamped to 0 .. _partCount - 1. The setter also shows
        /// Last only when a card exists to the left and Next only when one exists to the right. For
        /// example, setting 5 with 3 cards stores 2 and hides Next.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                if (_currentPartIndex < 0) _currentPartIndex = 0;
                else if (_currentPartIndex >= _partCount) _currentPartIndex = _partCount - 1;
                return _currentPartIndex;
            }
            set
            {
                if (value < 0)
                    _currentPartIndex = 0;
                else if (value >= _partCount)
                    _currentPartIndex = _partCount - 1;
                else
                    _currentPartIndex = value;

                if (_currentPartIndex == 0)
                {
                    SetObjActive(_view.Last_Button.gameObject, false);
                    SetObjActive(_view.Next_Button.gameObject, true);
                }
                else if (_currentPartIndex == _partCount - 1)
                {
                    SetObjActive(_view.Last_Button.gameObject, true);
                    SetObjActive(_view.Next_Button.gameObject, false);
                }
                else
                {
                    SetObjActive(_view.Last_Button.gameObject, true);
                    SetObjActive(_view.Next_Button.gameObject, true);
                }
            }
        }

        private bool _isTV;
        private bool _isBinding;
        /// <summary>
        /// True once AutoMove has finished its tour, because AutoMove writes true to this key;
        /// OnShowed plays the tour only while it is false on non-TV devices.
        /// </summary>
        public bool IsFirstClickCoursePlan
        {
            get { return AppCore.DataSave.BoolValue["IsFirstClickCoursePlan"]; }
        }

        public UI_Wnd_CoursePlanMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CoursePlanView;
        }

        public override void OnInitData()
        {
            // Without complex data the press ease falls back to a constant-zero curve over 0..1.
            if (AppCore.ComplexData != null)
            {
                _clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve);
            }
            else
            {
                _clickCurve = AnimationCurve.Constant(0, 1, 0);
            }
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _dravedexProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            // Sets _isTV here; OnInitWidget reads it to decide whether the tip widget forwards
            // drag input.
            InitDataOnTV();
        }

        public override void OnInitWidget()
        {
            var backButtonTran = _view.transform.Find("Back/BackButton");
            _backButton = AddWidget<BackButtonWidget>(backButtonTran);
            _backButton.SetClickCallBack(OnClickBackButton);
            // Passes the back button's SafeAreaAdaptiveContainer to the screen adapter; OnShowed
            // repeats this on non-TV devices.
            SendNotification("screenadaptivecmds_adapt_ui", ((Component)_backButton.transform).GetComponent<SafeAreaAdaptiveContainer>());

            var tipTran = _view.transform.Find("课程内容");
            _tip = AddWidget<CoursePlanTipWidget>(tipTran);
            // On touch devices, drags that start on the open tip still scroll the cards. Tapping
            // the tip moves the back button back under Back_Transform, undoing the reparenting
            // done in ClickItemTipButton.
            if (!_isTV)
            {
                _tip.SetBeginDragCallback(OnBeginDrag);
                _tip.SetDragCallback(OnDrag);
                _tip.SetOnUpCallback(OnEndDrag);
                _tip.SetClickCallback(() =>
                {
                    _backButton.transform.SetParent(_view.Back_Transform);
                });
            }

            // Array order is left-to-right order, and FollowHand addresses cards 0, 1 and 2
            // directly, so the count of three is assumed there as well.
            _parts = new CoursePlanPartWidget[3];
            var fisrtGradeTran = _view.transform.Find("识字启蒙");
            _parts[0] = AddWidget<CoursePlanPartWidget>(fisrtGradeTran);
            var secondGradeTran = _view.transform.Find("识字基础");
            _parts[1] = AddWidget<CoursePlanPartWidget>(secondGradeTran);
            var thirdGradeTran = _view.transform.Find("识字拓展");
            _parts[2] = AddWidget<CoursePlanPartWidget>(thirdGradeTran);
            _partCount = _parts.Length;
        }

        protected override void OnRegistered()
        {
            // Drags and clicks on the background layer feed the same handlers that the cards and
            // the tip use.
            _view.Back_Transform.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnBeginDrag, OnBeginDrag));
            _view.Back_Transform.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnDrag, OnDrag));
            _view.Back_Transform.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnEndDrag, OnEndDrag));
            _view.Back_Transform.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnPointerClick));
            // Per-frame OnUpdate keeps the tip updating and catches pointer releases that never
            // reach OnEndDrag.
            _updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
            _view.Last_Button.onClick.AddListener(OnClickLastButton);
            _view.Next_Button.onClick.AddListener(OnClickNextButton);
        }

        protected override void OnRemoved()
        {
            _view.Back_Transform.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnBeginDrag, OnBeginDrag));
            _view.Back_Transform.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnDrag, OnDrag));
            _view.Back_Transform.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnEndDrag, OnEndDrag));
            _view.Back_Transform.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnPointerClick));
            if (_updateTimeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
            }
            // RemoveAllListeners clears every listener on these buttons, not only the two added in
            // OnRegistered.
            _view.Last_Button.onClick.RemoveAllListeners();
            _view.Next_Button.onClick.RemoveAllListeners();
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("storymapcmds_course_plan_verify");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Sent back when the download confirmation for a chapter is accepted; loads the
                // chapter stored by EnterMap.
                case "storymapcmds_course_plan_verify":
                    AppCore.Facade.SendNotification("appcmd_load_map", _enterChapter);
                    break;
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Clears any slide state left from a previous showing, so that input works
            // immediately.
            _isMoving = false;
            SendNotification("appcmd_hide_guide");
            SendNotification("storymapcmds_set_character_can_clcik", false);
            SendNotification("storymapcmds_hide_map_activity");
            _dravedexProxy.SendEnterModule(SharjahEventProxy.ModuleType.学习阶段);
            SendNotification("appcmd_send_active_scene", ActiveSceneType.学习阶段);
            // Sets a starting index and refreshes the arrow buttons before the cards report their
            // studying state.
            CurrentIndex = 0;
            // Falls back to chapter 1 when no chapter up to the last one is in the learning state.
            var currentStudyChapter = 1;
            var currentLessonID = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId;
            var config = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            for (var i = 1; i <= config.ConvertToChapter(config.maxLesson); i++)
            {
                if (_gameProxy.GetMapLearnState(i) == MapState.学习中)
                {
                    currentStudyChapter = i;
                    break;
                }
            }
            // Every card gets the same studying chapter. When several cards report inStudying, the
            // highest index wins because the loop keeps overwriting CurrentIndex.
            for (var i = 0; i < _partCount; i++)
            {
                _parts[i].Init(currentStudyChapter);
                _parts[i].SetCallback(ClickItemButton, ClickItemTipButton, OnBeginDrag, OnDrag, OnEndDrag);
                if (_parts[i].inStudying)
                {
                    CurrentIndex = i;
                }
            }
            // A lesson id past maxLesson means the course is finished, so the last card is
            // centred.
            if (currentLessonID > config.maxLesson)
            {
                CurrentIndex = _partCount - 1;
            }

            // First showing on a touch device: the Mask blocks input while AutoMove slides from
            // the far end to CurrentIndex.
            if (!_isTV && !IsFirstClickCoursePlan)
            {
                _view.Mask.SetActive(true);
                _backButton.BindTVButton();
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AutoMove());
            }
            else
            {
                PlayCurrentVoice();
                // Otherwise the cards jump straight to their rest layout around CurrentIndex with
                // no animation.
                SetAllPartOriPos(CurrentIndex);
                BindTVButton();
                _isBinding = true;
                // For 0.2 s after binding, _isBinding makes the TV back button ignore presses;
                // then the centred card's own TV buttons are bound.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    _isBinding = false;
                    _parts[CurrentIndex].BindTVButton(NAME, true);
                }, 0.2f, true);
            }
            if (_backButton != null && !_isTV)
            {
                SendNotification("screenadaptivecmds_adapt_ui", ((Component)_backButton.transform).GetComponent<SafeAreaAdaptiveContainer>());
            }
        }

        public void OnUpdate(float t)
        {
            // A hidden window skips all per-frame work, including the tip update.
            if (!_view.gameObject.activeSelf) { return; }

            _tip?.OnUpdate();
            if (!_isDrag) { return; }
            if (_isMoving) return;
            // Fallback release detection. If mouse button 0 goes up, or the first touch ends,
            // during a drag that is not already sliding, a PointerEventData is built at the
            // release position and OnEndDrag is called with it.
            if ((Input.GetMouseButtonUp(0)) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                PointerEventData p = new PointerEventData(EventSystem.current);
                p.position = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
                OnEndDrag(p);
            }
        }

        /// <summary>
        /// Unbinds TV buttons before hiding the window, and lets the map characters be clicked
        /// again.
        /// </summary>
        public void Hide()
        {
            UnBindTVButton(false);
            AppCore.UI.Hide(Main.UIs.WndCoursePlan);
            SendNotification("storymapcmds_set_character_can_clcik", true);
        }

        /// <summary>
        /// Plays the narration for the centred card; an index above 2 plays nothing.
        /// </summary>
        private void PlayCurrentVoice()
        {
            if (CurrentIndex == 0)
            {
                Audio.Voice.PlayAsync("_com/audio/voice/vhzty00005.ogg", Token, false);
            }
            else if (CurrentIndex == 1)
            {
                Audio.Voice.PlayAsync("_com/audio/voice/vhzty00006.ogg", Token, false);
            }
            else if (CurrentIndex == 2)
            {
                Audio.Voice.PlayAsync("_com/audio/voice/vhzty00007.ogg", Token, false);
            }
        }

        /// <summary>
        /// Sets the draw order. For index 0 the loop runs from the last card down, so card 0 ends
        /// on top and card 1 sits above card 2. For any other index only that card is raised. The
        /// arrows, tip and Mask are then raised so that they always stay above the cards.
        /// </summary>
        private void SetLastSibling(int index)
        {
            if (index == 0)
            {
                for (var i = _partCount - 1; i >= 0; i--)
                {
                    _parts[i].transform.SetAsLastSibling();
                }
            }
            else
            {
                _parts[index].transform.SetAsLastSibling();
            }
            _view.Last_Button.transform.SetAsLastSibling();
            _view.Next_Button.transform.SetAsLastSibling();
            _tip.transform.SetAsLastSibling();
            _view.Mask.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Snaps every card to its rest position with no tween: the centre card at scale 1 with its
        /// mask hidden, the others at scale 0.7 with masks shown.
        /// </summary>
        private void SetAllPartOriPos(int currentIndex)
        {
            for (int i = 0; i < _partCount; i++)
            {
                _parts[i].transform.SetAsLastSibling();
                // The y of -33 is fixed for every card.
                _parts[i].transform.localPosition = new Vector3((i - currentIndex) * _dis, -33);
                if (i == currentIndex)
                {
                    _parts[i].transform.localScale = Vector3.one * _middleScale;
                    _parts[i].HideMask();
                }
                else
                {
                    _parts[i].transform.localScale = Vector3.one * _sideScale;
                    _parts[i].ShowMask();
                }
            }
            SetLastSibling(currentIndex);
        }

        /// <summary>
        /// Starts the tour at the opposite end and steps toward CurrentIndex. With CurrentIndex 0
        /// it starts at 2 and runs two backward steps, 2 to 1 and then 1 to 0, each 0.8 s of tween
        /// inside a 1.5 s wait. With CurrentIndex 1 it makes one step from 2, and with CurrentIndex
        /// 2 it starts at 0 and steps forward twice.
        /// </summary>
        private IEnumerator AutoMove()
        {
            int index;
            bool isNext;
            if (CurrentIndex == _partCount - 1)
            {
                index = 0;
                isNext = true;
            }
            else
            {
                index = _partCount - 1;
                isNext = false;
            }
            SetAllPartOriPos(index);

            yield return Coro.Wait(0.5f);
            while (index != CurrentIndex)
            {
                // Passes isUseCurrent false, so Move advances only its local copy of index and
                // CurrentIndex stays at the tour's target.
                Move(isNext, false, index);
                yield return Coro.Wait(1.5f);
                index = isNext ? index + 1 : index - 1;
            }
            // Recording the tour as seen makes later showings skip it.
            if (AppCore.DataSave != null)
                AppCore.DataSave.BoolValue["IsFirstClickCoursePlan"] = true;
            yield return Coro.Wait(1.0f);
            _view.Mask?.SetActive(false);
            _parts[CurrentIndex].BindTVButton(NAME, true);
        }

        /// <summary>
        /// User-driven one-card slide. It closes the tip and raises the Mask, unbinds the old
        /// card's TV buttons and tweens for 0.5 s. After a further 0.1 s it releases the lock,
        /// plays the new card's voice and binds its TV buttons. By then the inner Move has already
        /// changed CurrentIndex, so the new card is the one addressed.
        /// </summary>
        private void Move(bool isNext)
        {
            if (_isMoving) return;
            _isMoving = true;
            CloseTip();
            _view.Mask.SetActive(true);

            _parts[CurrentIndex].UnBindTVButton(NAME, true);
            float t = Move(isNext, true, CurrentIndex) + 0.1f;
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _view.Mask.SetActive(false);
                _isMoving = false;
                PlayCurrentVoice();
                _parts[CurrentIndex].BindTVButton(NAME, false);
            }, t, true);
        }

        /// <summary>
        /// Tweens every card one slot left (isNext) or right of the layout centred on index. For
        /// example, index 1 with isNext true sends card 2 to (2 - 1) * 588 - 588 = 0 at scale 1,
        /// and the others to 0.7. Returns the tween length: 0.5 s for user moves and 0.8 s for the
        /// tour.
        /// </summary>
        private float Move(bool isNext, bool isUseCurrent, int index)
        {
            float time = isUseCurrent ? 0.5f : 0.8f;
            for (var i = 0; i < _partCount; i++)
            {
                _parts[i].transform.DOLocalMoveX((i - index) * _dis + (isNext ? -_dis : _dis), time).SetLink(_parts[i].gameObject);
                // Only the card arriving in the centre grows and fades to the middle mask alpha;
                // all others, including the card leaving the centre, shrink to side values.
                if ((isNext ? index + 1 : index - 1) == i)
                {
                    _parts[i].transform.DOScale(_middleScale, time).SetEase(Ease.Linear).SetLink(_parts[i].gameObject);
                    _parts[i].FadeMask(_middleColorA, time);
                }
                else
                {
                    _parts[i].transform.DOScale(_sideScale, time).SetEase(Ease.Linear).SetLink(_parts[i].gameObject);
                    _parts[i].FadeMask(_sideColorA, time);
                }
            }

            // At 40 % of the tween the centre index advances and the arriving card is raised in
            // draw order, so it overlaps its neighbours before it reaches the middle.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                if (isUseCurrent)
                {
                    CurrentIndex = isNext ? CurrentIndex + 1 : CurrentIndex - 1;
                }
                else
                {
                    index = isNext ? index + 1 : index - 1;
                }
                SetLastSibling(isUseCurrent ? CurrentIndex : index);
            }, time * 0.4f, true);

            return time;
        }

        /// <summary>
        /// Hides the tip only if it is open, and returns the back button to its normal parent at
        /// the same time.
        /// </summary>
        private void CloseTip()
        {
            if (_tip.gameObject.activeSelf)
            {
                _tip.gameObject.SetActive(false);
                _backButton.transform.SetParent(_view.Back_Transform);
            }
        }


        private void OnClickBackButton()
        {
            // Every guard must pass: no slide in flight, Mask down, and on TV the window visible
            // and the 0.2 s bind delay over.
            if (_isMoving) return;
            if (_view.Mask.activeSelf) return;
            if (_isTV && !_view.gameObject.activeSelf) return;
            if (_isTV && _isBinding) return;
            _backButton.transform.SetParent(_view.Back_Transform);
            _tip.gameObject.SetActive(false);
            Hide();
            SendNotification("storymapcmds_show_map_activity");
            _dravedexProxy.SendFinishModule(SharjahEventProxy.ModuleType.学习阶段);
            SendNotification("appcmd_send_active_scene", ActiveSceneType.大地图);
        }

        /// <summary>
        /// A click outside the centred card's bounds acts like the back button and closes the
        /// window; clicks inside the card are left to the card's own buttons.
        /// </summary>
        private void OnPointerClick(PointerEventData data)
        {
            if (_isMoving) return;
            if (_isDrag) return;
            // Reads Input.mousePosition rather than data.position, converted through the UI camera
            // into world space.
            _pos = AppCore.UI.UICamera.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
            RectTransform rectTran = _parts[_currentPartIndex].rectTran;
            // sizeDelta is in canvas units, so it is scaled by the UI root's x scale to compare
            // with world positions; the rect is treated as centred on its position.
            float _scale = AppCore.UI.UIRoot.transform.localScale.x;

            if (rectTran.position.x - rectTran.sizeDelta.x * _scale * 0.5f < _pos.x &&
                _pos.x < rectTran.position.x + rectTran.sizeDelta.x * _scale * 0.5f &&
                rectTran.position.y - rectTran.sizeDelta.y * _scale * 0.5f < _pos.y &&
                _pos.y < rectTran.position.y + rectTran.sizeDelta.y * _scale * 0.5f)
            {
                return;
            }
            else
            {
                OnClickBackButton();
            }
        }

        /// <summary>
        /// Starts a drag only when no slide or drag is active. It records the start time and both
        /// origins, resets progress, and disables the arrow buttons until OnEndDrag.
        /// </summary>
        private void OnBeginDrag(PointerEventData data)
        {
            if (_isMoving) return;
            if (_isDrag) return;
            _isDrag = true;
            _isFirstFollowHand = false;
            _time = UnityEngine.Time.realtimeSinceStartup;
            _lastPos = data.position;
            _currentPosOnShort = data.position;
            _lastTemp = 0;
            _temp = 0;
            _view.Last_Button.enabled = false;
            _view.Next_Button.enabled = false;
        }

        /// <summary>
        /// Decides per event between a long drag, where cards follow the finger from _lastPos, and
        /// a short drag, where only small horizontal steps are followed.
        /// </summary>
        private void OnDrag(PointerEventData data)
        {
            if (!_isDrag) return;
            if (!_isLongDrag && UnityEngine.Time.realtimeSinceStartup - _time > 0.2f)
            {
                _isLongDrag = true;
            }
            if (_temp > 0.6f)
            {
                _isLongDrag = true;
            }
            if (_isLongDrag) { FollowHand(data, ref _lastPos); }
            else
            {
                _lastPosOnShort = _currentPosOnShort;
                _currentPosOnShort = data.position;
                // A short drag is followed only when the step is more horizontal than vertical and
                // shorter than 10 % of half the screen width. On a 1920-wide screen that limit is
                // 96 pixels per event; larger steps are treated as a flick and left to OnEndDrag.
                if (Mathf.Abs(_currentPosOnShort.x - _lastPosOnShort.x) > Mathf.Abs(_currentPosOnShort.y - _lastPosOnShort.y))
                {
                    if (Mathf.Abs(_currentPosOnShort.x - _lastPosOnShort.x) / (Screen.width * 0.5f) < 0.1f)
                    {
                        if (_isFirstFollowHand) // 不是第一次跟随手指
                        {
                            FollowHand(data, ref _lastPos);
                        }
                        else // 是第一次跟随手指
                        {
                            // The first followed step measures from _lastPosOnShort, passed by
                            // reference, so a card switch inside FollowHand resets that origin.
                            FollowHand(data, ref _lastPosOnShort);
                            _isFirstFollowHand = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Moves the cards with the finger. Progress is horizontal distance over half the screen
        /// width; on a 1920 screen, 480 pixels gives 0.5. Crossing 0.5 raises the incoming card in
        /// draw order. Progress clamped at 1 on two consecutive events commits the switch and
        /// resets the origin, so one long drag can pass several cards.
        /// </summary>
        private void FollowHand(PointerEventData data, ref Vector2 lastPos)
        {
            if (Mathf.Abs(data.position.x - lastPos.x) > Mathf.Abs(data.position.y - lastPos.y))
            {
                if (data.position.x > lastPos.x) // 向右
                {
                    if (_currentPartIndex == 0) // 最左边部件
                    {
                        // At the leftmost card a rightward drag does not move the cards; any card
                        // offset left over from earlier is snapped back to the rest layout.
                        if (_parts[0].transform.localPosition.x != 0)
                        {
                            SetPartPos(0);
                            SetPartPos(1);
                            SetPartPos(2);
                        }
                        return;
                    }
                    _temp = (data.position.x - lastPos.x) / (Screen.width * 0.5f);
                    if (_temp > 1) // 跨部件切换MidPart
                    {
                        _temp = 1;
                        // The first event past 1 only lays the cards out at the full offset. The
                        // next event still at 1 snaps them into their switched layout and changes
                        // CurrentIndex.
                        if (_lastTemp == _temp)
                        {
                            SetPartDisPos(0, true);
                            SetPartDisPos(1, true);
                            SetPartDisPos(2, true);
                            CurrentIndex--;
                            SetLastSibling(CurrentIndex);
                            _lastTemp = 0;
                            _temp = 0;
                            // Resetting the origin to the current finger position, through the
                            // ref, makes progress start again from 0 relative to the new centre.
                            lastPos = data.position;
                            return;
                        }
                    }
                    // Any partial movement closes the tip.
                    _tip.CloseTipTran();
                    SetPartTempDisPos(0, true);
                    SetPartTempDisPos(1, true);
                    SetPartTempDisPos(2, true);
                    if (_temp > 0.5f && _lastTemp <= 0.5f)
                    {
                        SetLastSibling(CurrentIndex - 1);
                    }
                    else if (_temp < 0.5f && _lastTemp >= 0.5f)
                    {
                        SetLastSibling(CurrentIndex);
                    }
                    _lastTemp = _temp;
                }
                else // 向左
                {
                    // Mirror of the rightward branch: at the rightmost card a leftward drag only
                    // snaps the cards back to rest.
                    if (_currentPartIndex == _partCount - 1) // 最右边部件
                    {
                        if (_parts[_partCount - 1].transform.localPosition.x != 0)
                        {
                            SetPartPos(0);
                            SetPartPos(1);
                            SetPartPos(2);
                        }
                        return;
                    }
                    _temp = (lastPos.x - data.position.x) / (Screen.width * 0.5f);
                    if (_temp > 1) // 跨部件切换MidPart
                    {
                        _temp = 1;
                        if (_lastTemp == _temp)
                        {
                            SetPartDisPos(0, false);
                            SetPartDisPos(1, false);
                            SetPartDisPos(2, false);
                            CurrentIndex++;
                            SetLastSibling(CurrentIndex);
                            _lastTemp = 0;
                            _temp = 0;
                            lastPos = data.position;
                            return;
                        }
                    }
                    _tip.CloseTipTran();
                    SetPartTempDisPos(0, false);
                    SetPartTempDisPos(1, false);
                    SetPartTempDisPos(2, false);
                    if (_temp > 0.5f && _lastTemp <= 0.5f)
                    {
                        SetLastSibling(CurrentIndex + 1);
                    }
                    else if (_temp < 0.5f && _lastTemp >= 0.5f)
                    {
                        SetLastSibling(CurrentIndex);
                    }
                    _lastTemp = _temp;
                }
            }
        }

        /// <summary>
        /// Ends a drag and re-enables the arrows. A long drag settles in OnLongEndDrag. A short
        /// horizontal flick slides one card: a rightward flick goes to the previous card, a
        /// leftward one to the next, if that card exists.
        /// </summary>
        private void OnEndDrag(PointerEventData data)
        {
            if (!_isDrag) { return; }

            _isDrag = false;
            _view.Last_Button.enabled = true;
            _view.Next_Button.enabled = true;

            if (_isLongDrag) { OnLongEndDrag(data); }
            else
            {
                if (Mathf.Abs(_currentPosOnShort.x - _lastPosOnShort.x) > Mathf.Abs(_currentPosOnShort.y - _lastPosOnShort.y))
                {
                    if (_currentPosOnShort.x > _lastPosOnShort.x) // 向右
                    {
                        if (_currentPartIndex > 0)
                        {
                            Move(false);
                            return;
                        }
                    }
                    else
                    {
                        if (_currentPartIndex < _partCount - 1)
                        {
                            Move(true);
                            return;
                        }
                    }
                }
            }
            // Reached after a long drag, or a flick that could not slide. If the centred card is
            // not at full scale, the cards are animated back to rest over 0.2 s behind the Mask.
            if (_parts[CurrentIndex].transform.localScale.x != _middleScale)
            {
                _view.Mask.SetActive(true);
                PartMoveBack(0.2f, () => { _view.Mask.SetActive(false); });
            }
        }

        /// <summary>
        /// Settles a long drag from its final progress. No progress replays the current voice.
        /// Progress under 0.2 springs back over _temp * 0.5 s, so 0.1 takes 0.05 s. Anything from
        /// 0.2 upward completes the switch over (1 - _temp) * 0.5 s, so 0.6 takes 0.2 s.
        /// </summary>
        private void OnLongEndDrag(PointerEventData data)
        {
            if (!_isLongDrag) { return; }

            _isLongDrag = false;
            if (_temp == 0)
            {
                PlayCurrentVoice();
                return;
            }
            _view.Mask.SetActive(true);
            CloseTip();

            float time = 0;
            if (_temp < 0.2f)
            {
                time = _temp * 0.5f;
                PartMoveBack(time, null);
            }
            else
            {
                time = (1 - _temp) * 0.5f;
                // The direction is judged from the release position against _lastPos; at either
                // end of the row the cards spring back instead of switching.
                if (data.position.x > _lastPos.x)
                {
                    if (_currentPartIndex == 0)
                    {
                        PartMoveBack(time, null);
                    }
                    else
                    {
                        for (var i = 0; i < _partCount; i++)
                        {
                            // The tweens target the layout centred on the previous card, and
                            // CurrentIndex is updated only after the tweens are started, so the
                            // fades and the draw order use the new index.
                            _parts[i].transform.DOLocalMoveX((i - CurrentIndex) * _dis + _dis, time).SetLink(_parts[i].gameObject);
                            _parts[i].transform.DOScale(CurrentIndex - 1 == i ? _middleScale : _sideScale, time).SetEase(Ease.Linear).SetLink(_parts[i].gameObject);
                        }
                        CurrentIndex--;
                        for (var i = 0; i < _partCount; i++)
                        {
                            _parts[i].FadeMask((i == CurrentIndex) ? _middleColorA : _sideColorA, time);
                        }
                        SetLastSibling(CurrentIndex);
                    }
                }
                else
                {
                    if (_currentPartIndex == _partCount - 1)
                    {
                        PartMoveBack(time, null);
                    }
                    else
                    {
                        for (var i = 0; i < _partCount; i++)
                        {
                            _parts[i].transform.DOLocalMoveX((i - CurrentIndex) * _dis - _dis, time).SetLink(_parts[i].gameObject);
                            _parts[i].transform.DOScale(CurrentIndex + 1 == i ? _middleScale : _sideScale, time).SetEase(Ease.Linear).SetLink(_parts[i].gameObject);
                        }
                        CurrentIndex++;
                        for (var i = 0; i < _partCount; i++)
                        {
                            _parts[i].FadeMask((i == CurrentIndex) ? _middleColorA : _sideColorA, time);
                        }
                        SetLastSibling(CurrentIndex);
                    }
                }
            }
            // The Mask drops and the voice plays 0.1 s after the settle tween should have
            // finished.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _view.Mask.SetActive(false);
                PlayCurrentVoice();
            }, time + 0.1f, true);
        }

        /// <summary>
        /// Only items on the centred card respond. The tip button plays a 0.2 s press ease behind
        /// the Mask, then the tip opens at the button's position and the back button is reparented
        /// under the tip.
        /// </summary>
        private void ClickItemTipButton(CoursePlanPartItemWidget item)
        {
            if (item.grade != _parts[CurrentIndex].grade)
                return;
            _view.Mask.SetActive(true);
            item.tipButton.transform.DOScale(1.2f, 0.2f).SetEase(_clickCurve).SetLink(item.tipButton.gameObject).OnComplete(() =>
            {
                _view.Mask.SetActive(false);
                _tip.Show(item.chapter, item.tipButton.transform.position, item.isStudyChapter);
                _backButton.transform.SetParent(_tip.transform);
            });
        }

        /// <summary>
        /// Same press as the tip button, but at 1.1 scale. Picking the chapter already loaded shows
        /// a toast and calls StopButton(5f) on the item instead of reloading.
        /// </summary>
        private void ClickItemButton(CoursePlanPartItemWidget item)
        {
            if (item.grade != _parts[CurrentIndex].grade)
                return;
            _view.Mask.SetActive(true);
            item.itemButton.transform.DOScale(1.1f, 0.2f).SetEase(_clickCurve).SetLink(item.itemButton.gameObject).OnComplete(() =>
            {
                _view.Mask.SetActive(false);
                if (item.chapter == _gameProxy.CurrentMapID)
                {
                    SendNotification("appcmd_skip_show_toast", "您已经在该地图上");
                    item.StopButton(5f);
                    return;
                }
                EnterMap(item.chapter);
            });
        }

        private void OnClickLastButton()
        {
            if (_isMoving) return;
            if (_isDrag) return;
            Move(false);
        }

        private void OnClickNextButton()
        {
            if (_isMoving) return;
            if (_isDrag) return;
            Move(true);
        }

        /// <summary>
        /// Tweens every card back to the rest layout around CurrentIndex. The callback is attached
        /// only to the last card's scale tween; every tween shares the same duration, so it fires
        /// with the group. A null callback attaches no OnComplete at all.
        /// </summary>
        private void PartMoveBack(float time, Action callback)
        {
            for (var i = 0; i < _partCount; i++)
            {
                _parts[i].transform.DOLocalMoveX((i - CurrentIndex) * _dis, time).SetLink(_parts[i].gameObject);
                if (i == _partCount - 1 && callback != null)
                {
                    _parts[i].transform.DOScale(CurrentIndex == i ? _middleScale : _sideScale, time).SetEase(Ease.Linear).SetLink(_parts[i].gameObject).OnComplete(() => { callback?.Invoke(); });
                }
                else
                {
                    _parts[i].transform.DOScale(CurrentIndex == i ? _middleScale : _sideScale, time).SetEase(Ease.Linear).SetLink(_parts[i].gameObject);
                }
                _parts[i].FadeMask((i == CurrentIndex) ? _middleColorA : _sideColorA, time);
            }
            SetLastSibling(CurrentIndex);
        }

        /// <summary>
        /// Chapter 1 loads directly. Other chapters look up their story-map segments, and when none
        /// exist the map loads straight away.
        /// </summary>
        private void EnterMap(int chapter)
        {
            _enterChapter = chapter;
            if (_enterChapter == 1)
            {
                AppCore.Facade.SendNotification("appcmd_load_map", _enterChapter);
                return;
            }

            var proxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            var segs = proxy.GetStoryMapSegment(_enterChapter, true);
            var downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            if (segs != null && segs.Length > 0)
            {
                // If the network check returns true the map loads now. Its callback can instead
                // open the download confirmation with the segment size, and accepting it comes
                // back through HandleNotices.
                if (AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy").DownloadNetworkCheck(segs,() =>
                    {
                        var size = downloadProxy.GetSegmentSize(segs);
                        AppCore.Facade.SendNotification("appcmd_open_download_verification", "storymapcmds_course_plan_verify", size);
                    }))
                {
                    AppCore.Facade.SendNotification("appcmd_load_map", _enterChapter);
                }
            }
            else
            {
                AppCore.Facade.SendNotification("appcmd_load_map", _enterChapter);
            }
        }

        /// <summary>
        /// Snaps one card to its rest x around CurrentIndex, keeping its y, with the matching scale
        /// and mask alpha.
        /// </summary>
        private void SetPartPos(int index)
        {
            if (index >= _partCount) return;
            _pos = _parts[index].transform.localPosition;
            _pos.x = (index - CurrentIndex) * _dis;
            _parts[index].transform.localPosition = _pos;
            _parts[index].transform.localScale = Vector3.one * ((CurrentIndex == index) ? _middleScale : _sideScale);
            _parts[index].SetMaskColor(CurrentIndex == index ? _middleColorA : _sideColorA);
        }

        /// <summary>
        /// Snaps one card to the layout after a full one-card step. isAdd shifts right, so the
        /// previous card takes the centre. With CurrentIndex 1 and isAdd true, card 0 goes to (0 -
        /// 1) * 588 + 588 = 0 at scale 1.
        /// </summary>
        private void SetPartDisPos(int index, bool isAdd)
        {
            if (index >= _partCount) return;

            if (isAdd)
            {
                _pos = _parts[index].transform.localPosition;
                _pos.x = (index - CurrentIndex) * _dis + _dis;
                _parts[index].transform.localPosition = _pos;
                _parts[index].transform.localScale = Vector3.one * ((CurrentIndex - 1 == index) ? _middleScale : _sideScale);
                _parts[index].SetMaskColor((CurrentIndex - 1 == index) ? _middleColorA : _sideColorA);
            }
            else
            {
                _pos = _parts[index].transform.localPosition;
                _pos.x = (index - CurrentIndex) * _dis - _dis;
                _parts[index].transform.localPosition = _pos;
                _parts[index].transform.localScale = Vector3.one * ((CurrentIndex + 1 == index) ? _middleScale : _sideScale);
                _parts[index].SetMaskColor((CurrentIndex + 1 == index) ? _middleColorA : _sideColorA);
            }
        }

        /// <summary>
        /// Interpolated layout during a drag. Every card shifts by _temp * 588, but only the
        /// outgoing and incoming cards blend scale and mask. At _temp 0.5 both reach scale 0.85
        /// (0.7 + 0.5 * 0.3); the incoming mask reaches 0.3 (0.6 + 0.5 * (0 - 0.6)). The third card
        /// keeps its scale.
        /// </summary>
        private void SetPartTempDisPos(int index, bool isAdd)
        {
            if (index >= _partCount) return;
            _pos = _parts[index].transform.localPosition;
            if (isAdd)
            {
                _pos.x = (index - CurrentIndex) * _dis + _temp * _dis;
                _parts[index].transform.localPosition = _pos;
                if (_currentPartIndex - 1 == index)
                {
                    _parts[index].transform.localScale = Vector3.one * (_sideScale + _temp * (_middleScale - _sideScale));
                    _parts[index].SetMaskColor(_sideColorA + _temp * (_middleColorA - _sideColorA));
                }
                else if (_currentPartIndex == index)
                {
                    _parts[index].transform.localScale = Vector3.one * (_middleScale - _temp * (_middleScale - _sideScale));
                    _parts[index].SetMaskColor(_middleColorA - _temp * (_middleColorA - _sideColorA));
                }
            }
            else
            {
                _pos.x = (index - CurrentIndex) * _dis - _temp * _dis;
                _parts[index].transform.localPosition = _pos;
                if (_currentPartIndex + 1 == index)
                {
                    _parts[index].transform.localScale = Vector3.one * (_sideScale + _temp * (_middleScale - _sideScale));
                    _parts[index].SetMaskColor(_sideColorA + _temp * (_middleColorA - _sideColorA));
                }
                else if (_currentPartIndex == index)
                {
                    _parts[index].transform.localScale = Vector3.one * (_middleScale - _temp * (_middleScale - _sideScale));
                    _parts[index].SetMaskColor(_middleColorA - _temp * (_middleColorA - _sideColorA));
                }
            }
        }
        
        /// <summary>
        /// Skips null objects and calls that would not change the active state.
        /// </summary>
        void SetObjActive(GameObject obj, bool value)
        {
            if (obj == null) return;
            if (value == obj.activeSelf) return;
            obj.SetActive(value);
        }

        /// <summary>
        /// Reads the TV flag. On TV the two arrow buttons are lowered by 50 units.
        /// </summary>
        private void InitDataOnTV()
        {
            _isTV = ChineseCharacterUtility.IsTV();
            if (!_isTV)
                return;
            
            _view.Last_Button.transform.localPosition -= new Vector3(0, 50.0f, 0);
            _view.Next_Button.transform.localPosition -= new Vector3(0, 50.0f, 0);
        }

        /// <summary>
        /// Passes isDispose true so that the back button widget can release its TV binding during
        /// disposal.
        /// </summary>
        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            UnBindTVButton(true);
        }
        
        /// <summary>
        /// The back button always binds its own TV handling. Only on TV are the manifest and the
        /// buttons registered: back and Last in cursor area A, Next in area C.
        /// </summary>
        private void BindTVButton()
        {
            _backButton.BindTVButton();
            if (!_isTV)
                return;

            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            SendNotification("tvremotecontrollercmds_add_button", NAME, (int)(CursorArea.A), _backButton.BackButton.gameObject);
            SendNotification("tvremotecontrollercmds_add_button", NAME, (int)(CursorArea.A), _view.Last_Button.gameObject);
            SendNotification("tvremotecontrollercmds_add_button", NAME, (int)(CursorArea.C), _view.Next_Button.gameObject);
        }


        /// <summary>
        /// Unregisters in reverse of BindTVButton, and only when the manifest still exists. The
        /// individual buttons, including the centred card's, are removed only while the window is
        /// active; after that the cursor lock is cleared and the manifest removed.
        /// </summary>
        private void UnBindTVButton(bool isDispose)
        {
            _backButton.UnBindTVButton(isDispose);
         
            if (!_isTV)
                return;
                
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null)
            {
                if (_view.gameObject.activeSelf)
                {
                    SendNotification("tvremotecontrollercmds_remove_button", NAME, (int)(CursorArea.A), _backButton.BackButton.gameObject);
                    SendNotification("tvremotecontrollercmds_remove_button", NAME, (int)(CursorArea.A), _view.Last_Button.gameObject);
                    _parts[CurrentIndex].UnBindTVButton(NAME, false);
                    SendNotification("tvremotecontrollercmds_remove_button", NAME, (int)(CursorArea.C), _view.Next_Button.gameObject);
                }
                SendNotification("tvremotecontrollercmds_set_cursor_lock_config", NAME, CursorLockConfig.LockNone);
                SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
            }
            // On TV the cursor is hidden whether or not a manifest was found.
            RemoteControlManager.IsShowCursor = false;
        }
    }
}
