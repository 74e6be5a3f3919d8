/*
 * Runs the cloud-hitting step: it moves the scene camera, shows a progress bar, and reacts to each
 * cloud the generator reports as hit. The required call order is InitGenerator, then Init, then
 * StartInteraction. With a guide, one guide cloud is shown first, and the first hit on it starts
 * normal generation. After that, an audio hint whose callback is ShowGuide points at a cloud whose
 * hide countdown is running. Each hit cloud flies toward the bar icon and adds one step to the
 * bar. When the generator reports enough hits, Finish runs after a delay and calls the stored
 * callback.
 */
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;
using Babybus.Evo.Gestures;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    public class HitCloudControl : BaseWidgetWithSObject
    {
        public Transform CameraPoint { get; private set; }
        public HitCloudItemGenerator generator;

        private bool _isNeedGuide;
        private Action _finishCallback;
        private bool _isShowGuide;
        private CloudItem _guideCloud;
        private int _totalTargetCount;
        private AudioHintManagerWidget _audioHintManager;
        private Transform _barIconTrans;
        private Camera _mainCam;
        private CoroutineID _startCor;
        private CoroutineID _checkCor;
        private CoroutineID _flyCor;
        private ITimeHandler _delayHanderl;
        private bool _isTv;

        protected HitCloudControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // CameraPoint is the child found by this name under the widget.
            // MoveCameraAndStartGenerate sends it as the target of the camera move.
            CameraPoint = BaseView.FindObject("相机点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The audio hint widget is created only when not on TV, so it stays null on TV. Every
            // later use of _audioHintManager is guarded by an !_isTv check.
            _isTv = ChineseCharacterUtility.IsTV();
            if (!_isTv)
            {
                _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
            }
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // FlyToBar needs the main scene camera to convert the bar icon's screen position into
            // a world point near the clouds.
            _mainCam = sceneCameraProxy.mainCameraWidget.Self_Camera;
        }
        /// <summary>
        /// Must run before Init and StartInteraction. It builds the generator's points, rules and
        /// pools, then sizes the bar by the total target count, which is 2 + 3 = 5 with the
        /// generator's two rules.
        /// </summary>
        public void InitGenerator(Transform parent,string character)
        {
            generator = this.AddWidget<HitCloudItemGenerator>(transform.GetChild(0));
            generator.InitPointList(parent,character);
            _totalTargetCount= generator.GetTotalTargetCount();
            InitBar();
        }
        /// <summary>
        /// Links the generator's hit and hit-enough events to OnHitCloud and OnHitEnough. The guide
        /// flag set here decides which branch MoveCameraAndStartGenerate and the first OnHitCloud
        /// take.
        /// </summary>
        public void Init(bool isNeedGuide,Action callback)
        {
            _isNeedGuide = isNeedGuide;
            _finishCallback = callback;
            generator.InitGenerator(OnHitCloud,OnHitEnough);
        }

        private void InitBar()
        {
            AppCore.UI.Show(UIs.WndNormalBar);
            // The bar gets one step per target. Each FlyToBar sends one increase, so five hits
            // fill a bar of five.
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(0, 310, 0), "z_0x4e91.seg/texture/进度条-云朵图标.png", _totalTargetCount,true);
        }
        public void StartInteraction()
        {
            _startCor = ChineseCharacterUtility.StartCor(this.RefSObject, MoveCameraAndStartGenerate());
        }
        /// <summary>
        /// Waits 0.3 s, then asks for a 0.7 s camera move and waits the same 0.7 s so the bar
        /// appears once the camera arrives. The bar icon transform is read only after the bar is
        /// shown, and FlyToBar depends on it.
        /// </summary>
        IEnumerator MoveCameraAndStartGenerate()
        {
            yield return Coro.Wait(0.3f);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.7f);
            yield return Coro.Wait(0.7f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            ProgressBarProxy proxy = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
            _barIconTrans= proxy.GetBarIconTf();
            if (_isNeedGuide)
            {
                // The guide cloud always appears at generate point 4 and never counts down to
                // hide. The returned position is where the hand guide is placed.
                Vector3 guidePos= generator.ShowGuideCloud();
                yield return Coro.Wait(0.3f);
                // The flag is checked again after the wait, so the voice and hand are skipped if
                // OnHitCloud cleared it in the meantime.
                if (_isNeedGuide && !_isTv)
                {
                    Audio.Voice.Play("z_0x4e91.seg/audio/voice/vxzyun002.ogg");
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", guidePos);
                }
            }
            else
            {
                generator.StartGenerate();
            }
        }
        /// <summary>
        /// Stops any CheckClound polling, then either hides the TV cursor or silences the hint.
        /// Finish then runs 2.5 s later.
        /// </summary>
        private void OnHitEnough()
        {
            ChineseCharacterUtility.RemoveCor(_checkCor);
            if (_isTv)
            {
                RemoteControlManager.IsShowCursor = false;
            }
            else
            {
                _audioHintManager.StopHint(false);
            }
            // The handle is kept so OnDispose can cancel the delayed Finish if the widget goes
            // away first.
            _delayHanderl = ChineseCharacterUtility.Invoke(this.RefSObject, 2.5f, Finish);
        }
        private void Finish()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            _finishCallback?.Invoke();
        }
        private void OnHitCloud(CloudItem cloud)
        {
            // The first hit while the guide is active ends guide mode for good. It removes the
            // hand, starts generation and arms the repeating hint, which calls ShowGuide each time
            // it fires.
            if (_isNeedGuide)
            {
                _isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                generator.StartGenerate();
                if (!_isTv)
                {
                    _audioHintManager.SetHintCallback(() =>
                    {
                        ShowGuide();
                    });
                    _audioHintManager.StartHint("z_0x4e91.seg/audio/voice/vxzyun002.ogg");
                }
            }
            else
            {
                // On later hits, any visible hand is removed and the hint is restarted, so the
                // guide timing starts again from this hit.
                HideGuide();
                if (!_isTv)
                {
                    _audioHintManager.StopHint(false);
                    _audioHintManager.StartHint(null);
                }
                // A different cloud was hit, so the cloud that had been chosen as the guide gets
                // its hide countdown back and can disappear normally.
                if (cloud != _guideCloud && _guideCloud != null)
                {
                    _guideCloud.isCountToHide = true;
                }
            }
            // Every hit cloud, including the guide cloud, flies to the bar.
            _flyCor = ChineseCharacterUtility.StartCor(RefSObject, FlyToBar(cloud));
        }
        /// <summary>
        /// Waits 1.5 s, then moves the cloud to the bar icon's screen position at the cloud's own
        /// depth in front of the main camera. It shrinks to half size over 0.5 s and then raises
        /// the bar by one step.
        /// </summary>
        IEnumerator FlyToBar(CloudItem cloud)
        {
            yield return Coro.Wait(1.5f);
            Vector3 barScreenPos = AppCore.UI.uiCamera.WorldToScreenPoint(_barIconTrans.position);
            // Projecting the camera-to-cloud vector onto the camera's forward gives the cloud's
            // depth. For example, a cloud 10 units ahead yields z = 10, so ScreenToWorldPoint puts
            // the target on the bar icon's screen spot at that same depth.
            Vector3 normalizeVector = Vector3.Project(cloud.ItemTrans.position - _mainCam.transform.position, _mainCam.transform.forward);
            barScreenPos = new Vector3(barScreenPos.x, barScreenPos.y, normalizeVector.magnitude);
            Vector3 worldPos = _mainCam.ScreenToWorldPoint(barScreenPos);
            cloud.MoveTo(worldPos, Vector3.one * 0.5f, 0.5f);
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
        }

        private void ShowGuide()
        {
            // While a hand is already shown, further hint callbacks do nothing. HideGuide clears
            // this flag on the next hit.
            if (_isShowGuide)
            {
                return;
            }
            var cloud = generator.GetGuideCloud();
            if (cloud != null)
            {
                _guideCloud = cloud;
                // Turning off isCountToHide pauses the cloud's WaitToHide timer, so the pointed-at
                // cloud stays on screen until it is hit.
                _guideCloud.isCountToHide = false;
                if (!_isTv)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", cloud.ItemTrans.position + new Vector3(0, 0, 0));
                }
                _isShowGuide = true;
            }
            else
            {
                // No cloud is available yet, so the hint is stopped and CheckClound polls instead.
                // Any older poll is removed so only one runs.
                if (!_isTv)
                {
                    _audioHintManager.StopHint(false);
                }
                if (_checkCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_checkCor);
                }
                _checkCor = ChineseCharacterUtility.StartCor(RefSObject, CheckClound());
            }

        }

        /// <summary>
        /// Checks once per frame until the generator has a counting cloud. It then does what
        /// ShowGuide would have done and restarts the hint.
        /// </summary>
        IEnumerator CheckClound()
        {
            CloudItem cloud = null;
            while (cloud == null)
            {
                cloud = generator.GetGuideCloud();
                if (cloud != null)
                {
                    _guideCloud = cloud;
                    _guideCloud.isCountToHide = false;
                    if (!_isTv)
                    {
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide", cloud.ItemTrans.position);
                        _audioHintManager.StartHint(null);
                    }
                    _isShowGuide = true;
                    yield break;
                }
                yield return null;
            }
        }

        private void HideGuide()
        {
            _isShowGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes every coroutine started on this object and the pending Finish, so no
            // callback fires on a disposed widget.
            ChineseCharacterUtility.RemoveAllCor(this.RefSObject);
            ChineseCharacterUtility.CancelInvoke(_delayHanderl);
        }
    }
}
