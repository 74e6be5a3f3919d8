/*
 * Runs the cake-decorating step. A timed intro plays an effect, sounds and sauce on the cake, then
 * reveals a big and a small nozzle and loops a voice-and-shake hint until one is tapped. The tap
 * moves the scene camera to a matching viewpoint and lets the player hold a drag on the
 * DC_DiDaWidget object to spin the DC_CakeWidget while cream is piped. Init must run before
 * StartGame because it resolves every transform and the camera, and registers FinishCream with the
 * cake widget as its finish-rotate callback. FinishCream counts rounds: the first switches to the
 * other nozzle, and the second restores the camera and invokes the finish callback. Drag state,
 * the input gate and the single rotate coroutine handle are shared by OnDown, OnUp, DoRotate and
 * FinishCream.
 */
using System;
using System.Collections;
using App.Main.Effects;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using static ILRuntime.Redstone.ILRSCoroutine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class DC_StepOneWidget : BaseWidget
    {
        /// <summary>
        /// The root transforms take the click and the scale tweens, while the nested image
        /// transforms are the ones Shake rotates, so scaling and shaking act on different
        /// transforms.
        /// </summary>
        private Transform _bigCreamTf;
        private Transform _bigCreamImageTf;
        private Transform _smallCreamTf;
        private Transform _smallCreamImageTf;

        /// <summary>
        /// Camera target points, looked up under the parent passed to Init; ChangeCakeCamera tweens
        /// the scene camera to one of them.
        /// </summary>
        private Transform _bigCreamGunPoint;
        private Transform _smallCreamGunPoint;

        private GameObject _bigCreamTitle;
        private GameObject _smallCreamTitle;

        private DC_CakeWidget _cakeWidget;
        private DC_DiDaWidget _diDaWidget;

        /// <summary>
        /// Number of finished cream rounds. FinishCream increments it and ends the step at 2, and
        /// DoRotate brings the cake guide back only while it is below 2.
        /// </summary>
        private int _creamCount;

        /// <summary>
        /// Latches on the first nozzle tap so later taps on either nozzle are ignored; nothing in
        /// this class resets it.
        /// </summary>
        private bool _isClickCreamGun;

        /// <summary>
        /// The active nozzle, set by the tap and flipped by FinishCream after the first round. It
        /// picks the camera point, the subtitle and the voice lines.
        /// </summary>
        private bool _isBigCreamGun;

        /// <summary>
        /// Keeps the cream voice from repeating on every press; it is reset after the nozzle switch
        /// so the second nozzle gets its own line.
        /// </summary>
        private bool _isPlayCreamVoice;

        /// <summary>
        /// True between pointer down and pointer up; DoRotate keeps stepping the cake while it
        /// stays true.
        /// </summary>
        private bool _isDrag;

        private bool _isFirstGuide;

        private Camera _mainCamera;

        /// <summary>
        /// Camera pose captured just before the first move to a nozzle point, and restored when the
        /// second round finishes.
        /// </summary>
        private Vector3 _oriCameraRot;
        private Vector3 _oriCameraPos;

        private Action _finishCallback;

        private Tween _guideTween;

        private Tween _shakeTween;

        private Tween _startTween;

        /// <summary>
        /// Handle of the running DoRotate coroutine. Null means none is running, which OnDown
        /// checks so that only one is started.
        /// </summary>
        private CoroutineID _rotateCorID;

        /// <summary>
        /// Gate for drag input: off until the nozzle reaches the cake, and off again during the
        /// nozzle switch.
        /// </summary>
        private bool _isCanClick;

        private EffectPlayer _effectPlayer;
        protected DC_StepOneWidget(Transform transform) : base(transform)
        {
        }

        public void Init(Transform parent, EffectPlayer effectPlayer, DC_DiDaWidget diDaWidget,
            DC_CakeWidget cakeWidget, Action finishCallback)
        {
            // The scene camera comes from the facade's camera proxy; it is moved during the step
            // and put back at the end.
            _mainCamera = (Camera)AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;

            _bigCreamTitle = transform.Find("字幕/大奶油").gameObject;
            _smallCreamTitle = transform.Find("字幕/小奶油").gameObject;

            _bigCreamTf = transform.Find("大");
            _bigCreamImageTf = _bigCreamTf.Find("大");
            _smallCreamTf = transform.Find("小");
            _smallCreamImageTf = _smallCreamTf.Find("小");
            _bigCreamGunPoint = parent.Find("Camera挤大奶油");
            _smallCreamGunPoint = parent.Find("Camera挤小奶油");

            // Both nozzles share one handler, and the flag picks which one becomes active.
            _bigCreamTf.OnClick(() => { ClickCreamGun(true); });
            _smallCreamTf.OnClick(() => { ClickCreamGun(); });

            _diDaWidget = diDaWidget;
            _cakeWidget = cakeWidget;
            // FinishCream is the only path that advances the rounds, so it must be registered
            // before any dragging starts.
            cakeWidget.SetFinishRotateCallback(FinishCream);

            _finishCallback = finishCallback;

            _effectPlayer = effectPlayer;
        }

        public void StartGame()
        {
            // The helper widget's sauce animation starts at once, ahead of the timed sequence
            // below.
            _diDaWidget?.DoCakeChocolateSauce();
            // Timeline from the call: the effect plays at 0.2 s, the sound at 0.85 s, the cake's
            // sauce at 2.35 s, and the cream nozzle game starts at 2.85 s. The links end the sequence
            // if any of these objects goes away.
            _startTween = DOTween.Sequence().AppendInterval(0.2f)
                .AppendCallback(PlayChocolateEffect)
                .AppendInterval(0.65f)
                .AppendCallback(() => { Sound.Play("p_001.seg/audio/sound/sfxhzjq05098.ogg"); })
                .AppendInterval(1.5f)
                .AppendCallback(() => { _cakeWidget?.DoCakeChocolateSauce(); })
                .AppendInterval(0.5f)
                .AppendCallback(ShowCreamGun).SetLink(gameObject).SetLink(_effectPlayer.gameObject).SetLink(_diDaWidget.gameObject).SetLink(_bigCreamTf.gameObject).SetLink(_smallCreamTf.gameObject).SetLink(_cakeWidget.gameObject);
        }

        private void PlayChocolateEffect()
        {
            _effectPlayer?.Play("巧克力淋面特效");
            _cakeWidget?.ShowCreams();
        }

        private void ShowCreamGun()
        {
            _diDaWidget?.PlayTalk();
            // The nozzles wait for this voice to end; if playback returns null, the wait is zero
            // and they appear immediately.
            IAudioPlaybackInfo info  = Voice.Play("p_001.seg/audio/voice/vhzjq05043.ogg");
            float voiceTime = 0;
            if (info != null)
            {
                voiceTime = info.Length;
            }
            DOTween.Sequence().AppendInterval(voiceTime)
                .AppendCallback(() =>
                {
                    StartGuide();
                    // The widget is only activated here, after the voice. Both nozzles then scale
                    // to one over 0.5 s with an OutBack overshoot.
                    gameObject.SetActive(true);
                    _diDaWidget?.DoMoveRight();
                    Sound.Play("p_001.seg/audio/sound/sfxhzjq05099.ogg");
                    _bigCreamTf.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetLink(_bigCreamTf.gameObject);
                    _smallCreamTf.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetLink(_smallCreamTf.gameObject);
                }).SetLink(_diDaWidget.gameObject).SetLink(_bigCreamTf.gameObject).SetLink(_smallCreamTf.gameObject).SetLink(gameObject);
        }

        private void StartGuide()
        {
            IAudioPlaybackInfo info  = Voice.Play("p_001.seg/audio/voice/vhzjq05007.ogg");
            float  voiceTime = 0;   
            if (info != null)
            {
                voiceTime = info.Length;
            }
            // The loop waits for the voice, shakes the nozzles, waits 5 s and replays the voice.
            // SetLoops(-1) repeats the whole sequence, so the cycle is the first clip's length
            // plus 5 s; a 3 s clip gives a shake every 8 s until StopGuide kills it.
            _guideTween = DOTween.Sequence().AppendInterval(voiceTime).AppendCallback(() => { Shake(); _diDaWidget?.SetIdle(); })
                .AppendInterval(5).AppendCallback(() =>
                {
                    _diDaWidget?.PlayTalk();
                    Voice.Play("p_001.seg/audio/voice/vhzjq05007.ogg");
                }).SetLoops(-1).SetLink(_diDaWidget.gameObject).SetLink(gameObject);
        }

        private void StopGuide()
        {
            // Both tweens are killed so that a shake already in progress stops along with the
            // looping hint.
            _shakeTween?.Kill();
            _guideTween?.Kill();
        }

        private void Shake(float delay = 0)
        {
            // One cycle turns both images to +30° in 0.05 s, to −30° in 0.1 s and back to 0 in
            // 0.05 s. The delay sits inside the looped sequence, so two loops last 0.4 s when the
            // delay is 0.
            const float speed = 0.05f;
            const float shakeAngle = 30;

            Vector3 shakeVec3 = new Vector3(0, 0, shakeAngle);

            Sound.Play("p_001.seg/audio/sound/sfxhzjq05103.ogg");

            // The previous shake is killed first so that two rotations never drive the same images
            // at once.
            _shakeTween?.Kill();
            _shakeTween = DOTween.Sequence().AppendInterval(delay)
                .Append(_smallCreamImageTf.DOLocalRotate(shakeVec3, speed)
                    .SetLink(_smallCreamImageTf.gameObject))
                .Join(_bigCreamImageTf.DOLocalRotate(shakeVec3, speed)
                    .SetLink(_bigCreamImageTf.gameObject))
                .Append(_smallCreamImageTf.DOLocalRotate(-shakeVec3, speed * 2)
                    .SetLink(_smallCreamImageTf.gameObject))
                .Join(_bigCreamImageTf.DOLocalRotate(-shakeVec3, speed * 2)
                    .SetLink(_bigCreamImageTf.gameObject))
                .Append(_smallCreamImageTf.DOLocalRotate(Vector3.zero, speed)
                    .SetLink(_smallCreamImageTf.gameObject))
                .Join(_bigCreamImageTf.DOLocalRotate(Vector3.zero, speed)
                    .SetLink(_bigCreamImageTf.gameObject))
                .SetLoops(2)
                .SetLink(_smallCreamImageTf.gameObject)
                .SetLink(_bigCreamImageTf.gameObject);
        }

        private void ClickCreamGun(bool isBig = false)
        {
            if (_isClickCreamGun)
            {
                return;
            }
            Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01001.ogg");
            _isClickCreamGun = true;
            // The looping hint is stopped so it cannot shake the nozzles or replay its voice while
            // the chosen nozzle animates out.
            StopGuide();

            _isBigCreamGun = isBig;
            Transform clickTf = null;
            Transform otherTf = null;
            if (isBig)
            {
                clickTf = _bigCreamTf;
                otherTf = _smallCreamTf;
                Voice.Play("p_001.seg/audio/voice/vhzjq05062.ogg");
            }
            else
            {
                clickTf = _smallCreamTf;
                otherTf = _bigCreamTf;
                Voice.Play("p_001.seg/audio/voice/vhzjq05063.ogg");
            }

            // The tapped nozzle pops to 1.2, then shrinks to zero with InBack over 0.48 s after a
            // 0.02 s delay. That is 0.5 s in total, matching the other nozzle's fade, and its
            // completion starts the camera move.
            clickTf.localScale = Vector3.one * 1.2f;
            clickTf.DOScale(Vector3.zero, 0.48f).SetEase(Ease.InBack).SetDelay(0.02f).SetLink(clickTf.gameObject)
                .OnComplete(() => { FlyToCakePoint(); });
            // Every Image under the other nozzle is faded to zero alpha instead of being scaled,
            // so its transform is left unchanged.
            Image[] images = otherTf.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].DOFade(0, 0.5f).SetLink(images[i].gameObject);
            }
        }

        private void FlyToCakePoint()
        {
            // The pose is captured before ChangeCakeCamera starts its tweens, so the final restore
            // returns to the view from before the step.
            _oriCameraRot = _mainCamera.transform.eulerAngles;
            _oriCameraPos = _mainCamera.transform.position;
            ChangeCakeCamera();
            // CakeAnimation runs as the helper widget's completion callback, so drag input is
            // enabled only once the nozzle is in place.
            _diDaWidget.FlyToCakePoint(_isBigCreamGun,CakeAnimation);
        }

        private void ChangeCakeCamera()
        {
            // Position and rotation tween together over 0.5 s. The target is read from
            // _isBigCreamGun, so the flag must be set before each call.
            if (_isBigCreamGun)
            {
                _mainCamera.transform.DOMove(_bigCreamGunPoint.position, 0.5f).SetLink(_mainCamera.gameObject);
                _mainCamera.transform.DORotate(_bigCreamGunPoint.eulerAngles, 0.5f).SetLink(_mainCamera.gameObject);
            }
            else
            {
                _mainCamera.transform.DOMove(_smallCreamGunPoint.position, 0.5f).SetLink(_mainCamera.gameObject);
                _mainCamera.transform.DORotate(_smallCreamGunPoint.eulerAngles, 0.5f).SetLink(_mainCamera.gameObject);
            }
        }

        private void CakeAnimation()
        {
            _diDaWidget.SetCreamGunIdle();
            // Drag is attached to the helper object with a null move handler and
            // SetUpdatePositionState(false); only the down and up events are used here.
            _diDaWidget.gameObject.OnDrag3D(_mainCamera, OnDown, null, OnUp).SetUpdatePositionState(false);
            _isCanClick = true;
            _cakeWidget.StartGuide(_isBigCreamGun, _diDaWidget.transform);
            _cakeWidget.ShineCream(_isBigCreamGun);
        }

        private void OnDown(DragEvent3D event3D)
        {
            // Presses are ignored until CakeAnimation or the post-switch callback sets
            // _isCanClick.
            if (!_isCanClick)
            {
                return;
            }
            _isDrag = true;
            // The null check keeps to one DoRotate at a time; repeated presses only set _isDrag
            // again.
            if (_rotateCorID == null)
            {
                _rotateCorID = ILRSTunnel.CurrentScene.Coroutine.Add(ILRSTunnel.CurrentScene, DoRotate());
            }
        }

        private IEnumerator DoRotate()
        {
            _diDaWidget.PlayIdle();
            // The cream voice and subtitle play once per nozzle, on the first press.
            if (!_isPlayCreamVoice)
            {
                _isPlayCreamVoice = true;
                PlayCreamVoice();
            }

            _cakeWidget.StopGuide();
        
            _diDaWidget.SetCreamGunPlay();
            // One rotation step runs before the drag check, so even a quick tap advances the cake
            // once. After that a step runs every 0.5 s while the pointer stays down.
            _cakeWidget.DoRotate();
            yield return Coro.Wait(0.5f);
            while (_isDrag)
            {
                _diDaWidget.SetCreamGunPlay();
                _cakeWidget.DoRotate();
                yield return Coro.Wait(0.5f);
            }
            _diDaWidget.SetCreamGunIdle();
            // While rounds remain, releasing the pointer stops the cake and brings its hint back.
            if (_creamCount < 2)
            {
                _cakeWidget.StopRotate();
                _cakeWidget.StartGuide(_isBigCreamGun, _diDaWidget.transform);
            }

            // Cleared when the loop ends so the next press can start a new coroutine.
            _rotateCorID = null;
        }

        private void OnUp(DragEvent3D event3D)
        {
            _isDrag = false;
        }

        private void PlayCreamVoice()
        {
            // The subtitle for the active nozzle appears 0.5 s after its voice starts, and only
            // one of the two subtitles is shown.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                _bigCreamTitle.SetActive(_isBigCreamGun);
                _smallCreamTitle.SetActive(!_isBigCreamGun);
            }).SetLink(_bigCreamTitle).SetLink(_smallCreamTitle);
            Voice.Play(_isBigCreamGun ? "p_001.seg/audio/voice/vhzjq05008.ogg" : "p_001.seg/audio/voice/vhzjq05009.ogg");
        }

        private void HideCreamTitle()
        {
            _bigCreamTitle.SetActive(false);
            _smallCreamTitle.SetActive(false);
        }

        private void FinishCream()
        {
            _isCanClick = false;
            // Removing the coroutine here means DoRotate's end-of-loop code does not run for this
            // round; clearing the handle lets the next OnDown start a fresh one.
            ILRSTunnel.CurrentScene.Coroutine.Remove(_rotateCorID);
            _rotateCorID = null;
            _cakeWidget.StopGuide();
            _diDaWidget.HideCream();

            _creamCount++;
            // First round: swap to the other nozzle, move the camera to its point, and re-enable
            // input only once the nozzle reaches the cake.
            if (_creamCount < 2)
            {
                _isBigCreamGun = !_isBigCreamGun;
                ChangeCakeCamera();
                _diDaWidget.ShowCream();
                _diDaWidget.ChangeCreamGun(_isBigCreamGun);
                _effectPlayer?.Play("变换奶油枪反馈");
                Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
                HideCreamTitle();
                _diDaWidget.FlyToCakePoint(_isBigCreamGun, () =>
                {
                    _isCanClick = true;
                    _isPlayCreamVoice = false;
                    // If the pointer is still held through the switch, piping resumes at once
                    // through OnDown with a null event. Otherwise the hint, the shine and a
                    // click-guide notification at the helper's position are shown.
                    if (_isDrag)
                    {
                        OnDown(null);
                    }
                    else
                    {
                        _cakeWidget.StartGuide(_isBigCreamGun, _diDaWidget.transform);
                        _cakeWidget.ShineCream(_isBigCreamGun);
                        _diDaWidget.SetCreamGunIdle();
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide",_diDaWidget.transform.position);
                    }
                    _cakeWidget.SetNeedAdd();
                });
            }
            else
            {
                // Second round: hide the subtitles, move the camera back to the saved pose over
                // 0.5 s, and report completion when the rotation tween finishes.
                _bigCreamTitle.SetActive(false);
                _smallCreamTitle.SetActive(false);
                _diDaWidget.MoveBack();
                _mainCamera.transform.DOMove(_oriCameraPos, 0.5f).SetLink(_mainCamera.gameObject);
                _mainCamera.transform.DORotate(_oriCameraRot, 0.5f).SetLink(_mainCamera.gameObject).OnComplete((() =>
                {
                    _finishCallback?.Invoke();
                }));
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Kills the intro sequence and any running rotate coroutine; the other tweens here are
            // tied to their objects through SetLink instead.
            _startTween?.Kill();
            ILRSTunnel.CurrentScene.Coroutine.Remove(_rotateCorID);
        }
    }
}
