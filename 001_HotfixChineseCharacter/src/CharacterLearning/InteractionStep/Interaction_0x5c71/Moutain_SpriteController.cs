/*
 * Controls a draggable sprite that moves only along x and repeatedly fires a parry shot. It works
 * in two phases: a guidance phase, in which the sprite can only be pushed left until it reaches
 * guidanceMinX, and a free phase, in which holding the drag keeps the parry loop running.
 * InitFinder must run before Init, which binds TV remote buttons, creates a drag event that starts
 * disabled, stores the owner's callbacks and loads the character effect. The owner enables input
 * with SetDragEnable and stops everything with Over. Results flow back only through the stored
 * callbacks and the isLine flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Hotfix;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;
using static XPI.Res;
using Object = UnityEngine.Object;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71 {
    public class Moutain_SpriteController : BaseWidgetWithSObject {
        /// <summary>
        /// Reset to false by SetOri at the start of each shot and read right after
        /// _checkPosCallBack returns. Setting it to true before then, for example inside that
        /// callback, takes the short branch that calls _parryCallBack.
        /// </summary>
        public bool isLine;

        /// <summary>
        /// Delay between the parry animation and the shot. Each loop lasts this plus time; with
        /// time at 0.9 s, the loop period is waitToShotTime + 0.9 s.
        /// </summary>
        public float   waitToShotTime;
        
        public   float time = 0.9f;
        
        [UnityEngine.Header("----到达第一个点的时间和位置")]
        public   float   tempTime = 0.1f;
        public   float   tempY    = 2.5f;

        [UnityEngine.Header("----到达最后位置和时间")]
        public   float finalY    = 5.3f;
        public   float finalTime = 0.55f;

        [UnityEngine.Header("----放大缩小的时间")]
        [UnityEngine.Header("----限制拖动")]
        public   float guidanceMinX  = 0.18f;
        public   float tempScaleTime = 0.2f;
        
        private bool _isTv;

        private bool  _isDraging;
        /// <summary>
        /// Allowed x range after guidance is -2 to 2; the TV tween speeds are also derived from it.
        /// </summary>
        private float _minx = -2f;
        private float _maxx = 2f;

        private Transform _thisTrans;

        private Camera                    _cam;
        private Plane                     _dragPlane;
        /// <summary>
        /// Upper bound on x during guidance. It starts at _maxx and follows the sprite, so the
        /// sprite can only move left.
        /// </summary>
        private float                     _lastX;
        /// <summary>
        /// Starts true and is cleared only inside ParryCoroutine's delayed callback, after the
        /// first shot.
        /// </summary>
        private bool                      _isGuidance = true;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _audioCor;
        /// <summary>
        /// Null whenever no parry loop is running; OnDown uses this to avoid starting a second
        /// loop.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _parryCor;
        private UnityEngine.EventSystems.PointerEventData _tempData;

        private Action             _hintFinishCallBack;
        private Action             _parryCallBack;
        private Action<Transform, bool> _checkPosCallBack;
        private Action             _guidanceCallBack;
        private Action             _downCallBack;
        private Action             _upCallBack;

        private DragEvent3D _event3D;

        /// <summary>
        /// Gates remote input: cleared when guidance ends and by Over, set again when the free
        /// phase begins or by SetDragEnable.
        /// </summary>
        private bool _canPressTVButton;
        
        /// <summary>
        /// The sprite's parent. The tail is moved under it while flying so it no longer follows the
        /// sprite's x.
        /// </summary>
        public Transform TempTrans { get; private set; }

        public GameObject HitBackEffect { get; private set; }
        public Transform  HitBackTail   { get; private set; }

        public Animator Anim { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        public void Init(string character, Action hintFinishCallBack, Action parryCallBack,
                         Action<Transform, bool> checkPosCallBack, Action guidanceCallBack, Action downCallBack, Action upCallBack) {
            _lastX = _maxx;
            _thisTrans = transform;
            _thisTrans.DOScale(1, 0.4f).SetLink(gameObject);
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            // Depends on InitFinder having run, because _thisTrans and the found objects must
            // already be set.
            _dragPlane = new Plane(Vector3.up, _thisTrans.position);
            _isTv = ChineseCharacterUtility.IsTV();
            if (_isTv) {
                BindTVButton();
                _canPressTVButton = false;
            }

            // The drag event stays disabled until SetDragEnable or the end of the first parry
            // enables it.
            _event3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam, OnDown, OnDrag, OnUp);
            _event3D.enabled = false;
            _hintFinishCallBack = hintFinishCallBack;
            _parryCallBack      = parryCallBack;
            _checkPosCallBack      = checkPosCallBack;
            _guidanceCallBack   = guidanceCallBack;
            _downCallBack       = downCallBack;
            _upCallBack       = upCallBack;
            LoadCharacterEffect(character);
        }

        private void OnPressTVButton(object buttonObject) {
            if (!_canPressTVButton) return;
            RemoteControlButton RemoteControlButton = (RemoteControlButton) buttonObject;
            // OnDown(null) is called first so a held button acts like the start of a drag and runs
            // the same callbacks.
            OnDown(null);
            if (RemoteControlButton == RemoteControlButton.Left) {
                // The duration scales with the distance, so speed is constant: the full 4-unit
                // range takes 3 s. For example, from x = 0 the move to -2 takes (0 + 2) / 4 * 3 =
                // 1.5 s.
                var time = (_thisTrans.position.x - _minx) / (_maxx - _minx) * 3;
                _thisTrans.DOMoveX(_minx, time).SetLink(gameObject).SetEase(Ease.Linear).OnUpdate(CheckPos);
            }

            if (RemoteControlButton == RemoteControlButton.Right) {
                var time = (_maxx - _thisTrans.position.x) / (_maxx - _minx) * 3;
                _thisTrans.DOMoveX(_maxx, time).SetLink(gameObject).SetEase(Ease.Linear).OnUpdate(CheckPos);
            }
            if(_isGuidance)
                PlayMove();
        }

        private void CheckPos() {
            // Only stops TV tweens during guidance, within 0.1 of guidanceMinX, and then hands
            // control back through _guidanceCallBack.
            if (_isGuidance && Mathf.Abs(_thisTrans.position.x - guidanceMinX) < 0.1f) {
                _thisTrans.DOKill();
                _isDraging = false;
                PlayIdle();
                _canPressTVButton = false;
                _guidanceCallBack?.Invoke();
            }
        }

        private void OnReleaseTVButton(object buttonObject) {
            if (!_canPressTVButton) return;
            // Kills the remote tween so the sprite stops where the button was released.
            _thisTrans.DOKill();
            OnUp(null);
        }

        public void FindOutside(Transform outParent) {
        }

        /// <summary>
        /// The container is activated while the prefab loads and deactivated once the effect is
        /// configured. ShowCharacterEffect later re-activates it to play it.
        /// </summary>
        private async void LoadCharacterEffect(string character) {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");

            CharacterEffect.SetActive(true);
            var handle = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // A null handle or a disposed widget skips the setup, since the load is awaited and
            // can finish after disposal.
            if (handle != null && !IsDisposed) {
                var effect               = Object.Instantiate(handle.Result, CharacterEffect.transform);
                var characterEffectWidget = AddWidget<CharacterEffectWidget>(effect.transform);
                characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
                characterEffectWidget.SetFaceColor(ColorType.红色);
                characterEffectWidget.SetOutLineColor(Color.white);
                CharacterEffect.SetActive(false);
            }
        }

        public void OnDown(DragEvent3D eventData) {
            _isDraging = true;
            // In guidance, a press only reports the hint as done. Afterwards, it starts the parry
            // loop unless one is already running.
            if (_isGuidance) {
                _hintFinishCallBack?.Invoke();
            } else {
                if (_parryCor == null) {
                    _parryCor = ChineseCharacterUtility.StartCor(RefSObject, ParryCoroutine());
                }
            }

            _downCallBack?.Invoke();
        }

        public void OnUp(DragEvent3D eventData) {
            // Idle is played here only during guidance. After guidance, the loop's delayed
            // callback plays idle once dragging has stopped.
            if(_isGuidance) {
                PlayIdle();
            }
            _isDraging = false;
            _upCallBack?.Invoke();
        }

        public void OnDrag(DragEvent3D eventData) {
            if (!_isGuidance) {
                var m = 0.055f;
                var n = -1.54f;
                // Clamps the transform's current x and pins y and z to fixed values, so the sprite
                // stays on one line.
                var x = Mathf.Clamp(_thisTrans.position.x, _minx, _maxx);
                _thisTrans.position = new Vector3(x, m, n);
            }
            else {
                var m = 0.055f;
                var n = -1.54f;
                // Example: with _lastX = 2, a drag to 1.0 stays at 1.0 and becomes the new bound.
                // A later drag back to 1.5 is clamped to 1.0.
                var x = Mathf.Clamp(_thisTrans.position.x, guidanceMinX, _lastX);
                _thisTrans.position = new Vector3(x, m, n);
                _lastX              = _thisTrans.position.x;
                // Reaching within 0.1 of guidanceMinX (for example x = 0.25) disables the drag and
                // ends guidance through the callback.
                if (Mathf.Abs(x - guidanceMinX) < 0.1f) {
                    _event3D.enabled = false;
                    _guidanceCallBack?.Invoke();
                }
                else {
                    PlayMove();
                }
            }
            
        }

        public void GuidanceParry() {
            // Only forwards to the owner's parry callback; starting the shot is left to whoever
            // handles it.
            _parryCallBack?.Invoke();
        }

        public void Parry() {
            // Overwrites _parryCor without checking it, unlike OnDown.
            _parryCor = ChineseCharacterUtility.StartCor(RefSObject, ParryCoroutine());
        }

        private IEnumerator ParryCoroutine() {
            PlayParry();
            Audio.Sound.Play("z_0x5c71.seg/audio/sound/sfxcgxzshan07505.ogg");
            // Hiding and then showing the holders restarts the charge effect for this shot.
            App.Main.EffectManager.HideHolders("蓄力", gameObject);
            App.Main.EffectManager.ShowHolders("蓄力", gameObject);
            yield return Coro.Wait(waitToShotTime);
            Audio.Sound.Play("z_0x5c71.seg/audio/sound/sfxcgxzshan07503.ogg");
            // Runs `time` seconds after the shot. The first run ends guidance and enables drag
            // (and TV input). Each run then either restarts the loop if the sprite is still held,
            // or clears _parryCor and plays idle.
            ChineseCharacterUtility.Invoke(RefSObject, time, () => {
                if (_isGuidance) {
                    _isGuidance = false;
                    if (_isTv) {
                        _canPressTVButton = true;
                    }
                    _event3D.enabled    = true;
                }

                if (_isDraging) {
                    _parryCor = ChineseCharacterUtility.StartCor(RefSObject, ParryCoroutine());
                }
                else {
                    _parryCor = null;
                    PlayIdle();
                }
            });

            // The tail is put back at its start under the sprite, and the effect's z scale set to
            // 0, before this shot's animation.
            SetOri();
            ChineseCharacterUtility.StartCor(RefSObject, ShowCharacterEffect(null));

            App.Main.EffectManager.HideHolders("蓄力", gameObject);
            App.Main.EffectManager.ShowHolders("蓄力", gameObject);


            App.Main.EffectManager.ShowHolders("弹反", HitBackEffect);

            HitBackEffect.SetActive(true);
            // Grows from the z scale of 0 set by SetOri to 0.4 over tempScaleTime.
            HitBackEffect.transform.DOScaleZ(0.4f, tempScaleTime).SetEase(Ease.Linear).SetLink(HitBackEffect);
            yield return Coro.Wait(tempScaleTime);
            // Moved under the parent so the shot keeps flying straight even if the sprite moves.
            HitBackTail.transform.SetParent(TempTrans);
                            
            HitBackTail.transform.DOLocalMoveY(tempY, tempTime).SetEase(Ease.Linear).SetLink(HitBackTail.gameObject);
            yield return Coro.Wait(tempTime);
            // With the defaults, this check runs 0.2 + 0.1 = 0.3 s after the shot. The long branch
            // ends at 0.85 s, inside the 0.9 s before the next loop starts.
            _checkPosCallBack?.Invoke(HitBackTail, true);
            
                if (isLine) {
                    _parryCallBack?.Invoke();
                    HitBackEffect.SetActive(false);
                }
                else {
                    HitBackTail.transform.DOLocalMoveY(finalY, finalTime).SetEase(Ease.Linear).SetLink(HitBackTail.gameObject);
                    yield return Coro.Wait(finalTime);

                    HitBackEffect.SetActive(false);
                }
        }




        private void SetOri() {
            HitBackTail.transform.SetParent(transform);
            HitBackTail.transform.localPosition = new Vector3(0f, 1.69f, 0);
            HitBackEffect.transform.localScale  = new Vector3(1, 1, 0);
            HitBackTail.transform.localScale    = Vector3.one;
            isLine = false;
        }

        private IEnumerator ShowCharacterEffect(Action callBack) {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            // Placed 0.5 above the sprite. It is turned off and on so the effect restarts even if
            // it is already active.
            CharacterEffect.transform.position = transform.position + new Vector3(0, 0.5f, 0);
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
            yield return Coro.Wait(1.2f);
            callBack?.Invoke();
        }

        public void Over() {
            // Stops the parry loop, disables drag and remote input, and clears the dragging flag,
            // so any callback already pending sees the sprite as released.
            ChineseCharacterUtility.RemoveCor(_parryCor);
            _event3D.enabled = false;
            if (_isTv) {
                OnReleaseTVButton(null);
                _canPressTVButton = false;
            }
            _isDraging       = false;
        }

        public void SetDragEnable() {
            if (null != _event3D) {
                _event3D.enabled = true;
            }
            if(_isTv)
                _canPressTVButton = true;
        }

        public void PlayParry() {
            // Clears any pending Move and Idle triggers, so they cannot fire after the parry
            // animation starts.
            Anim.ResetTrigger("Move");
            Anim.ResetTrigger("Idle");
            Anim.SetTrigger("Parry");
        }

        public void PlayIdle() {
            Anim.ResetTrigger("Move");
            Anim.SetTrigger("Idle");
        }

        public void PlayMove() {
            Anim.SetTrigger("Move");
        }

        private void BindTVButton() {
            RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
        }

        private void UnBindTVButton() {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
        }

        protected override void OnDispose() {
            base.OnDispose();
            // Calls Remove on both handlers whether or not the TV buttons were bound in Init.
            UnBindTVButton();
        }

        protected Moutain_SpriteController(Transform transform) : base(transform) { }
        protected override void InitFinder() {
            base.InitFinder();
            // The parent becomes TempTrans, the tail's temporary parent during each shot.
            TempTrans = transform.parent;
            HitBackEffect = BaseView.FindObject("弹返尾部节点/弹反", transform);
            HitBackTail = BaseView.FindObject("弹返尾部节点", transform).transform;
            Anim = BaseView.FindObject("汉字新字教学@小精灵_NOani_0", transform).GetComponent<Animator>();
            CharacterEffect = BaseView.FindObject("汉字新字教学@小精灵_NOani_0/字特效", transform);
        }
    }
}
