/*
 * Runs a crank-turning game that raises a flag. StartGame moves the camera, starts a hint loop,
 * shows the flag and plays the intro voice. It then starts the guide, which is an arrow animation
 * on touch devices or a click guide on TV. ShowUI binds input once the crank UI has scaled in.
 * Drag events measure the clockwise angle between successive pointer hits around the crank and
 * feed it to FlagControl. At 1080° in total, FinishOperation runs and calls the callback given to
 * Init. Shared flags and stored coroutine ids let down, up and hint timers stop and restart each
 * other.
 */
using System.Collections;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using static ILRuntime.Redstone.ILRSTunnel;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5347
{
    public class GameControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Previous pointer world hit; set in OnDown and updated after every drag event.
        /// </summary>
        private Vector3 _lastPos;
        /// <summary>
        /// Ids are kept so OnDown, OnUp and FinishOperation can remove the read and hint loops
        /// before restarting them.
        /// </summary>
        private CoroutineID _readCor;
        private CoroutineID _guideCor;
        /// <summary>
        /// True while the finger is down; it pauses the arrow animation and switches guidance off.
        /// </summary>
        public bool _isGuideEnd;
        private bool _isDrag;
        private bool _isPlayAudio;
        private float _rotateAngle;
        /// <summary>
        /// Total clockwise degrees turned; 1080, three turns, ends the game.
        /// </summary>
        private float _rotateAngleFull;
        public FlagControl _flagControl;
        private System.Action _finishCallback;
        private GameObject _characterEffect;
        private IAudioPlaybackInfo _rotateAudioInfo;
        /// <summary>
        /// Shared by the drag and TV paths, so FinishOperation is started at most once.
        /// </summary>
        private bool _isOver;

        protected override void Initialize()
        {
            base.Initialize();
            RotateUI.SetActive(false);
            Arrows.SetActive(false);
            GuideFinger.SetActive(false);
            // RotateFingle only animates when this scale is exactly one, so arrows wait for
            // ShowUI's tween to finish.
            RotateUI.transform.localScale = Vector3.zero;
        }

        public void Init(string character, System.Action finishCallback)
        {
            // Must run before StartGame, because StartCor uses _flagControl.
            _flagControl = AddWidget<FlagControl>(FlagObj.transform);
            LoadCharacterEffect(character);
            _finishCallback = finishCallback;
        }

        public void StartGame(Camera camera)
        {
            CurrentScene.Coroutine.Add(RefSObject, StartCor(camera));
        }

        private IEnumerator StartCor(Camera camera)
        {
            Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            yield return Coro.Wait(0.5f);
            // The hint loop starts before the intro voice, so its first GuideUI call comes 4.7 s
            // later.
            _guideCor = CurrentScene.Coroutine.Add(RefSObject, SetBoolsForHint());
            _flagControl.FlagShow();
            yield return Coro.Wait(0.6f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x5347.seg/audio/voice/vxzsheng001.ogg", false).Length);

            if (ChineseCharacterUtility.IsTV())
            {
                StartTVGuide();
            }
            else
            {
                CurrentScene.Coroutine.Add(RefSObject, RotateFingle());
            }
            
            // GuideUI shows the finger only when the arrows are active. On this first call they
            // may not be yet, since RotateFingle turns them on after the UI reaches full scale;
            // the hint loop calls GuideUI again later.
            ShowUI(camera);
            GuideUI();

            // Runs in the same frame as ShowUI, so the audio handle exists before input is bound
            // in ShowUI's 0.3 s tween callback.
            LoadRotateAudio();
        }

        private void LoadCharacterEffect(string character)
        {
            // .Result waits for the load to complete.
            GameObject characterEffectObj = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _characterEffect = GameObject.Instantiate(characterEffectObj, CharacterEffect.transform);
            CharacterEffectWidget characterEffect = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            characterEffect.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffect.SetFaceColor(ColorType.蓝色);
            characterEffect.SetOutLineColor(Color.white);
            characterEffect.SetFaceSoftness(0);
            characterEffect.SetFaceDilate(0.82f);
            characterEffect.SetFaceThickness(0.65f);
            // Kept hidden until Read toggles it during a drag.
            _characterEffect.SetActive(false);
        }

        public void ShowUI(Camera camera)
        {
            if (!RotateUI.activeSelf)
            {
                RotateUI.SetActive(true);
            }
            // Input is bound only when the scale-in completes. TV registers screen-down and
            // TV-enter events; other devices attach a 3D drag handler.
            RotateUI.transform.DOScale(1, 0.3f).SetLink(RotateUI).OnComplete(() =>
            {
                if (ChineseCharacterUtility.IsTV())
                {
                    UI.Show(UIs.FrmScreenDownCheck);
                    AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                    AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
                }
                else
                {
                    DragEvent3DWidget rotateDrag = AddWidget<DragEvent3DWidget>(RotateUI.transform);
                    rotateDrag.SetDrag(camera, OnDown, OnDrag, OnUp);
                    rotateDrag.dragEvent.SetUpdatePositionState(false);
                }
            });
        }

        private void HideGuid()
        {
            Arrows.SetActive(false);
            GuideFinger.SetActive(false);
        }

        private IEnumerator RotateFingle()
        {
            while (true)
            {
                // Ticks every 0.02 s. It turns the arrows 1° per tick and moves the finger to the
                // left arrow's x and y, keeping the finger's own z.
                if (!_isGuideEnd && RotateUI.transform.localScale == Vector3.one)
                {
                    if (!Arrows.activeSelf)
                    {
                        // Arrows are not re-shown once the crank has done three turns.
                        if (_rotateAngleFull < 1080)
                        {
                            Arrows.SetActive(true);
                        }
                    }

                    Arrows.transform.Rotate(new Vector3(0, 0, -1));
                    GuideFinger.transform.position = new Vector3(Arrow_left.transform.position.x,
                        Arrow_left.transform.position.y, GuideFinger.transform.position.z);
                }

                yield return Coro.Wait(0.02f);
            }
        }

        public void GuideUI()
        {
            // While no finger is down, a finger hint is queued only if the arrows are visible;
            // otherwise guidance is hidden.
            if (!_isGuideEnd)
            {
                if (Arrows.activeSelf)
                {
                    CurrentScene.Coroutine.Add(RefSObject, ShowGuidFinger());
                }
            }
            else
            {
                HideGuid();
            }
        }

        private IEnumerator ShowGuidFinger()
        {
            yield return Coro.Wait(0.3f);
            // Checked after the 0.3 s delay, so a press in between cancels the hint.
            if (!_isDrag)
            {
                if (_rotateAngleFull < 1080)
                {
                    if (!ChineseCharacterUtility.IsTV())
                    {
                        GuideFinger.SetActive(true);
                    }
                    // Limits the hint voice to once per hint cycle; SetBoolsForHint clears the
                    // flag every 4.7 s.
                    if (!_isPlayAudio)
                    {
                        PlayVoice();
                        _isPlayAudio = true;  
                    }
                }
            }
        }
        
        public void OnDown(DragEvent3D eventData)
        {
            // Pressing stops the hint loop and restarts the read loop from scratch.
            _isGuideEnd = true;
            _isDrag = true;
            _lastPos = eventData.PointerEventData.pointerCurrentRaycast.worldPosition;
            CurrentScene.Coroutine.Remove(_guideCor);
            CurrentScene.Coroutine.Remove(_readCor);
            _readCor = CurrentScene.Coroutine.Add(RefSObject, Read());
            HideGuid();
        }

        private void LoadRotateAudio()
        {
            if (_rotateAudioInfo == null)
            {
                _rotateAudioInfo = Audio.Sound.Play("z_0x5347.seg/audio/sound/sfxcgxzsheng15903.ogg", true);
                // Started and then paused right away, so OnDrag can resume it with Play; it is
                // only created once.
                _rotateAudioInfo.Pause();
            }
        }

        public void OnDrag(DragEvent3D eventData)
        {
            // OA and OB run from the crank centre to the previous and current pointer hits.
            Vector3 OA = _lastPos - FlagController.transform.position;
            Vector3 OB = eventData.PointerEventData.pointerCurrentRaycast.worldPosition -
                         FlagController.transform.position;
            if (!_rotateAudioInfo.IsPlaying)
            {
                _rotateAudioInfo.Play();
            }
            // The clamp keeps rounding past ±1 from making Acos return NaN. Example: OA (1,0,0)
            // and OB (0,-1,0) give cos 0, an angle of 90°, and cross z = 1·(-1) − 0·0 = −1. That
            // is clockwise, so it counts.
            float cos = Vector3.Dot(OA, OB) / OA.magnitude / OB.magnitude;
            // Turns with cross z ≥ 0 are ignored, but _lastPos still moves on, so turning back
            // never builds up angle.
            if (Vector3.Cross(OA, OB).z < 0 && _rotateAngleFull < 1080)
            {
                _rotateAngle = Mathf.Acos(Mathf.Clamp(cos, -1f, 1f)) * Mathf.Rad2Deg;
                // Not capped, so the step that crosses 1080 is added in full and the total can end
                // a little over 1080.
                _rotateAngleFull += _rotateAngle;
                FlagController.transform.Rotate(new Vector3(0, 0, -_rotateAngle));
                _flagControl.FlagUp(_rotateAngle);
            }
            // The finish check runs after the turn is added, so the drag event that brings the
            // total to 1080 starts FinishOperation. _isOver makes sure it starts only once.
            if (_rotateAngleFull >= 1080 && !_isOver)
            {
                _isOver = true;
                CurrentScene.Coroutine.Add(RefSObject, FinishOperation());
            }
            _lastPos = eventData.PointerEventData.pointerCurrentRaycast.worldPosition;
        }
        
        public void OnUp(DragEvent3D eventData)
        {
            // Releasing pauses the crank sound, clears _isGuideEnd so the arrows resume, stops the
            // read loop and restarts the hint timer.
            _rotateAudioInfo.Pause();
            _isGuideEnd = false;
            CurrentScene.Coroutine.Remove(_readCor);
            CurrentScene.Coroutine.Remove(_guideCor);
            _guideCor = CurrentScene.Coroutine.Add(RefSObject, SetBoolsForHint());
        }

        private IEnumerator FinishOperation()
        {
            // Both loops are removed first, so no hint or pronunciation overlaps the closing
            // voice.
            CurrentScene.Coroutine.Remove(_readCor);
            CurrentScene.Coroutine.Remove(_guideCor);
            _isGuideEnd = false;
            Shadow.SetActive(false);
            RotateUI.transform.DOScale(0, .3f).SetLink(RotateUI);
            // Waits out the closing voice, sends the finish effect and waits 1.5 s. Only then are
            // the flag loop stopped and the callback invoked.
            yield return Coro.Wait(Audio.Voice.Play("z_0x5347.seg/audio/voice/vxzsheng002.ogg", false).Length);
            Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            yield return Coro.Wait(1.5f);
            _flagControl.StopLoopSound();
            _finishCallback();
        }

        /// <summary>
        /// Once a second while held, the effect is switched off then on so its enable-time
        /// behaviour runs again, and the pronunciation is requested.
        /// </summary>
        private IEnumerator Read()
        {
            while (true)
            {
                _characterEffect.SetActive(false);
                _characterEffect.SetActive(true);
                Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
                yield return Coro.Wait(1f);
            }
        }
        
        /// <summary>
        /// Every 4.7 s it re-arms the hint flags and re-evaluates guidance.
        /// </summary>
        private IEnumerator SetBoolsForHint()
        {
            while (true)
            {
                yield return Coro.Wait(4.7f);
                _isDrag = false;
                _isPlayAudio = false;
                GuideUI();
            }
        }

        private void PlayVoice()
        {
            Audio.Voice.Play("z_0x5347.seg/audio/voice/vxzsheng003.ogg", false);
        }
        
        //TV方法START
        
        public void OnTVEnter()
        {
            // Ignores the press once either path has finished.
            if (_isOver)
            {
                return;
            }
            if (ChineseCharacterUtility.IsTV())
            {
                // Set before the tweens start, so repeat presses during the 3 s turn are ignored;
                // _rotateAngleFull is not updated on this path.
                _isOver = true;
                _isGuideEnd = true;
                _isDrag = true;
                CurrentScene.Coroutine.Remove(_guideCor);
                CurrentScene.Coroutine.Remove(_readCor);
                _readCor = CurrentScene.Coroutine.Add(RefSObject, Read());
                HideGuid();
                StopTVGuide();
                _rotateAudioInfo.Play();
                // A three-turn rotation over 3 s that runs alongside FlagControl's 3 s rise; the
                // sequence then stops the sound and runs FinishOperation.
                FlagController.transform.DOLocalRotate(new Vector3(0, 0, -1080), 3, RotateMode.FastBeyond360);
                _flagControl.TVFlagUp();
                DOTween.Sequence().AppendInterval(3).AppendCallback(() =>
                {
                    _rotateAudioInfo.Stop();
                    CurrentScene.Coroutine.Remove(_readCor);
                    CurrentScene.Coroutine.Add(RefSObject, FinishOperation());
                }).SetLink(FlagController).SetLink(_flagControl.gameObject);
            }
        }
        //TV方法end

        private Tween _tvGuideTween;// tv引导动画
        /// <summary>
        /// 开始tv引导动画
        /// </summary>
        private void StartTVGuide()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // The click guide appears once, 5 s after the intro voice; StopTVGuide kills the
                // pending tween and hides any guide already shown.
                _tvGuideTween = DOTween.Sequence().AppendInterval(5).AppendCallback(() =>
                {
                    Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, new Vector3(100, 0, 0), true);
                }).SetLink(gameObject);
            }
        }

        /// <summary>
        /// 停止tv引导动画
        /// </summary>
        private void StopTVGuide()
        {
            _tvGuideTween?.Kill();
            Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            
        }

        public GameObject RotateUI { get; private set; }
        public GameObject FlagController { get; private set; }
        public GameObject Arrows { get; private set; }
        public GameObject Arrow_left { get; private set; }
        public GameObject FlagObj { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject Shadow { get; private set; }
        public GameObject GuideFinger { get; private set; }
        public Transform CameraPoint { get; private set; }

        protected GameControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CharacterEffect = BaseView.FindObject("字体特效", transform);
            RotateUI = BaseView.FindObject("浮想框", transform);
            // All paths are under this transform except CameraPoint, which is looked up under the
            // parent.
            FlagController = BaseView.FindObject("浮想框/转盘/摇杆", transform);
            Arrows = BaseView.FindObject("浮想框/旋转箭头", transform);
            Arrow_left = BaseView.FindObject("浮想框/旋转箭头/旋转箭头-左", transform);
            FlagObj = BaseView.FindObject("汉字新字教学@国旗_NOani_0", transform);
            GuideFinger = BaseView.FindObject("引导_手指", transform);
            Shadow = BaseView.FindObject("[实时相机投影]", transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform.parent).transform;
        }
    }
}
