/*
 * Runs the spray step of the lesson. EnterThisStep resets the counters, wires the tool's callbacks
 * and snaps the tool away. A coroutine then brings the tool in, enables it after 0.5 s and shows a
 * drag guide. Each ray hit on the wound collider raises the spray count and shrinks the wound.
 * After a hit, a new hit counts only after 1 s, or at once if the ray first leaves the wound.
 * Reaching targetSprayTimes runs a one-shot timed exit into the band-aid step. On TV, releasing
 * the tool instead plays an automatic spray.
 */
using System;
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using XPI;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public class TouSprayWound : BaseWidgetWithSObject
    {
        public Transform TargetColTF { get; private set; }
        public EffectHolder FinishEffect { get; private set; }
        public TouGameController touGameController;
        public TouSprayTool sprayTool;
        /// <summary>
        /// Keeps the drag guide from being sent twice; it is cleared whenever the guide is hidden.
        /// </summary>
        private bool _isShowGuide;
        /// <summary>
        /// Latch that stops one continuous hit from counting on every ray callback.
        /// </summary>
        private bool _isHitWound;
        /// <summary>
        /// Hits needed to finish the step; the wound is given the same value as its total.
        /// </summary>
        public int targetSprayTimes = 1;
        private int _sprayTimes;
        private WoundControl _wound;
        private CoroutineID _waitCor;

        protected TouSprayWound(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            TargetColTF = BaseView.FindObject("Fluoroscopy/Contain", transform).transform;
            FinishEffect = BaseView.FindObject("Fluoroscopy/喷药完成", transform).GetComponent<EffectHolder>();
        }

        /// <summary>
        /// Ensures the finish sequence starts once, although a delayed hit, a release and the TV
        /// path can all reach SparyHideMethod.
        /// </summary>
        private bool _isUsed;

        public void EnterThisStep(string c)
        {
            TargetColTF.localScale = new Vector3(1, 1, 1);
            // The tool is snapped away so the entry coroutine can animate it in.
            sprayTool.Out(true);
            sprayTool._hintControl.StopHint();
            _wound = touGameController.woundControl;
            _sprayTimes = 0;
            _wound.sprayTimes = targetSprayTimes;

            sprayTool.SetUpCallback(OnToolUp);
            sprayTool.InitTool(Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Prop_Camera_Camera,
                this.TargetColTF.name, false, OnHitWound);
            sprayTool.isCallbackNullHit = true;
            // Input stays off until GetReadyToOpration enables it after the entry tween.
            sprayTool.SetInteractable(false);
            sprayTool.SetDownCallback(OnDown);
            sprayTool.SetCharacter(c);
            ChineseCharacterUtility.StartCor(RefSObject, GetReadyToOpration());
        }

        private IEnumerator GetReadyToOpration()
        {
            sprayTool.In();
            yield return Coro.Wait(0.5f);
            BindTVButton(sprayTool.gameObject);
            sprayTool.SetWorkState(true);
            sprayTool.SetInteractable(true);
            Audio.Voice.Play("z_0x5934.seg/audio/voice/vxztou004.ogg");
            ShowGuide();
        }

        private void OnDown()
        {
            sprayTool.StartSprayEffect();
            Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
        }

        /// <summary>
        /// With targetSprayTimes 1, the first hit makes _sprayTimes 1. Because 1 &gt;= 1, the
        /// finish effect and exit are queued 1 s later.
        /// </summary>
        private void OnHitWound(Collider coll)
        {
            if (coll != null)
            {
                if (!_isHitWound)
                {
                    _isHitWound = true;
                    Facade.SendNotification("interactionstepcmds_play_interaction_character");
                    _sprayTimes++;
                    _wound.PlayToSmallWound(_sprayTimes);
                    _waitCor = WaitToFireAciton(1f,
                        () => { _isHitWound = false; });
                    if (_sprayTimes >= targetSprayTimes)
                    {
                        ChineseCharacterUtility.Invoke(RefSObject, 1, () =>
                        {
                            FinishEffect.Play();
                            SparyHideMethod();
                        });
                    }
                }
            }
            else
            {
                // A null collider means the ray has left the wound. The pending re-arm is
                // cancelled and the latch cleared, so the next hit counts immediately.
                if (_waitCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_waitCor);
                }

                _isHitWound = false;
            }
        }

        

        private void OnToolUp()
        {
            // On TV, releasing the tool starts the automatic spray instead of the touch flow.
            if (ChineseCharacterUtility.IsTV())
            {
                OnTVEnter();
                return;
            }

            if (_waitCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitCor);
            }

            _isHitWound = false;
            // If the target is already reached, the delayed invoke from OnHitWound may also call
            // SparyHideMethod; _isUsed lets only the first call act.
            if (_sprayTimes >= targetSprayTimes)
            {
                SparyHideMethod();
            }
            else
            {
                ShowGuide();
                // The guide only reappears if it was hidden by a press; the hint plays once more
                // either way.
                sprayTool._hintControl.HintOnce();
            }
        }

        private void SparyHideMethod()
        {
            if (!_isUsed)
            {
                _isUsed = true;
                sprayTool.StopSprayEffect();
                sprayTool.SetInteractable(false);
                sprayTool.SetWorkState(false);
                ChineseCharacterUtility.StartCor(RefSObject, WaitToFinish());
            }
        }

        /// <summary>
        /// Returns the coroutine handle so OnHitWound and OnToolUp can cancel the re-arm.
        /// </summary>
        private CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        /// <summary>
        /// The timeline is 0.5 s, then the tool leaves, 0.8 s later it is deactivated, and after
        /// another 0.5 s the band-aid step starts: 1.8 s in all.
        /// </summary>
        private IEnumerator WaitToFinish()
        {
            sprayTool.DragTrans.localEulerAngles = sprayTool.oriRot;
            yield return Coro.Wait(0.5f);
            sprayTool.Out();
            yield return Coro.Wait(0.8f);
            sprayTool.gameObject.SetActive(false);
            yield return Coro.Wait(0.5f);
            touGameController.EnterStickBandAidStep();
        }

        private void ShowGuide()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }

            if (!_isShowGuide)
            {
                Camera oriCam = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
                // The hint anchor and the wound are projected from the scene camera to screen
                // space and then into UI-camera world space. Z is zeroed to put both points on the
                // UI plane.
                Vector3 startPos = UI.uiCamera.ScreenToWorldPoint(oriCam.WorldToScreenPoint(sprayTool.hintTrans.position));
                startPos.z = 0;
                Vector3 endPos = UI.uiCamera.ScreenToWorldPoint(oriCam.WorldToScreenPoint(this.TargetColTF.position));
                endPos.z = 0;

                Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, true);
                _isShowGuide = true;
            }
        }

        /// <summary>
        /// The spray is played automatically. The collider is closed and the tool tilted, then
        /// moved over 0.5 s to a point offset from the wound. At 0.5 s the wound shrinks straight
        /// to the target count, and at 1.5 s the spray stops and the step finishes.
        /// </summary>
        private void OnTVEnter()
        {
            sprayTool.StartSprayEffect();
            sprayTool.CloseCollider();
            Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
            sprayTool.dragTrans.DOLocalRotate(new Vector3(0, 180, -35), 0).SetLink(sprayTool.dragTrans.gameObject);
            sprayTool.dragTrans.DOMove(TargetColTF.position + new Vector3(1.0f, -1.0f, 0), 0.5f).SetLink(gameObject);
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
                {
                    Facade.SendNotification("interactionstepcmds_play_interaction_character");
                    _wound.PlayToSmallWound(targetSprayTimes);
                }).AppendInterval(1f).AppendCallback(() =>
                {
                    sprayTool.StopSprayEffect();
                    FinishEffect.Play();
                    SparyHideMethod();
                }).SetLink(gameObject);
            // The remote button is removed so the automatic spray cannot be triggered again.
            UnbindTVButton(sprayTool.gameObject);
        }

        private void BindTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifestName = TVRemoteProxy.DefaultManifestName;
                Facade.SendNotification("tvremotecontrollercmds_add_button", manifestName, buttonObj);
                Facade.SendNotification("tvremotecontrollercmds_set_default_item", manifestName, buttonObj);
            }
        }

        private void UnbindTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifestName = TVRemoteProxy.DefaultManifestName;
                Facade.SendNotification("tvremotecontrollercmds_remove_button", manifestName, buttonObj);
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Only has an effect on TV, where it removes the tool's remote binding.
            UnbindTVButton(sprayTool.gameObject);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
