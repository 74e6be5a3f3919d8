/*
 * Drives the map screen's change-car, garage (DIY) and route-guide buttons from string notices,
 * showing or hiding each one according to proxy state. When the car-choice panel opens or closes,
 * the buttons slide off or back with DOTween. A coroutine disables the guide button for the
 * GuideRoadProxy cooling time. OnRegistered wires the clicks and fetches proxies, and
 * HandleNotices is the single entry point for outside events. The first move-car notice sets up a
 * per-frame Update that follows a drag pointer. Button home positions are captured once, on the
 * first show_map_menu notice, and every later return tween aims at them, so before that they hold
 * zero vectors.
 */
using Babybus.Uno;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.VehicleWorld
{

    public class UI_Frm_MapMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_MapMediator";
        private readonly UI_Frm_MapView _view;
        /// <summary>
        /// True while a guide click sends the guide request; false during the cooldown, when a
        /// click plays a voice line instead.
        /// </summary>
        private bool _isGuideAvailable;
        /// <summary>
        /// Set for the whole run of CountDownCor; it stops stop_guide_road from restarting or
        /// cutting short a running cooldown.
        /// </summary>
        private bool _isCountingDown;
        /// <summary>
        /// Cooldown length in whole seconds, copied from GuideRoadProxy.coolingTime when a
        /// countdown starts.
        /// </summary>
        private int _targetDuration;
        private float _currentDuration;
        /// <summary>
        /// Handed to the map commands through the add/remove update-listener notices; Update is
        /// attached to it only once.
        /// </summary>
        private SimpleEvent _update;
        private DragCarPointerProxy _pointerProxy;
        private Camera _uiCam;
        private bool _isShowingPointer;
        private bool _isInitPointer;
        /// <summary>
        /// Z of the guide button, reused so the pointer stays on the UI plane after
        /// ScreenToWorldPoint.
        /// </summary>
        private float _pointerZ;
        private Vector3 _pointerPos;
        /// <summary>
        /// Handle of the pending 10-second timeout that ends the garage hint; it is kept so a
        /// replay can cancel the earlier timeout.
        /// </summary>
        private ITimeHandler _waitHintEffectStop;
        /// <summary>
        /// Looked up lazily on the first garage hint and reused for that timeout and its removal.
        /// </summary>
        private SArea _area;
        private MapProxy _mp;
        private CarProxy _carProxy;
        /// <summary>
        /// World-space home positions recorded by UpdatePos; the panel and garage tweens move
        /// relative to these.
        /// </summary>
        private Vector3 _oriGuideBtnPos;
        private Vector3 _oriChangeCarBtnPos;
        private Vector3 _oriGotoDiyBtnPos;
        /// <summary>
        /// Set when the menu or the guide button was hidden on purpose; stop_guide_road then leaves
        /// the guide button hidden.
        /// </summary>
        private bool _isGuiderBtnHide;
        private bool _isUpdatePos;
        private CoroutineID _countDownID;

        public UI_Frm_MapMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as-cast gives null for any other view type, and every later view access would
            // then throw.
            _view = viewComponent as UI_Frm_MapView;
        }

        protected override void OnRegistered()
        {
            // Starts available, so the first SetGuideAvailable(false) counts as a change and plays
            // the transition effect.
            _isGuideAvailable = true;
            var changeCarWidget = AddWidget<UIBtnWidget>(_view.changeCarBtnTrans);
            // The automatic click sound is off because ShowChangeCarPanel plays its own sound and
            // voice.
            changeCarWidget.isAutoPlayClickSound = false;
            changeCarWidget.AddClickListener(ClickChangeCar);
            AddWidget<UIBtnWidget>(_view.gotoGarageBtnTrans).AddClickListener(ClickGotoDIY);
            AddWidget<UIBtnWidget>(_view.guideBtnTrans).AddClickListener(ClickGuider);

            _isCountingDown = false;
            // With one vehicle or none there is nothing to switch to; ShowChangeBtn applies the
            // same more-than-one rule later.
            if (AppCore.Facade.GetProxy<GameProxy>().VehicleDataDic.Count <= 1)
            {
                HideChangeBtn();
            }

            _mp = AppCore.Facade.GetProxy<MapProxy>();
            _carProxy = AppCore.Facade.GetProxy<CarProxy>();

            // Created empty here; Update is attached only on the first move-car notice.
            _update = new SimpleEvent();

            UpdateState();
        }

        /// <summary>
        /// Resets the drag pointer, keeps the guide button in its waiting state during a countdown,
        /// and hides the garage button until the first shell is found. It runs at registration and
        /// again on appcmd_play_map. It only ever hides the garage button.
        /// </summary>
        private void UpdateState()
        {
            _view.pointer.gameObject.SetActive(false);
            _isShowingPointer = false;
            if (_isCountingDown)
            {
                SetGuideAvailable(false);
            }

            if (!AppCore.Facade.GetProxy<MapItemProxy>().IsFirstFindShell())
            {
                _view.gotoGarageBtn.gameObject.SetActive(false);
            }
        }

        protected override void OnRemoved()
        {
            // Cancels any pending hint timeout so that it cannot reach this view after removal.
            StopWaitHintStop();
            _view.changeCarBtn.onClick.RemoveAllListeners();
            _view.gotoGarageBtn.onClick.RemoveAllListeners();
            _view.guiderBtn.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Only names in this list reach HandleNotices, so each case label there must also appear
        /// here.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("guideroadcmds_start_guide_road");
            list.Add("guideroadcmds_stop_guide_road");
            list.Add("mapcmds_chose_car_wnd_closed");
            list.Add("movecarcmds_start_move_car");
            list.Add("mapcmds_leave_map");
            list.Add("mapcmds_hide_map_menu");
            list.Add("mapcmds_show_map_menu");
            list.Add("mapcmds_show_map_menu_guide_btn");
            list.Add("mapcmds_hide_map_menu_guide_btn");
            list.Add("mapcmds_enter_map_menu_goto_btn");
            list.Add("mappropinstancecmds_prop_collect_effect");
            list.Add("mappropinstancecmds_goto_diy_btn_enter_screen");
            list.Add("mapcmds_hide_change_car_btn");
            list.Add("mapcmds_show_change_car_btn");
            list.Add("appcmd_play_map");
            list.Add("mapcmds_show_guide_fly_to_garage_btn_effect");
            list.Add("guidechangecarcmds_lead_to_diy_complete");
            list.Add("mapcmds_play_garage_hint_effect");
            list.Add("mapcmds_stop_garage_hint_effect");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // A guide run has started, so the guide button is hidden until the run stops.
                case "guideroadcmds_start_guide_road":
                    HideGuideBtn();
                    break;
                case "guideroadcmds_stop_guide_road":
                    // args[0] true starts a cooldown from zero elapsed, and false just re-enables
                    // the guide. Both are skipped while a countdown already runs. The cast throws
                    // if args is empty or not a bool.
                    if (!_isGuiderBtnHide) ShowGuideBtn(false);
                    if (_isCountingDown) break;
                    if ((bool)args[0])
                    {
                        CountDownTime(0);
                    }
                    else
                    {
                        SetGuideAvailable(true);
                    }
                    break;
                case "mapcmds_chose_car_wnd_closed":
                    HideChangeCarPanel();
                    break;
                case "movecarcmds_start_move_car":
                    // One-time setup on the first move: it caches the drag proxy, the UI camera
                    // and the pointer z, and attaches Update.
                    if (!_isInitPointer)
                    {
                        _pointerProxy = AppCore.Facade.GetProxy<DragCarPointerProxy>();
                        _uiCam = AppCore.UI.uiCamera;
                        _pointerZ = _view.guideBtnTrans.position.z;
                        _isInitPointer = true;

                        _update.AddListener(Update);
                    }

                    // These are sent on every move-car notice, and the removal ahead of the add
                    // keeps repeated notices from stacking _update.
                    SendNotification("mapcmds_remove_update_listener", _update);
                    SendNotification("mapcmds_add_update_listener", _update);
                    break;
                case "mapcmds_leave_map":
                    SendNotification("mapcmds_remove_update_listener", _update);
                    StopGotoGarageHint();
                    break;
                case "mapcmds_hide_map_menu":
                    HideGuideBtn();
                    HideChangeBtn();
                    HideGotoDIYBtn();
                    _isGuiderBtnHide = true;
                    break;
                case "mapcmds_show_map_menu":
                    ShowGotoDIYBtn();
                    // Guide and change-car stay hidden while the car is in an obstacle; the garage
                    // button follows only its own shell rule.
                    if (!_carProxy.isInObstacle)
                    {
                        ShowGuideBtn();
                        ShowChangeBtn();
                    }
                    // Home positions are captured on the first show, once the buttons are laid
                    // out, and never again.
                    if (!_isUpdatePos)
                    {
                        UpdatePos();
                        _isUpdatePos = true;
                    }

                    _isGuiderBtnHide = false;
                    break;
                case "mapcmds_show_map_menu_guide_btn":
                    // The flag is optional. Without it, ShowGuideBtn shows the button only if
                    // route guiding has already been learned.
                    var isGuide = args.Length != 0 && (bool)args[0];
                    ShowGuideBtn(isGuide);
                    _isGuiderBtnHide = false;
                    break;
                case "mapcmds_hide_map_menu_guide_btn":
                    HideGuideBtn();
                    _isGuiderBtnHide = true;
                    break;
                case "mapcmds_enter_map_menu_goto_btn":
                    EnterGotoDIYBtn();
                    break;
                case "mappropinstancecmds_prop_collect_effect":
                    _view.propCollectEffetObj.SetActive((bool)args[0]);
                    break;
                case "mappropinstancecmds_goto_diy_btn_enter_screen":
                    // args[0] chooses slide-in or slide-out, and args[1] is an offset added to the
                    // garage home position when sliding in.
                    GotoDIYBtnEnterOrExit((bool)args[0], (Vector3)args[1]);
                    break;
                case "mapcmds_hide_change_car_btn":
                    HideChangeBtn();
                    break;
                case "mapcmds_show_change_car_btn":
                    ShowChangeBtn();
                    break;
                case "appcmd_play_map":
                    UpdateState();
                    break;
                case "mapcmds_show_guide_fly_to_garage_btn_effect":
                    PlayGuideHitButton();
                    break;
                case "guidechangecarcmds_lead_to_diy_complete":
                    StopGuideHitButton();
                    break;
                case "mapcmds_play_garage_hint_effect":
                    PlayGotoGarageHint();
                    break;
                case "mapcmds_stop_garage_hint_effect":
                    StopGotoGarageHint();
                    break;
            }
        }

        /// <summary>
        /// Records the home positions and publishes them on MapProxy: the guide and change-car
        /// positions go out as screen points through the UI camera, but garagePos stays in world
        /// space.
        /// </summary>
        private void UpdatePos()
        {
            _oriGuideBtnPos = _view.guideBtnTrans.position;
            _oriChangeCarBtnPos = _view.changeCarBtnTrans.position;
            _oriGotoDiyBtnPos = _view.gotoGarageBtnTrans.position;

            _mp.guiderUIPos = AppCore.UI.uiCamera.WorldToScreenPoint(_oriGuideBtnPos);
            _mp.choseCarUIPos = AppCore.UI.uiCamera.WorldToScreenPoint(_oriChangeCarBtnPos);
            _mp.garagePos = _oriGotoDiyBtnPos;
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        private void ClickChangeCar()
        {
            // Clicks are ignored while a car is being dragged. _pointerProxy stays null until the
            // first move-car notice, so clicks before that always pass.
            if (_pointerProxy != null && _pointerProxy.isDraging) return;
            SendNotification("mapcmds_click_change_car_button");
            ShowChangeCarPanel();
            StopGotoGarageHint();
            EventStatisticsTool.EventStatisticsCount("YXQC0024");
        }

        private void ClickGotoDIY()
        {
            if (_pointerProxy != null && _pointerProxy.isDraging) return;
            SendNotification("mapcmds_click_goto_diy_button");
            StopGotoGarageHint();
        }

        private void ClickGuider()
        {
            if (_pointerProxy != null && _pointerProxy.isDraging) return;
            // The second statistics argument records which branch ran.
            if (_isGuideAvailable)
            {
                SendNotification("mapcmds_click_guide_button");
                StopGotoGarageHint();
                EventStatisticsTool.EventStatisticsCount("YXQC0023", "可使用");
            }
            else
            {
                Voice.Play("$voice/vs6901025.ogg");
                EventStatisticsTool.EventStatisticsCount("YXQC0023", "不可使用");
            }
        }

        public void HideGuideBtn()
        {
            _view.guiderBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns whether the button was shown. This needs the guide learned or isGuide, a guide
        /// needed, no guide running, and the car outside hide areas and tunnels. On failure it
        /// returns false without hiding a button that is already visible. Showing also switches the
        /// transition effect off, so it does not replay.
        /// </summary>
        public bool ShowGuideBtn(bool isGuide = false)
        {
            var grProxy = AppCore.Facade.GetProxy<GuideRoadProxy>();
            if ((grProxy.isLearndToGuideRoad || isGuide)
                && grProxy.isNeedGuide
                && !grProxy.isGuidingRoad
                && !grProxy.isInHideGuideArea
                && !grProxy.isInTunnel)
            {
                _view.changeGuideEffectObj.SetActive(false);
                _view.guiderBtn.gameObject.SetActive(true);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Closes the car-choice window and unloads its asset as well, so hiding the button also
        /// tears down an open panel.
        /// </summary>
        public void HideChangeBtn()
        {
            AppCore.UI.Close(UIs.WndChoseCar);
            _view.changeCarBtn.gameObject.SetActive(false);
            AppCore.Res.Unload(UIs.WndChoseCar.assetName);
        }
        public void ShowChangeBtn()
        {
            if (AppCore.Facade.GetProxy<GameProxy>().VehicleDataDic.Count > 1)
            {
                _view.changeCarBtn.gameObject.SetActive(true);
            }
        }

        public void HideGotoDIYBtn()
        {
            _view.gotoGarageBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// Uses the same first-shell rule as UpdateState.
        /// </summary>
        public void ShowGotoDIYBtn()
        {
            if (AppCore.Facade.GetProxy<MapItemProxy>().IsFirstFindShell())
            {
                _view.gotoGarageBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Snaps the button to its home position, then From() makes it slide in from 350 units to
        /// the right back to home over 0.35 s.
        /// </summary>
        public void EnterGotoDIYBtn()
        {
            _view.gotoGarageBtn.gameObject.SetActive(true);
            _view.gotoGarageBtnTrans.position = _oriGotoDiyBtnPos;
            _view.gotoGarageBtnTrans.DOBlendableMoveBy(Vector3.right * 350, 0.35f).From().SetEase(Ease.Linear);
        }

        /// <summary>
        /// cd is the number of seconds already elapsed. For example, with coolingTime 30 and cd 0
        /// the ring starts at fill 0, although the coroutine sets it to 1 right away. A cooling
        /// time of 0 makes the loop end at once and re-enables the guide.
        /// </summary>
        private void CountDownTime(float cd)
        {
            SetGuideAvailable(false);
            _currentDuration = cd;
            _isCountingDown = true;
            var grProxy = AppCore.Facade.GetProxy<GuideRoadProxy>();
            _targetDuration = grProxy.coolingTime;
            _view.roundImg.fillAmount = _currentDuration / _targetDuration;
            _countDownID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CountDownCor());
        }

        /// <summary>
        /// Elapsed time grows by real timeSinceLevelLoad deltas, not by the nominal 0.05 s, so slow
        /// frames do not stretch the cooldown. Example: target 90 and elapsed 12.4 give time 78,
        /// shown as "01:18", with fill 1 - 12.4/90 ≈ 0.862.
        /// </summary>
        private IEnumerator CountDownCor()
        {
            var t = 0.05f;
            var startT = Time.timeSinceLevelLoad;
            _view.roundImg.fillAmount = 1;
            while (_currentDuration < _targetDuration)
            {
                var time = _targetDuration - (int)_currentDuration;
                var min = time / 60;
                _view.countDownTimeText.text = string.Format("{0:00}:{1:00}", min, time - min * 60);
                _view.roundImg.fillAmount = 1 - _currentDuration / _targetDuration;
                yield return Coro.Wait(t);

                var curT = Time.timeSinceLevelLoad;
                _currentDuration += curT - startT;
                startT = curT;
            }

            // Clears the flag first, so stop_guide_road notices arriving afterwards are handled
            // again.
            _isCountingDown = false;
            SetGuideAvailable(true);
        }

        /// <summary>
        /// Switching the transition effect off and then on restarts it, but only on a real change.
        /// The state objects and effects are then set as available/waiting pairs.
        /// </summary>
        public void SetGuideAvailable(bool isAvailable)
        {
            if (_isGuideAvailable != isAvailable)
            {
                _view.changeGuideEffectObj.SetActive(false);
                _view.changeGuideEffectObj.SetActive(true);
            }

            _isGuideAvailable = isAvailable;
            _view.guideStateObj.SetActive(isAvailable);
            _view.waitStateObj.SetActive(!isAvailable);
            _view.narmalGuideEffectObj.SetActive(isAvailable);
            _view.waitGuideEffectObj.SetActive(!isAvailable);
        }

        /// <summary>
        /// DOKill(true) first finishes any running tweens, so moves start from their final spots.
        /// The buttons stay disabled from here until HideChangeCarPanel's tween completes. Guide
        /// moves 650 below home, change-car to anchored x -650, and garage 650 right; when the
        /// garage tween ends, guide and garage are hidden.
        /// </summary>
        public void ShowChangeCarPanel()
        {
            _view.changeCarBtnTrans.DOKill(true);
            _view.gotoGarageBtnTrans.DOKill(true);
            _view.guideBtnTrans.DOKill(true);
            _view.changeCarBtn.enabled = false;
            _view.gotoGarageBtn.enabled = false;
            _view.guiderBtn.enabled = false;
            _view.guideBtnTrans.DOMoveY(_oriGuideBtnPos.y - 650, 0.2f).SetEase(Ease.Linear);
            _view.changeCarBtnRt.DOAnchorPosX(-650, 0.2f).SetEase(Ease.Linear);
            _view.gotoGarageBtnTrans.DOMoveX(_oriGotoDiyBtnPos.x + 650, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                HideGotoDIYBtn();
                HideGuideBtn();
            });
            _view.changeCarBtn01.SetActive(false);
            _view.changeCarBtn02.SetActive(true);
            Sound.Play("vehicleworld/audio/sound/common/sfxs6900007.ogg");
            Voice.Play("$voice/vs6901049.ogg");
        }

        /// <summary>
        /// Guide and garage are reactivated through their show rules before sliding home, so a
        /// button whose conditions fail stays hidden. The three buttons are re-enabled when the
        /// garage tween completes.
        /// </summary>
        public void HideChangeCarPanel()
        {
            _view.changeCarBtnTrans.DOKill(true);
            _view.gotoGarageBtnTrans.DOKill(true);
            _view.guideBtnTrans.DOKill(true);
            _view.changeCarBtn01.SetActive(true);
            _view.changeCarBtn02.SetActive(false);
            ShowGuideBtn();
            ShowGotoDIYBtn();
            _view.guideBtnTrans.DOMove(_oriGuideBtnPos, 0.2f).SetEase(Ease.Linear);
            _view.changeCarBtnRt.DOAnchorPosX(0, 0.2f).SetEase(Ease.Linear);
            _view.gotoGarageBtnTrans.DOMove(_oriGotoDiyBtnPos, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _view.changeCarBtn.enabled = true;
                _view.gotoGarageBtn.enabled = true;
                _view.guiderBtn.enabled = true;
            });
            Sound.Play("vehicleworld/audio/sound/common/sfxs6900008.ogg");
        }

        /// <summary>
        /// Runs every frame once attached. It toggles the pointer only when the drag state changes,
        /// and while dragging it maps the screen pointer through the UI camera and pins z to
        /// _pointerZ.
        /// </summary>
        private void Update()
        {
            if (_pointerProxy.isDraging)
            {
                if (!_isShowingPointer)
                {
                    _view.pointer.gameObject.SetActive(true);
                    _isShowingPointer = true;
                }

                _pointerPos = _uiCam.ScreenToWorldPoint(_pointerProxy.pointerPos);
                _pointerPos.z = _pointerZ;
                _view.pointer.position = _pointerPos;
            }
            else
            {
                if (_isShowingPointer)
                {
                    _view.pointer.gameObject.SetActive(false);
                    _isShowingPointer = false;
                }
            }
        }

        private void PlayGuideHitButton()
        {
            // The off/on pair restarts the effect even if it is already active.
            _view.guiderHitEffect.SetActive(false);
            _view.guiderHitEffect.SetActive(true);
            _view.gotoGarageBtnAnim.SetTrigger("ChangeCar");
            Sound.Play("vehicleworld/audio/sound/map/sfxs6902031.ogg");
        }

        private void StopGuideHitButton()
        {
            _view.guiderHitEffect.SetActive(false);
        }

        /// <summary>
        /// The first call looks up the area; later calls cancel the previous timeout, so only the
        /// newest 10-second timer ends the hint. A handle can exist only after _area is set.
        /// </summary>
        private void PlayGotoGarageHint()
        {
            if (_area == null)
            {
                _area = SGlobal.CurrentScene.GetArea("MapArea");
            }
            else
            {
                StopWaitHintStop();
            }
            _waitHintEffectStop = _area.Time.AddTimeout(_area, () => { StopGotoGarageHint(); }, 10f, true);
            _view.gotoGarageHintEffect.SetActive(false);
            _view.gotoGarageHintEffect.SetActive(true);
            _view.gotoGarageBtnAnim.SetTrigger("Hint");
        }

        private void StopGotoGarageHint()
        {
            _view.gotoGarageHintEffect.SetActive(false);
            _view.gotoGarageBtnAnim.SetTrigger("StopHint");
        }

        /// <summary>
        /// The null check makes repeated calls harmless; _area is always set whenever a handle
        /// exists.
        /// </summary>
        private void StopWaitHintStop()
        {
            if (_waitHintEffectStop != null)
            {
                _area.Time.Remove(_waitHintEffectStop);
                _waitHintEffectStop = null;
            }
        }

        /// <summary>
        /// DOKill(false) stops the current tween where it is, without completing it. Slide-in
        /// starts 500 units right of garagePos and moves to home plus offset in 0.3 s. Slide-out
        /// starts at garagePos and moves 500 right of home, and the button stays active afterwards.
        /// </summary>
        private void GotoDIYBtnEnterOrExit(bool isShow, Vector3 offset)
        {
            _view.gotoGarageBtnTrans.DOKill(false);
            _view.gotoGarageBtn.gameObject.SetActive(true);
            if (isShow)
            {
                _view.gotoGarageBtnTrans.position = _mp.garagePos + Vector3.right * 500f;
                _view.gotoGarageBtnTrans.DOMove(_oriGotoDiyBtnPos + offset, 0.3f);
                Sound.Play("vehicleworld/audio/sound/common/sfxs6900007.ogg");
            }
            else
            {
                _view.gotoGarageBtnTrans.position = _mp.garagePos;
                _view.gotoGarageBtnTrans.DOMove(_oriGotoDiyBtnPos + Vector3.right * 500f, 0.3f);
            }
        }
    }
}
