/*
 * Drives a draggable spray can that reports its nozzle's screen position to the owning
 * Interaction_0x516bWidget. Init attaches a drag handler, records the rest scale and position, and
 * parks the can 10 units above. InitStep links the owner and calls ShowSpray, which springs the
 * can back into place. Pointer down, drag and up, or the SprayDownOnTV, SprayMoveOnTV and
 * SprayReleaseMoveOnTV calls, scale the can, toggle the mist effect and looping sound, and forward
 * hits and drops to the owner. HideSpray sets _isFinish, which blocks both paths, and slides the
 * can up out of view.
 */
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516b
{
    public class Spray_0x516bWidget : BaseWidget
    {
        public BoxCollider Self_BoxCollider { get; private set; }

        private Transform _sprayTf;
        public GameObject Jet { get; private set; }
        public GameObject DryEF { get; private set; }
        private Camera _eventCam;

        /// <summary>
        /// Rest scale of the first child, the base for the 1.1x pressed scale and the target when
        /// released.
        /// </summary>
        private Vector3 _oriScale;
        /// <summary>
        /// Rest local position captured before Init raises the can; ShowSpray returns to it, while
        /// HideSpray moves relative to wherever the can currently is.
        /// </summary>
        private Vector3 _oriPos;
        private Interaction_0x516bWidget _interaction0X516;
        /// <summary>
        /// True only while a pointer press is active, so a pause releases the can at most once.
        /// </summary>
        private bool _isDown;

        private IAudioPlaybackInfo _audioPlaybackInfo;
        protected Spray_0x516bWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_BoxCollider = transform.GetComponent<BoxCollider>();
            Jet = BaseView.FindObject("新汉字-新字教学-汉字八-喷漆/喷嘴", transform);
            DryEF = BaseView.FindObject("新汉字-新字教学-汉字八-喷漆/喷嘴/喷雾效果", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Skips unsubscribing when the GameObject is already destroyed, since Unity's
            // overloaded == makes a destroyed object compare equal to null.
            if (gameObject == null)
                return;
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        public void OnApplicationPause(object o)
        {
            // On a true argument a held can is released through UpEvent, so the looping sound and
            // mist stop.
            if ((bool)o)
            {
                if (_isFinish)
                    return;

                if (_isDown)
                {
                    _isDown = false;
                    UpEvent();
                }
            }
        }

        public void Init(Camera camera)
        {
            _eventCam = camera;
            _sprayTf = transform.GetChild(0);
            AddWidget<DragEvent3DWidget>(transform).SetDrag(camera,
                OnDown,
                OnDrag,
                OnUp).SetPositionLimit(100, 100, 100, 100, ScreenAdapterType.NULL);
            // The collider stays off until InitStep or the end of the ShowSpray tween enables it,
            // so the parked can cannot be grabbed.
            Self_BoxCollider.enabled = false;
            _oriScale = _sprayTf.localScale;
            _oriPos = transform.localPosition;
            transform.localPosition = _oriPos + Vector3.up * 10;
            _isFinish = false;

            // Integer division gives 1 for any screen at least as wide as tall, using 1366 as the
            // reference width, and 0 otherwise, using 1024. Example: 1920x1080 gives side margins
            // of 100*1920/1366 ≈ 140.6 px and top and bottom margins of 100*1080/768 ≈ 140.6 px. A
            // 1536x2048 screen gives 150 px sides and about 266.7 px top and bottom.
            int cs = Screen.width / Screen.height >= 1 ? 1366 : 1024;
            _limitVector4 = new Vector4(100f * Screen.width / cs, 100f * Screen.width / cs,
                100f * Screen.height / 768, 100f * Screen.height / 768);
        }

        /// <summary>
        /// Pixel margins read by SprayMoveOnTV: x is the left margin, y the right, z the top and w
        /// the bottom.
        /// </summary>
        private Vector4 _limitVector4;

        public void InitStep(Interaction_0x516bWidget widget)
        {
            _interaction0X516 = widget;
            Self_BoxCollider.enabled = true;
            _interaction0X516.OnDown(0);
            ShowSpray();
        }

        #region 手动点击

        private void OnDown(DragEvent3D obj)
        {
            _isDown = true;
            _sprayTf.DOKill();
            // Running scale tweens are killed first so a press during the release tween does not
            // fight it.
            _sprayTf.DOScale(_oriScale * 1.1f, 0.3f).SetLink(gameObject);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            EffectManager.ShowHolders("喷雾效果", DryEF);
            EffectManager.PlayHolders("喷雾效果", DryEF);
            DryEF.transform.ChangeLayer(12);
            // Any earlier loop is stopped before the new looping sound starts, so repeated presses
            // replace rather than stack the sound.
            _audioPlaybackInfo?.Stop(false, true);
            _audioPlaybackInfo = Audio.Sound.Play("z_0x516b.seg/audio/sound/sfxcgxzba03903.ogg", true);
        }

        private void OnDrag(DragEvent3D obj)
        {
            // Forwards the nozzle's screen position rather than the pointer's, so hits follow
            // where the mist comes out.
            Vector2 pos = _eventCam.WorldToScreenPoint(Jet.transform.position);
            _interaction0X516.JetHitMethod(pos);
        }

        private void OnUp(DragEvent3D obj)
        {
            _isDown = false;
            UpEvent();
        }

        private void UpEvent()
        {
            // After HideSpray, nothing more is forwarded to the owner and the effects are left as
            // HideSpray set them.
            if (_isFinish)
                return;
            _sprayTf.DOKill();
            _sprayTf.DOScale(_oriScale, 0.2f).SetLink(_sprayTf.gameObject);
            _interaction0X516.OnDrop(0);
            EffectManager.HideHolders("喷雾效果", DryEF);
            StopLoopAudio();
        }

        #endregion

        public void ShowSpray()
        {
            gameObject.SetActive(true);
            transform.DOKill();
            // OutElastic with 0.02 amplitude and a 0.6 period gives a small overshoot; the
            // collider is enabled only when the move completes.
            transform.DOLocalMove(_oriPos, 0.5f).SetDelay(0.3f).SetLink(gameObject)
                .SetEase(Ease.OutElastic, 0.02f, 0.6f).OnComplete(() =>
                {
                    Self_BoxCollider.enabled = true;
                });
        }


        private bool _isFinish;


        public void HideSpray(TweenCallback action)
        {
            _isFinish = true;
            StopLoopAudio();
            Self_BoxCollider.enabled = false;
            // Closes the player input window if it is open, checking AppCore.UI for null first.
            if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.WndPlayerInput))
            {
                AppCore.UI.Close(UIs.WndPlayerInput);
            }

            transform.DOKill();
            // SetRelative makes this a 10-unit rise from the current position, action runs when it
            // completes, and SetLink ties the tween to the GameObject's lifetime.
            transform.DOLocalMove(Vector3.up * 10f, 0.5f)
                .SetRelative().SetEase(Ease.Linear)
                .SetLink(gameObject).OnComplete(action);
        }

        public void StopLoopAudio()
        {
            _audioPlaybackInfo?.Stop(false, true);
        }

        /// <summary>
        /// It returns early when Init has not yet run or after HideSpray has run.
        /// </summary>
        public void SprayDownOnTV()
        {
            if (_sprayTf == null || _isFinish)
                return;
            _sprayTf.DOKill();
            _sprayTf.DOScale(_oriScale * 1.1f, 0.2f).SetLink(_sprayTf.gameObject);
            // Same scale, mist and sound as OnDown, but without setting _isDown or hiding the
            // guide.
            EffectManager.ShowHolders("喷雾效果", DryEF);
            EffectManager.PlayHolders("喷雾效果", DryEF);
            DryEF.transform.ChangeLayer(12);
            _audioPlaybackInfo?.Stop(false, true);
            _audioPlaybackInfo = Audio.Sound.Play("z_0x516b.seg/audio/sound/sfxcgxzba03903.ogg", true);
        }

        public void SprayMoveOnTV(Vector3 pos)
        {
            if (_isFinish)
                return;

            var limitScreenPos = _eventCam.WorldToScreenPoint(pos);
            // Clamps the projected point inside the margins from Init; on a 1920-wide screen with
            // 140.6 px margins, an x of 1900 becomes 1779.4. The z depth from WorldToScreenPoint
            // is kept, so ScreenToWorldPoint lands at the same distance from the camera.
            if (limitScreenPos.x > Screen.width - _limitVector4.y)
            {
                limitScreenPos.x = Screen.width - _limitVector4.y;
            }
            else if (limitScreenPos.x < _limitVector4.x)
            {
                limitScreenPos.x = _limitVector4.x;
            }

            if (limitScreenPos.y > Screen.height - _limitVector4.z)
            {
                limitScreenPos.y = Screen.height - _limitVector4.z;
            }
            else if (limitScreenPos.y < _limitVector4.w)
            {
                limitScreenPos.y = _limitVector4.w;
            }

            var limitWorldPos = _eventCam.ScreenToWorldPoint(limitScreenPos);
            transform.position = limitWorldPos;

            // Reports the nozzle after the can has moved, as OnDrag does.
            Vector2 pos1 =
                _eventCam.WorldToScreenPoint(Jet.transform.position);
            _interaction0X516.JetHitMethod(pos1);
        }

        public void SprayReleaseMoveOnTV()
        {
            if (_isFinish)
                return;
            // Mirrors UpEvent for this path but leaves _isDown untouched.
            _sprayTf.DOKill();
            _sprayTf.DOScale(_oriScale, 0.2f).SetLink(_sprayTf.gameObject);
            _interaction0X516.OnDrop(0);
            EffectManager.HideHolders("喷雾效果", DryEF);
            StopLoopAudio();
        }
    }
}
