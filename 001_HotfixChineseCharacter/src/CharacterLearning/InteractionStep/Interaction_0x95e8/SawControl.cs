/*
 * Drives the saw prop of the door-sawing interaction. It scales the saw in and out, tweens it
 * between cut positions, and plays its animation, wood-chip particles and layered sounds. It also
 * slides the blocks that cover the cut mark. Input comes either from a 3D drag widget or, on TV,
 * from the player-input widget's move button. Both paths set _isDowned on press, filter motion by
 * directioan and pass screen positions to the callbacks given to Init. Init must run before
 * SetInteractable or any hint, because SetInteractable relies on the input set up there.
 */
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    /// <summary>
    /// 电锯控件
    /// </summary>
    public class SawControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// 电锯
        /// </summary>
        public Transform Saw { get; private set; }
        /// <summary>
        /// 电锯动画
        /// </summary>
        public Animator Anim { get; private set; }
        /// <summary>
        /// 电锯特效
        /// </summary>
        public ParticleSystem Effect { get; private set; }
        /// <summary>
        /// 拖拽监听
        /// </summary>
        public DragEvent3D dragEvent;
        /// <summary>
        /// 拖拽方向
        /// </summary>
        public DragDirection directioan;
        /// <summary>
        /// 锯木块
        /// </summary>
        public Transform[] blockTrans;
        /// <summary>
        /// 锯木块边界
        /// </summary>
        public Vector2[] blockStartEndEnd;
        /// <summary>
        /// 切割线
        /// </summary>
        public GameObject CutLine { get; private set; }
        private Vector2 _downPos;
        private float _oriScale;
        private Action<Vector2> _onDown;
        private Action<Vector2> _onDrag;
        private Action _onUp;
        /// <summary>
        /// 拖拽指引
        /// </summary>
        private bool _isShowGuide;
        /// <summary>
        /// Handle of the running hint coroutine; it is removed before a new one starts, so only one
        /// hint loop is tracked.
        /// </summary>
        private ILRSCoroutine.CoroutineID _hintCor;
        /// <summary>
        /// 触摸信息
        /// </summary>
        private PointerEventData _eventData;
        /// <summary>
        /// True between a press and its release; drag and TV hold updates are ignored while it is
        /// false, and it decides whether release plays the stop sound.
        /// </summary>
        private bool _isDowned;
        /// <summary>
        /// 电锯启动音效
        /// </summary>
        private IAudioPlaybackInfo _startSound;
        /// <summary>
        /// 电锯运行音效
        /// </summary>
        private IAudioPlaybackInfo _sawingSound;
        /// <summary>
        /// 电锯运行音效播放配置
        /// </summary>
        private PlayOptions _sawingSoundOption;
        private bool _isTv;
        private Camera _cam;
        private Camera _uiCam;
        /// <summary>
        /// Simulated screen position for TV input: reset to zero on press and advanced by the move
        /// direction on each hold update.
        /// </summary>
        private Vector2 _screenPos;
        /// <summary>
        /// Handle of the coroutine that starts the looping saw sound; StopSawSound removes it.
        /// </summary>
        private ILRSCoroutine.CoroutineID _soundCor;
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;
        protected SawControl(Transform transform) : base(transform)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // The widget's own transform is the saw; all positions and tweens below act on it.
            Saw = transform;

            Anim = BaseView.FindObject("汉字新字教学@小电锯_NOani_0", transform)
                .GetComponent<Animator>();

        }

        public void FindOutside(Transform outParent)
        {
            CutLine = BaseView.FindObject("门/门缩放/锯门锁/新字教学-第6课道具-锯掉的木块/第6课道具-门-木块锯痕", outParent);
        }
        protected override void Initialize()
        {
            base.Initialize();
            // Keeps the authored scale so Show can tween back to it, then collapses the saw to
            // zero so it stays invisible until Show.
            _oriScale = Saw.localScale.x;
            Saw.localScale = Vector3.zero;
            // Looping playback with fade settings, used by PlaySawSound for the running sound.
            _sawingSoundOption = new PlayOptions()
            {
                FadeOptions = new FadeOptions(0.2f, 0.2f, 1f),
                Loop = true
            };

            _isTv = ChineseCharacterUtility.IsTV();
        }
        public void Init(Camera cam, Action<Vector2> onDown, Action<Vector2> onDrag, Action onUp)
        {
            // Per-block values for SetBlockRate: x is the start and y the end coordinate along
            // that block's moving axis.
            blockStartEndEnd = new Vector2[]
            {
                new Vector2(0,-1.1f),
                new Vector2(0.39f, -5.2f),
                new Vector2(0.063f, 0.915f)
            };
            // TV builds listen to the player-input widget; other builds attach a drag widget with
            // its own position updating switched off.
            if (_isTv)
            {
                AddTVInput();
            }
            else
            {
                dragEvent = this.AddWidget<DragEvent3DWidget>(transform).SetDrag(cam, OnDown, OnDrag, OnUp);
                dragEvent.SetUpdatePositionState(false);
            }
            // Input starts disabled; the step enables it once the saw has reached its cut start.
            SetInteractable(false);
            _onDown = onDown;
            _onDrag = onDrag;
            _onUp = onUp;


            //加载木屑特效
            EffectHolder effectHolder = BaseView.FindObject("汉字新字教学@小电锯_NOani_0/小电锯_1/小电锯_2/小电锯_3/小电锯_4/小电锯_5/木屑特效", transform)
                .GetComponent<EffectHolder>();
            // The holder stays hidden while its effect loads asynchronously; CheckEffect finds the
            // loaded particle system later and reactivates the holder.
            effectHolder.gameObject.SetActive(false);
            EffectManager.LoadAsync(effectHolder.Address, effectHolder.transform, default);
        }
        public void InitSawState(Vector3 pos, Vector3 rot)
        {
            Saw.localPosition = pos;
            Saw.localEulerAngles = rot;
        }
        public void Show()
        {
            gameObject.SetActive(true);
            // SetLink ties the tween to the saw object, so it is killed when that object is
            // destroyed.
            Saw.DOScale(_oriScale, 0.3f)
                .SetLink(Saw.gameObject);
        }
        public void Hide()
        {
            // Only scales to zero; the object stays active.
            Saw.DOScale(0, 0.3f)
                .SetLink(Saw.gameObject);
        }

        /// <summary>
        /// 电锯移动到下一个切割位置
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="rot"></param>
        /// <param name="t"></param>
        public void MoveToPoint(Vector3 pos, Vector3 rot, float t = .3f)
        {

            // Both tweens take 0.3 s, which matches the delay the step waits before enabling input
            // again.
            Saw.DOLocalRotate(rot, .3f)
                .SetLink(Saw.gameObject);
            Saw.DOLocalMove(pos, .3f)
                .SetLink(Saw.gameObject);
        }
        /// <summary>
        /// 设置拖拽监听状态
        /// </summary>
        /// <param name="isInteractable"></param>
        public void SetInteractable(bool isInteractable)
        {
            if (_isTv)
            {
                TVButtonListenSwitch(isInteractable);
            }
            else
            {
                dragEvent.enabled = isInteractable;
            }

            // Clearing _isDowned means a release that arrives after input was disabled calls
            // StopSaw(false), so the stop sound is not played again after the step already stopped
            // the saw.
            if (!isInteractable)
            {
                _isDowned = false;
            }
        }
        /// <summary>
        /// 自动启动电锯
        /// </summary>
        public void AutoStartSaw()
        {
            // Same start sequence as OnDown but without touch data or the onDown callback; used
            // when the step saws automatically.
            if (_isShowGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isShowGuide = false;
            }
            Anim.SetTrigger("Play");
            // CheckEffect returns true while the particle system is still missing, so the effect
            // is skipped until it has loaded.
            if (!CheckEffect())
            {
                Effect.Play();
            }
            StartSawSound();
        }
        protected void OnDown(DragEvent3D dragObj)
        {
            _isDowned = true;
            _eventData = dragObj.PointerEventData;
            if (_isShowGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isShowGuide = false;
            }
            Anim.SetTrigger("Play");
            if (!CheckEffect())
            {
                Effect.Play();
            }
            // The step uses this press position as the origin for measuring drag progress.
            _onDown?.Invoke(_eventData.position);
            StartSawSound();

        }

        /// <summary>
        /// Lazily resolves the wood-chip particle system as the first child of the effect holder,
        /// since the effect loads asynchronously in Init. Once found, it caches the system and
        /// activates the holder. Returns true when no effect is available yet.
        /// </summary>
        private bool CheckEffect()
        {
            if (null == Effect)
            {
                Transform EffectPareant = BaseView.FindObject("汉字新字教学@小电锯_NOani_0/小电锯_1/小电锯_2/小电锯_3/小电锯_4/小电锯_5/木屑特效", transform).transform;

                if (EffectPareant.childCount > 0)
                {
                    Effect = EffectPareant.GetChild(0).GetComponent<ParticleSystem>();
                }
                if (null != Effect)
                {
                    Effect.transform.parent.gameObject.SetActive(true);
                }
            }
            return Effect == null;
        }

        protected void OnDrag(DragEvent3D dragObj)
        {
            if (!_isDowned)
            {
                return;
            }
            _eventData = dragObj.PointerEventData;
            // Discards deltas not mainly in the required direction. For Right a delta is kept only
            // if x >= 0 and |y| <= x, so (5, 3) passes while (3, 5) or (-2, 0) is dropped. Left
            // and Down mirror this test on -x and -y. A zero delta passes.
            switch (directioan)
            {
                case DragDirection.Right:
                    if (_eventData.delta.x < 0 || (_eventData.delta.y > 0 && _eventData.delta.y > _eventData.delta.x)
                    || (_eventData.delta.y < 0 && -_eventData.delta.y > _eventData.delta.x))
                    {
                        return;
                    }
                    break;
                case DragDirection.Left:
                    if (_eventData.delta.x > 0 || (_eventData.delta.y > 0 && _eventData.delta.y > -_eventData.delta.x)
                    || (_eventData.delta.y < 0 && -_eventData.delta.y > -_eventData.delta.x))
                    {
                        return;
                    }
                    break;
                case DragDirection.Down:
                    if (_eventData.delta.y > 0 || (_eventData.delta.x > 0 && _eventData.delta.x > -_eventData.delta.y)
                    || (_eventData.delta.x < 0 && -_eventData.delta.x > -_eventData.delta.y))
                    {
                        return;
                    }
                    break;
                default:
                    break;
            }
            _onDrag.Invoke(_eventData.position);
        }

        protected void OnUp(DragEvent3D dragObj)
        {
            // Plays the stop sound only if a press was active, then clears the press before
            // notifying the step.
            StopSaw(_isDowned);
            _isDowned = false;
            _onUp?.Invoke();
        }
        public void StartSawSound()
        {
            // The one-shot start sound is played first because the coroutine launched below reads
            // its length.
            _startSound = Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01301.ogg", false);
            // Stops any previous loop and pending loop start, so repeated starts do not stack
            // running sounds.
            StopSawSound();
            _soundCor = ChineseCharacterUtility.StartCor(RefSObject, PlaySawSound());
        }
        public void StopSawSound()
        {
            if (_soundCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_soundCor);
            }
            if (null != _sawingSound && _sawingSound.IsPlaying)
            {
                _sawingSound.Stop(false, true);
            }
        }

        private IEnumerator PlaySawSound()
        {
            // Starts the loop 0.2 s before the start sound ends; for a 1.5 s start clip the loop
            // begins at 1.3 s.
            yield return Coro.Wait(_startSound.Length - 0.2f);
            _sawingSound = Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01307.ogg", _sawingSoundOption);
        }
        public void StopSaw(bool isPlayStopSound = true)
        {
            // Returns the animator to idle and stops the particles including their children;
            // StopSawSound also cancels a pending loop start.
            Anim.SetTrigger("Idle");
            if (!CheckEffect())
            {
                Effect.Stop(true);
            }
            StopSawSound();
            if (isPlayStopSound)
            {
                Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01308.ogg", false);
            }
        }

        public void SetPos(Vector3 pos)
        {
            Saw.localPosition = pos;
        }
        /// <summary>
        /// Slides block index by linear interpolation between blockStartEndEnd[index].x and .y:
        /// block 1 moves on local y, the others on local x. For block 1 at rate 0.5, y = 0.39 + 0.5
        /// * (-5.2 - 0.39) = -2.405. Once rate reaches 1 the block is hidden.
        /// </summary>
        public void SetBlockRate(int index, float rate)
        {
            if (index == 1)
            {
                blockTrans[index].localPosition = new Vector3(blockTrans[index].localPosition.x,
                blockStartEndEnd[index].x + rate * (blockStartEndEnd[index].y - blockStartEndEnd[index].x),
                blockTrans[index].localPosition.z);
            }
            else
            {
                blockTrans[index].localPosition = new Vector3(blockStartEndEnd[index].x + rate * (blockStartEndEnd[index].y - blockStartEndEnd[index].x),
                blockTrans[index].localPosition.y,
                blockTrans[index].localPosition.z);
            }
            if (rate >= 1) { blockTrans[index].gameObject.SetActive(false); }
        }
        public void HideCutLine()
        {
            CutLine.gameObject.SetActive(false);
        }
        public void HintOnce()
        {
            // Completes any running saw tween first, so wiggles do not pile up and each one starts
            // from the settled position.
            Saw.DOKill(true);
            switch (directioan)
            {
                case DragDirection.Right:
                    // Four yoyo loops of 0.2 s move the saw 0.12 units out and back twice, ending
                    // where it started.
                    Saw.DOBlendableMoveBy(Vector3.right * 0.12f, 0.2f).SetLoops(4, LoopType.Yoyo).
                    SetLink(Saw.gameObject);
                    // The drag guide is shown only on non-TV builds and only once until a press or
                    // StopHint hides it, which _isShowGuide tracks.
                    if (!_isTv && !_isShowGuide)
                    {
                        Vector3 start = Saw.position + new Vector3(-0.4f, 0, 0);
                        Vector3 end = start + Vector3.right * 1;
                        AppCore.Facade.SendNotification("guidecmds_show_drag_guide", start, end);
                        _isShowGuide = true;
                    }
                    break;
                case DragDirection.Left:
                    Saw.DOBlendableMoveBy(Vector3.right * -0.12f, 0.2f).SetLoops(4, LoopType.Yoyo).
                     SetLink(Saw.gameObject);
                    if (!_isTv && !_isShowGuide)
                    {
                        Vector3 start = Saw.position + new Vector3(-0.4f, 0, 0);
                        Vector3 end = start + Vector3.left * 1;
                        AppCore.Facade.SendNotification("guidecmds_show_drag_guide", start, end);
                        _isShowGuide = true;
                    }
                    break;
                case DragDirection.Down:
                    Saw.DOBlendableMoveBy(Vector3.forward * -0.12f, 0.2f).SetLoops(4, LoopType.Yoyo).
                     SetLink(Saw.gameObject);
                    if (!_isTv && !_isShowGuide)
                    {
                        // For Down the guide starts above the saw and runs along negative world z,
                        // the same axis as the wiggle.
                        Vector3 start = Saw.position + new Vector3(.1f, 0.45f, 0);
                        Vector3 end = start + Vector3.forward * -.5f;
                        AppCore.Facade.SendNotification("guidecmds_show_drag_guide", start, end);
                        _isShowGuide = true;
                    }
                    break;
                default:
                    break;
            }
        }
        public void StartHint(bool isShortDelay)
        {
            // Cancels the previous loop so only one hint coroutine is tracked.
            if (_hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);
            }
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, HintCor(isShortDelay));
        }
        public void StopHint()
        {
            if (_hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);
            }
            // Completing the wiggle tween leaves the saw at its rest position.
            Saw.DOKill(true);
            if (_isShowGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isShowGuide = false;
            }
        }
        /// <summary>
        /// Waits 1 s before the first hint when isShortDelay is set, otherwise 3 s, then 3 s before
        /// every later hint, until the coroutine is removed.
        /// </summary>
        private IEnumerator HintCor(bool isShortDelay = false)
        {
            while (true)
            {
                //交互的时候缩短第一次时间
                if (isShortDelay)
                {
                    yield return Coro.Wait(1);
                    isShortDelay = false;
                }
                else
                {
                    yield return Coro.Wait(3);
                }
                HintOnce();
            }
        }

        /// <summary>
        /// TV添加投票器监听
        /// </summary>
        private void AddTVInput()
        {
            // Registers only once; it shows the player-input window and routes its move button to
            // OnPress and OnRelease.
            if (_playerInputWidget == null)
            {
                _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
                _uiCam = AppCore.UI.UICamera;
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnPress, OnRelease);
            }
        }

        /// <summary>
        /// TV投票器监听开关
        /// </summary>
        /// <param name="enable"></param>
        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTv)
            {
                // On TV, input is switched by notification instead of through the drag widget.
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            }
        }

        /// <summary>
        /// 投票器拖拽
        /// </summary>
        /// <param name="t"></param>
        /// <param name="arg2"></param>
        private void OnUpdate(float t, Vector2 arg2)
        {
            if (!_isDowned)
            {
                return;
            }
            // Each test checks only the sign of one axis: a hold is ignored unless it points the
            // way the current cut runs.
            switch (directioan)
            {
                case DragDirection.Right:
                    if (arg2.x <= 0)
                    {
                        return;
                    }
                    break;
                case DragDirection.Left:
                    if (arg2.x >= 0)
                    {
                        return;
                    }
                    break;
                case DragDirection.Down:
                    if (arg2.y >= 0)
                    {
                        return;
                    }
                    break;
                default:
                    break;
            }
            // Integrates the direction at 100 units per second: direction (-1, 0) over a 0.02 s
            // frame moves the position 2 units left.
            _screenPos += arg2 * 100 * t;

            _onDrag.Invoke(_screenPos);
        }
        /// <summary>
        /// 投票器按键松开
        /// </summary>
        private void OnRelease()
        {
            StopSaw(_isDowned);
            _isDowned = false;
            _onUp?.Invoke();
        }
        /// <summary>
        /// 投票器按键按下
        /// </summary>
        private void OnPress()
        {
            // Ignores repeated presses while the button is already held.
            if (_isDowned)
            {
                return;
            }
            _isDowned = true;
            if (_isShowGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isShowGuide = false;
            }
            Anim.SetTrigger("Play");
            if (!CheckEffect())
            {
                Effect.Play();
            }
            // The step measures progress from the position passed to onDown, so starting at zero
            // makes the accumulated movement the drag distance.
            _screenPos = Vector2.zero;
            _onDown?.Invoke(_screenPos);
            _startSound = Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01301.ogg", false);
            StartSawSound();
            // The move direction is read once here and reused by every hold callback until the
            // next press.
            Vector2 dir = _playerInputProxy.GetMoveDirection2D(1f);
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnUpdate(Time.deltaTime, dir);
            });
        }

    }
}
