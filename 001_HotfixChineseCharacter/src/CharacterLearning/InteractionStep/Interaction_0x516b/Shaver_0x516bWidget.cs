/*
 * A shaver tool that is dragged over a scene to clear objects held in two collider lists, one for
 * foam and one for bread. Each drag step casts a ray through the screen point of CutHitPos. Hit
 * objects with matching names are disabled and dropped, and a repeating character notification
 * stays on while any matching or work-area object is under it. Init(camera) must run before
 * InitStep(lists), which brings the shaver in. The release that finds both lists empty finishes
 * the step, hides the shaver and sends the next-step notification. The ShaverDownOnTV,
 * ShaverMoveOnTV and ShaverReleaseMoveOnTV methods mirror the touch path, with clamped movement.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using UnityEngine.UI;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516b
{
    public class Shaver_0x516bWidget : BaseWidgetWithSObject
    {
        public BoxCollider Self_BoxCollider { get; private set; }
        public GameObject CutHitPos { get; private set; }

        private Transform _shaverTf;
        private Vector3 _oriScale;
        private Vector3 _oriPos;
        /// <summary>
        /// InitStep stores the caller's list objects, not copies, so CutDown's removals also change
        /// the caller's lists.
        /// </summary>
        private List<BoxCollider> _foamColliderTfs;
        private List<BoxCollider> _breadColliderTfs;
        private Camera _eventCam;
        private bool _isDown = false;
        private List<Transform> _hitTrans;
        /// <summary>
        /// Screen-pixel margins: x left, y right, z top, w bottom, as ShaverMoveOnTV uses them.
        /// </summary>
        private Vector4 _limitVector4;
        private List<ITimeHandler> _chineseHandler = new List<ITimeHandler>();
        private bool _isFinish = false;
        /// <summary>
        /// Starts at 2 and is replaced by each played tip clip's length; InvokeTip uses it to space
        /// the repeats.
        /// </summary>
        private float _audioLength = 2f;
        private bool _isHitBreads;
        private bool _isPlayCutEF;
        private bool _isPlayEF;
        private bool _isPlayWordEF;
        private List<ITimeHandler> _audioTipHandler;

        protected Shaver_0x516bWidget(Transform transform) : base(transform)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Self_BoxCollider = transform.GetComponent<BoxCollider>();
            CutHitPos = BaseView.FindObject("CutHitPos", transform);
        }
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnDisableEvent(StopLoopAudio);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            _hitTrans = new List<Transform>();
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            if (null == gameObject)
            {
                return;
            }
            gameObject.UnHandleOnDisableEvent(StopLoopAudio);
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }
        /// <summary>
        /// The argument is the pause flag. Pausing during a press runs the release path, which
        /// stops the loop sound and effects and restarts the tip.
        /// </summary>
        public void OnApplicationPause(object o)
        {
            if ((bool)o)
            {
                //暂停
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
        public void Init(Camera camera)
        {
            _eventCam = camera;
            _shaverTf = transform.GetChild(0);
            this.AddWidget<DragEvent3DWidget>(transform).
                    SetDrag(camera, OnDown, OnDrag, OnUp).SetPositionLimit(100, 100, 100, 100, default(ScreenAdapterType));
            // The collider stays off until InitStep, and ShowShaver turns it back on after the
            // shaver lands.
            Self_BoxCollider.enabled = false;
            _oriScale = _shaverTf.localScale;
            _oriPos = transform.localPosition;
            // Starts 10 units above its rest position; ShowShaver animates it down to _oriPos.
            transform.localPosition = _oriPos + Vector3.up * 10;
            _isFinish = false;
            // Screen.width / Screen.height is integer division, so landscape gives 1 and picks
            // 1366, while portrait gives 0 and picks 1024. At 1920x1080: x and y are 100*1920/1366
            // ≈ 140.6 px, and z and w are 100*1080/768 ≈ 140.6 px.
            int siz = Screen.width / Screen.height >= 1 ? 1366 : 1024;
            _limitVector4 = new Vector4(100f * Screen.width / siz, 100f * Screen.width / siz, 100f * Screen.height / 768f, 100f * Screen.height / 768f);
        }

        public void InitStep(List<BoxCollider> foamColliderTfs, List<BoxCollider> breadColliderTfs)
        {
            Self_BoxCollider.enabled = true;
            _foamColliderTfs = foamColliderTfs;
            _breadColliderTfs = breadColliderTfs;
            ShowShaver();
        }
        private void OnDown(DragEvent3D obj)
        {
            _isDown = true;
            // Kills any running scale tween, such as the shrink from a release, before growing to
            // 1.1 times the original scale.
            _shaverTf.DOKill();
            _shaverTf.DOScale(_oriScale * 1.1f, 0.3f).SetLink(gameObject);
            CancelTip();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            Audio.Sound.Play("z_0x516b.seg/audio/sound/sfxcgxzba03902.ogg", true);
        }
        private void OnDrag(DragEvent3D obj)
        {
            MoveCheck();
        }
        private void MoveCheck()
        {
            // Dropping the depth leaves only the screen point, so the ray goes from the camera
            // through where CutHitPos appears.
            var pos = (Vector2)_eventCam.WorldToScreenPoint(CutHitPos.transform.position);
            var rays = Physics.RaycastAll(_eventCam.ScreenPointToRay(pos));
            _hitTrans.Clear();
            var isFoam = false;
            foreach (var ray in rays)
            {
                // Objects matching the first two names are collected for cutting. The third name
                // only keeps the character notification running and is never cut.
                if (ray.transform.name.Contains("泡沫球") || ray.transform.name.Contains("胡子"))
                {
                    _hitTrans.Add(ray.transform);
                    isFoam = true;
                }
                else if (ray.transform.name.Contains("操作区域"))
                {
                    isFoam = true;
                }
            }
            if (isFoam)
            {
                InvokeChinese();
            }
            else
            {
                CancelInvokeChinese();
            }

            if (_hitTrans.Count > 0)
            {
                for (int i = 0; i < _hitTrans.Count; i++)
                {
                    // CutDown disables the collider, so RaycastAll no longer hits it and each
                    // object is cut only once.
                    CutDown(_hitTrans[i].transform.GetComponent<BoxCollider>());
                    _isHitBreads = true;
                    // Called for every hit, but the _isPlayCutEF guard inside means only the first
                    // call starts the effect loop.
                    PlayCutBreadsEF();
                }
            }
            else
            {
                _isHitBreads = false;
            }
        }
        private void OnUp(DragEvent3D obj)
        {
            _isDown = false;
            UpEvent();
        }

        private void UpEvent()
        {
            // Once finished, later releases do nothing, so the tip and guide never restart.
            if (_isFinish)
            {
                return;
            }

            InvokeTip();
            StopLoopAudio();
            _isHitBreads = false;
            EffectManager.HideHolders("剃胡子特效", _shaverTf.gameObject);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            CancelInvokeChinese();
            // Completion is checked only on release, even if the last object was cut mid-drag.
            if (_foamColliderTfs.Count == 0 && _breadColliderTfs.Count == 0)
            {
                _isFinish = true;
                HideShaver();
                return;
            }
            transform.DOKill();
            _shaverTf.DOKill();
            _shaverTf.DOScale(_oriScale, 0.3f).SetLink(gameObject).OnComplete(ShowGuide);
        }

        private void PlayCutBreadsEF()
        {
            // A self-rescheduling loop: it plays the effect, then checks again after 0.4 s. If the
            // shaver is still hitting something, it plays again; otherwise it stops. For example,
            // a hit lasting 1 s plays at 0, 0.4 and 0.8 s, then stops at 1.2 s.
            if (_isHitBreads && !_isPlayCutEF)
            {
                _isPlayCutEF = true;
                EffectManager.PlayHolders("剃胡子特效", _shaverTf.gameObject);
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _isPlayCutEF = false;
                    if (!_isHitBreads)
                    {
                        StopPlayCutBreadsEF();
                    }
                    else
                    {
                        PlayCutBreadsEF();
                    }
                }, 0.4f);
            }
        }

        private void StopPlayCutBreadsEF()
        {
            _isPlayCutEF = false;
            EffectManager.StopHolders("剃胡子特效", _shaverTf.gameObject);
        }

        public void CutDown(BoxCollider collider)
        {
            // The collider is disabled first so the next raycast skips it while it falls.
            collider.enabled = false;
            // Guarded removal from both lists means a collider in neither list is still dropped.
            // List.Remove drops only the first copy of a duplicate.
            if (_foamColliderTfs.Contains(collider))
            {
                _foamColliderTfs.Remove(collider);
            }
            if (_breadColliderTfs.Contains(collider))
            {
                _breadColliderTfs.Remove(collider);
            }
            // Falls 3 units down from its current y over 3 s, speeding up, then deactivates.
            // SetLink ties the tween to the collider's object.
            collider.transform.DOMoveY(-3, 3).SetRelative().SetEase(Ease.InQuad).SetLink(collider.gameObject).OnComplete(() =>
           {
               collider.gameObject.SetActive(false);
           });
        }

        public void ShowShaver()
        {
            gameObject.SetActive(true);
            transform.DOKill();
            // After a 0.3 s delay, it springs down to the rest position over 0.5 s. It then
            // enables the collider, plays the tip at once, schedules repeats and shows the guide.
            transform.DOLocalMove(_oriPos, 0.5f).SetEase(Ease.OutElastic, 0.02f, 0.6f).
            SetDelay(0.3f).
            SetLink(gameObject).
            OnComplete(() =>
            {
                Self_BoxCollider.enabled = true;
                InvokeTip(true);
                ShowGuide();
            });
        }

        public void HideShaver()
        {
            CancelTip();
            Self_BoxCollider.enabled = false;
            transform.DOKill();
            // Moves 10 units up, back to the starting offset, before sending the notification that
            // enters the next step.
            transform.DOLocalMove(Vector3.up * 10, 0.5f).SetRelative().SetEase(Ease.Linear).
            SetLink(gameObject).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("interaction_0x516bcmds_enter_to_dye_step");
            });
        }
        public void StopLoopAudio()
        {
            Audio.Sound.GetInfo("z_0x516b.seg/audio/sound/sfxcgxzba03902.ogg")?.Stop(false, true);
        }

        private void ShowGuide()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }
            if (_foamColliderTfs.Count == 0 && _breadColliderTfs.Count == 0)
            {
                return;
            }
            // Bread targets come before foam. The guide always points from the shaver to the first
            // remaining entry, and the earlier empty check makes this index safe.
            var endPos = _breadColliderTfs.Count > 0 ? _breadColliderTfs[0].transform.position : _foamColliderTfs[0].transform.position;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", transform.position, endPos);
        }

        public void InvokeChinese()
        {
            // The flag keeps repeated drag frames from restarting the schedule. Only
            // CancelInvokeChinese clears it.
            if (_isPlayWordEF)
            {
                return;
            }
            _isPlayWordEF = true;
            ChineseCharacterUtility.CancelInvokeRepeating(_chineseHandler);
            _chineseHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayChineseEF, 0, 3, 0);
        }
        public void CancelInvokeChinese()
        {
            _isPlayWordEF = false;
            ChineseCharacterUtility.CancelInvokeRepeating(_chineseHandler);
        }
        public void PlayChineseEF()
        {
            // Throttled so the notification fires at most once per second, however often the
            // repeating schedule calls it.
            if (!_isPlayEF)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                _isPlayEF = true;
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _isPlayEF = false;
                }, 1);
            }
        }

        private void InvokeTip(bool isStartPlay = false, float startTime = 5)
        {
            // Any earlier schedule and tip voice are cleared first, so only one tip schedule
            // exists at a time.
            CancelTip();
            if (isStartPlay)
            {
                PlayAudioTip();
            }
            // The delay and period are both _audioLength + startTime. With the default 2 s that is
            // 7 s; when isStartPlay has just played a 3 s clip, it is 8 s.
            _audioTipHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayAudioTip, _audioLength + startTime, _audioLength + startTime, 0);
        }

        private void CancelTip()
        {
            // The handler is null until InvokeTip first runs.
            if (_audioTipHandler != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_audioTipHandler);
            }
            Audio.Voice.GetInfo("z_0x516b.seg/audio/voice/vxzba001.ogg")?.Stop(false, true);
        }

        private void PlayAudioTip()
        {
            _audioLength = Audio.Voice.Play("z_0x516b.seg/audio/voice/vxzba001.ogg", false).Length;
        }

        public void ShaverReleaseMoveOnTV()
        {
            UpEvent();
        }
        public void ShaverMoveOnTV(Vector3 pos)
        {
            if (_isFinish)
            {
                return;
            }

            var posOnScreen = _eventCam.WorldToScreenPoint(pos);
            // Keeps the screen point inside the margins. At 1920 px wide, x is clamped to roughly
            // 140.6 through 1779.4.
            if (posOnScreen.x > Screen.width - _limitVector4.y)
            {
                posOnScreen.x = Screen.width - _limitVector4.y;
            }
            else if (posOnScreen.x < _limitVector4.x)
            {
                posOnScreen.x = _limitVector4.x;
            }

            if (posOnScreen.y > Screen.height - _limitVector4.z)
            {
                posOnScreen.y = Screen.height - _limitVector4.z;
            }
            else if (posOnScreen.y < _limitVector4.w)
            {
                posOnScreen.y = _limitVector4.w;
            }
            // The z from WorldToScreenPoint is kept, so the point converts back at the same depth.
            // The world z is then reset to the resting z.
            var tarPos = _eventCam.ScreenToWorldPoint(posOnScreen);
            tarPos.z = _oriPos.z;
            transform.position = tarPos;
            MoveCheck();
        }

        public void ShaverDownOnTV()
        {
            if (_isFinish)
            {
                return;
            }

            if (_shaverTf == null)
            {
                return;
            }
            _shaverTf.DOKill();
            _shaverTf.DOScale(_oriScale * 1.1f, 0.3f).SetLink(gameObject);
            CancelTip();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            // Starts the loop sound only when GetInfo finds nothing for that clip, so repeated
            // presses don't start a second copy.
            if (Audio.Sound.GetInfo("z_0x516b.seg/audio/sound/sfxcgxzba03902.ogg") == null)
            {
                Audio.Sound.Play("z_0x516b.seg/audio/sound/sfxcgxzba03902.ogg", true);
            }
        }
    }
}
