/*
 * A foam-brush widget for one character-learning interaction. The player drags the brush, or a TV
 * remote drives it, so that a ray from its HitPos child strikes foam colliders; each struck foam
 * collider is disabled, shows its first child and leaves the pending list. While the brush is over
 * foam or the operation area, a character effect notification repeats. Releasing restarts a voice
 * tip loop and a drag guide. Once only colliders whose names end in "排除" remain, the brush flies
 * off and the next step is requested. Init must run before ShowFoamBrush, which enables input.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using App.Main;
using static XPI.Aud;
using UnityEngine;
using static Hotfix.Audio;
using Babybus;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516b
{
    public class FoamBrush_0x516bWidget : BaseWidgetWithSObject
    {
        public BoxCollider Self_BoxCollider { get; private set; }
        public GameObject HitPos { get; private set; }

        /// <summary>
        /// Foam colliders still to be brushed. MoveCheck removes entries as they are hit, and
        /// CheckIsFinish and ShowGuide scan what is left.
        /// </summary>
        List<BoxCollider> _foamColliderTfs = new List<BoxCollider>();
        private Transform _brushTf;
        private Vector3 _oriScale;
        private Vector3 _oriPos;
        private Camera _eventCam;
        private bool _isDown; //刷子是按下状态

        /// <summary>
        /// Screen-pixel margins used by FoamBrushMoveOnTV: x is the left margin, y the right, z the
        /// top and w the bottom.
        /// </summary>
        private Vector4 _limitVector4;

        /// <summary>
        /// Set only by CheckIsFinish. Once true, release, TV input, tips and guides all stop
        /// reacting.
        /// </summary>
        private bool _isFinish;
        private bool _isPlayEF;
        /// <summary>
        /// Prevents MoveCheck, which runs on every drag frame, from restarting the repeating
        /// character schedule while it is already active.
        /// </summary>
        private bool _isPlayWordEF;
        List<ITimeHandler> _chineseHandler = new List<ITimeHandler>();
        private List<ITimeHandler> _audioTipHandler;
        /// <summary>
        /// Starts at 2 seconds as a guess at the tip clip length, so the first tip interval is 7
        /// seconds. It is replaced by the real length after the first play.
        /// </summary>
        private float _audioLength = 2;

        protected FoamBrush_0x516bWidget(Transform transform) : base(transform)
        {
        }

        #region OverrideMethod

        protected override void Initialize()
        {
            base.Initialize();
            // Stops the looping brush sound when the object is disabled and handles app pause.
            // Both hooks are removed again in OnDispose.
            GameObjectExtensions.HandleOnDisableEvent(gameObject, StopLoopAudio);
            GameObjectExtensions.HandleApplicationPauseEvent(gameObject, OnApplicationPause);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The handlers can only be removed while the GameObject still exists.
            if (null == gameObject) return;
            GameObjectExtensions.UnHandleOnDisableEvent(gameObject, StopLoopAudio);
            GameObjectExtensions.UnHandleApplicationPauseEvent(gameObject, OnApplicationPause);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_BoxCollider = transform.GetComponent<BoxCollider>();
            HitPos = BaseView.FindObject("HitPos", transform);
        }

        #endregion

        /// <summary>
        /// The argument carries the pause state as a bool. Pausing while the brush is held is
        /// treated as a release, so the effect, loop sound and enlarged scale do not stay on.
        /// </summary>
        public void OnApplicationPause(object o)
        {
            bool isPaused = (bool)o;
            if (isPaused)
            {
                if (_isFinish)
                {
                    return;
                }

                if (_isDown)
                {
                    _isDown = false;
                    UpEvent();
                }
            }
        }

        public void Init(Camera camera, List<BoxCollider> foamColliderTfs)
        {
            _eventCam = camera;

            // Appends to the list rather than replacing it.
            _foamColliderTfs.AddRange(foamColliderTfs);

            _brushTf = transform.GetChild(0);
            AddWidget<DragEvent3DWidget>(transform).SetDrag(camera, OnDown, OnDrag, OnUp).SetPositionLimit(100, 100,
                100, 100, ScreenAdapterType.None);
            _isFinish = false;

            // Input stays off until ShowFoamBrush's entry tween completes.
            Self_BoxCollider.enabled = false;

            _oriScale = _brushTf.localScale;
            _oriPos = transform.localPosition;

            // The brush starts 10 units above its rest position, and ShowFoamBrush tweens it down
            // to _oriPos.
            transform.localPosition = _oriPos + Vector3.up * 10;

            var width = Screen.width;
            var height = Screen.height;

            // Integer division makes this 1 or more only when the screen is at least as wide as it
            // is tall. For example, 1920/1080 = 1 selects 1366, giving a horizontal margin of
            // 100*1920/1366 ≈ 140.6 px and a vertical margin of 100*1080/768 = 140.6 px.
            int targetWidth = width / height >= 1 ? 1366 : 1024;

            _limitVector4 = new Vector4(100f * Screen.width / targetWidth, 100f * Screen.width / targetWidth,
                100f * Screen.height / 768f,
                100f * Screen.height / 768f);
        }

        private void OnDown(DragEvent3D dragEvent)
        {
            _isDown = true;
            // Kills any running shrink tween first, so the 1.1x grow does not fight it.
            _brushTf.DOKill();
            _brushTf.DOScale(_oriScale * 1.1f, 0.3f).SetLink(gameObject);
            CancelTip();

            Facade.SendNotification("guidecmds_hide_guide");

            EffectManager.ShowHolders("涂胡子特效", HitPos);

            // The brush sound loops, and it is started only if no instance is already playing, so
            // repeated presses do not stack copies.
            if (Sound.GetInfo("z_0x516b.seg/audio/sound/sfxcgxzba03901.ogg") == null)
            {
                Sound.Play("z_0x516b.seg/audio/sound/sfxcgxzba03901.ogg", true);
            }
        }

        private void OnDrag(DragEvent3D dragEvent)
        {
            MoveCheck();
        }

        private void MoveCheck()
        {
            // The ray is cast through HitPos's screen position rather than the touch point, so
            // brushing follows the bristle tip.
            Vector2 hitScreenPos = _eventCam.WorldToScreenPoint(HitPos.transform.position);

            var hits = Physics.RaycastAll(_eventCam.ScreenPointToRay(hitScreenPos));

            Transform removeTf = null;
            bool foamDetected = false;
            foreach (var hit in hits)
            {
                // Only the first foam hit is removed per call. Several foam balls overlapped by
                // the ray are cleared on successive drag frames.
                if (hit.transform.name.Contains("泡沫球"))
                {
                    if (removeTf == null)
                    {
                        removeTf = hit.transform;
                    }

                    foamDetected = true;
                }
                else if (hit.transform.name.Contains("操作区域"))
                {
                    foamDetected = true;
                }
            }

            if (foamDetected)
            {
                InvokeChinese();
            }
            else
            {
                CancelInvokeChinese();
            }

            if (removeTf)
            {
                // Disabling the collider keeps later rays from hitting this ball again. Removing
                // it from the list lets CheckIsFinish count down.
                removeTf.transform.GetChild(0).gameObject.SetActive(true);
                var bC = removeTf.transform.GetComponent<BoxCollider>();
                bC.enabled = false;
                _foamColliderTfs.Remove(bC);
            }
        }

        private void OnUp(DragEvent3D dragEvent)
        {
            _isDown = false;
            UpEvent();
        }

        private void UpEvent()
        {
            if (_isFinish)
            {
                return;
            }

            // Restarts the tip loop without an immediate play, so the first tip comes after
            // _audioLength + 5 seconds.
            InvokeTip(false);
            StopLoopAudio();

            EffectManager.HideHolders("涂胡子特效", HitPos);
            Facade.SendNotification("guidecmds_hide_guide");

            // The character schedule is cancelled before the finish check, so it never outlives
            // the brushing.
            CancelInvokeChinese();
            if (CheckIsFinish())
            {
                // When finished, the brush leaves without shrinking back or showing a guide.
                HideFoamBrush();
                return;
            }

            transform.DOKill();
            _brushTf.DOKill();
            // The guide appears only after the brush has returned to its original scale.
            _brushTf.DOScale(_oriScale, 0.3f).SetLink(gameObject).OnComplete(ShowGuide);
        }

        /// <summary>
        /// 电视按下
        /// </summary>
        public void FoamBrushDownOnTV()
        {
            if (_isFinish)
            {
                return;
            }

            if (_brushTf == null)
            {
                return;
            }

            _brushTf.DOKill();
            _brushTf.DOScale(_oriScale * 1.1f, 0.3f).SetLink(gameObject);
            CancelTip();

            Facade.SendNotification("guidecmds_hide_guide");

            EffectManager.ShowHolders("涂胡子特效", HitPos);

            if (Sound.GetInfo("z_0x516b.seg/audio/sound/sfxcgxzba03901.ogg") == null)
            {
                Sound.Play("z_0x516b.seg/audio/sound/sfxcgxzba03901.ogg", true);
            }
        }

        public void FoamBrushMoveOnTV(Vector3 pos)
        {
            if (_isFinish)
            {
                return;
            }

            // Clamps the target screen point inside the margins: x stays in [left, width − right]
            // and y in [bottom, height − top]. The world z is kept, so the brush stays on its
            // plane.
            Vector3 screenPos = _eventCam.WorldToScreenPoint(pos);
            if (screenPos.x > Screen.width - _limitVector4.y)
            {
                screenPos.x = Screen.width - _limitVector4.y;
            }
            else if (screenPos.x < _limitVector4.x)
            {
                screenPos.x = _limitVector4.x;
            }

            if (screenPos.y > Screen.height - _limitVector4.z)
            {
                screenPos.y = Screen.height - _limitVector4.z;
            }
            else if (screenPos.y < _limitVector4.w)
            {
                screenPos.y = _limitVector4.w;
            }

            Vector3 worldPos = _eventCam.ScreenToWorldPoint(screenPos);
            worldPos.z = transform.position.z;
            transform.position = worldPos;
            MoveCheck();
        }

        public void FoamBrushReleaseMoveOnTV()
        {
            UpEvent();
        }

        public void StopLoopAudio()
        {
            var info = Sound.GetInfo("z_0x516b.seg/audio/sound/sfxcgxzba03901.ogg");
            if (info != null)
            {
                info.Stop(false, true);
            }
        }

        public void ShowFoamBrush()
        {
            transform.DOKill();
            // The elastic move to the rest position waits 0.3 seconds. Its completion enables
            // input, tells the TV layer to listen, plays the tip at once and shows the guide.
            transform.DOLocalMove(_oriPos, 0.5f).SetEase(Ease.OutElastic, 0.02f, 0.6f).SetDelay(0.3f).SetLink(gameObject).OnComplete(
                delegate
                {
                    Self_BoxCollider.enabled = true;
                    Facade.SendNotification("interaction_0x516bcmds_tv_button_liste", true);
                    InvokeTip(true);
                    ShowGuide();
                });
        }

        public void HideFoamBrush()
        {
            CancelTip();
            Self_BoxCollider.enabled = false;
            transform.DOKill();
            // A relative move of 10 units up, the reverse of the offset applied in Init, before
            // the next step is requested.
            transform.DOLocalMove(Vector3.up * 10, 0.5f).SetRelative().SetEase(Ease.Linear).SetLink(gameObject)
                .OnComplete(delegate
                {
                    Facade.SendNotification("interaction_0x516bcmds_enter_to_shaver_step");
                });
        }

        private void ShowGuide()
        {
            // TV users get no drag guide.
            if (ChineseCharacterUtility.IsTV() || _isFinish)
            {
                return;
            }

            for (int i = 0; i < _foamColliderTfs.Count; i++)
            {
                // Names ending in "排除" are skipped, so the guide points from the brush to the
                // first foam that still counts.
                var isExtrude = _foamColliderTfs[i].transform.name.EndsWith("排除");
                if (!isExtrude)
                {
                    Facade.SendNotification("guidecmds_show_drag_guide", transform.position,
                        _foamColliderTfs[i].transform.position);
                    return;
                }
            }
        }

        public void InvokeChinese()
        {
            if (_isPlayWordEF)
            {
                return;
            }

            _isPlayWordEF = true;
            ChineseCharacterUtility.CancelInvokeRepeating(_chineseHandler);
            // Runs PlayChineseEF at once and then every 3 seconds until CancelInvokeChinese is
            // called.
            _chineseHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayChineseEF, 0, 3);
        }

        public void CancelInvokeChinese()
        {
            _isPlayWordEF = false;
            ChineseCharacterUtility.CancelInvokeRepeating(_chineseHandler);
        }

        public void PlayChineseEF()
        {
            // Throttles the notification to at most one per second, even if several schedules fire
            // close together.
            if (!_isPlayEF)
            {
                Facade.SendNotification("interactionstepcmds_play_interaction_character");

                _isPlayEF = true;
                ChineseCharacterUtility.Invoke(RefSObject, () => { _isPlayEF = false; }, 1.0f);
            }
        }

        public bool CheckIsFinish()
        {
            // Finished when the list is empty or holds only names ending in "排除". The result is
            // also stored in _isFinish.
            for (int i = 0; i < _foamColliderTfs.Count; i++)
            {
                var isExtrude = _foamColliderTfs[i].transform.name.EndsWith("排除");
                if (!isExtrude)
                {
                    _isFinish = false;
                    return _isFinish;
                }
            }

            _isFinish = true;
            return _isFinish;
        }

        private void InvokeTip(bool isStartPlay = false, float startTime = 5.0f)
        {
            if (_isFinish)
            {
                return;
            }

            // Clears any earlier tip schedule and any playing tip, so only one loop is ever
            // active.
            CancelTip();
            if (isStartPlay)
            {
                // Playing first updates _audioLength. With a 3-second clip and the default
                // 5-second start, tips then repeat every 8 seconds.
                PlayAudioTip();
            }

            // The interval adds the clip length to startTime, so the gap between tips excludes the
            // clip itself.
            _audioTipHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayAudioTip, _audioLength + startTime,
                _audioLength + startTime);
        }

        private void CancelTip()
        {
            if (_audioTipHandler != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_audioTipHandler);
            }

            Audio.Voice.GetInfo("z_0x516b.seg/audio/voice/vxzba005.ogg")?.Stop(false, true);
        }

        private void PlayAudioTip()
        {
            // Stores the clip length so the next InvokeTip spaces its repeats after the voice
            // finishes.
            _audioLength = Audio.Voice.Play("z_0x516b.seg/audio/voice/vxzba005.ogg", false).Length;
        }
    }
}
