/*
 * Drives one pooled mouse character along a paused DOTween path that Update moves forward by hand,
 * so walking pace comes from _targetTime and _speed rather than from the tween's clock. Each
 * walking frame a raycast straight up looks for an object whose name contains "cloud". Entering
 * one makes a mouse without an umbrella panic, and with isNeedGuide it pauses and asks for a tap.
 * Leaving one without an umbrella drops the path and sends the mouse running to the out point,
 * then calls the out-screen callback. Clicks reach the owner's callback only while isWork is set,
 * and the Play methods fire animator triggers and time their follow-up steps through
 * WaitToFireAciton. Reaching the path end calls the in callback with whether the mouse held an
 * umbrella.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f1e
{
    public class MouseHoldUmbrellaControl : ItemInPoolBaseWidget
    {
        protected MouseHoldUmbrellaControl(Transform transform) : base(transform) { }
        /// <summary>
        /// Used both as the time multiplier while panicking and as the speed factor for the run to
        /// the out point. For example, with a path speed of 2 units/s the run goes at 2.6 units/s.
        /// </summary>
        public float rushRate = 1.3f;

        public Transform Mouse { get; private set; }
        public Animator MouseAnim { get; private set; }
        public Animator UmbrellaAnim { get; private set; }
        public SkinnedMeshRenderer UmbrellaRenderer { get; private set; }
        public ParticleSystem OutEffect { get; set; }
        public ParticleSystem InEffect { get; set; }
        public GameObject Shadow { get; private set; }
        public Collider Coll { get; private set; }

        /// <summary>
        /// Index 0 holds the renderer's original material and index 1 the material used for a bad
        /// umbrella. PlayHoldUmbrella reads both.
        /// </summary>
        public Material[] umbrellaMats;
        public bool isInTheRain;
        public bool isHoldUmbrella;
        public bool isHoldBadUmbrella;
        public bool isPanic;
        public bool isWalking;
        /// <summary>
        /// Set once the mouse has left the path and is running to the out point.
        /// </summary>
        public bool isOutOfControl;
        public bool isNeedGuide;
        public bool isWork;
        public bool isTv;

        private Vector3 _outPos;
        private bool _isFast;
        private float _speed = 1f;
        /// <summary>
        /// Path length divided by the target time, in world units per second at _speed 1.
        /// </summary>
        private float _pathSpeed;
        /// <summary>
        /// Advanced by deltaTime times _speed and divided by _targetTime to give the 0–1 path
        /// position.
        /// </summary>
        private float _currentTime;
        private float _targetTime;
        /// <summary>
        /// Stops path progress only. The cloud raycast in Update keeps running while paused.
        /// </summary>
        public bool isPause;

        private Vector3 _oriScale;
        private Vector3 _finalPos;
        private Tween _pathTween;

        private Action<MouseHoldUmbrellaControl> _onClickCallback;
        private Action<MouseHoldUmbrellaControl, bool> _inCallback;
        private Action<MouseHoldUmbrellaControl, bool> _outScreenCallback;

        private IAudioPlaybackInfo _walkAudioInfo;

        protected override void Initialize()
        {
            base.Initialize();
            // Keeps the original scale so that ResetItem and SetSmallSize work from it and not
            // from a scale already changed.
            _oriScale = Mouse.localScale;
            // Registers Update to run each frame for the life of this object.
            RefSObject.AddUpdate(Update);
        }

        public void SetMat(Material mat)
        {
            // Only the first call stores anything. Later calls leave the pair, and the material
            // passed, unchanged.
            if (umbrellaMats == null)
            {
                umbrellaMats = new Material[2];
                umbrellaMats[0] = UmbrellaRenderer.material;
                umbrellaMats[1] = mat;
            }
        }

        public override void ResetItem()
        {
            base.ResetItem();
            // Parks the mouse 100 units below its parent until Init places it on the path start.
            Mouse.localPosition = new Vector3(0f, -100f, 0f);
            Mouse.localScale = _oriScale;
            isHoldUmbrella = false;
            isHoldBadUmbrella = false;
            _speed = 1f;
            _currentTime = 0f;
            isPause = false;
            isWalking = false;
            _isFast = false;
            MouseAnim.speed = 1f;
            UmbrellaAnim.speed = 1f;
            Coll.enabled = true;
            isPanic = false;
            isOutOfControl = false;
            isInTheRain = false;
            gameObject.name = $"mouse{UnityEngine.Random.Range(0, 100)}";
        }

        public void Init(Camera cam, Vector3[] wps, float d, Vector3 finalPos,
            Action<MouseHoldUmbrellaControl> onClickCallback,
            Action<MouseHoldUmbrellaControl, bool> inCallback,
            Action<MouseHoldUmbrellaControl, bool> outScreenCallback, Transform outPoint)
        {
            // A reused pooled item may still hold the tween from its last run, so that tween is
            // killed before a new one is built.
            if (_pathTween != null)
            {
                _pathTween.Kill();
            }
            _finalPos = finalPos;
            gameObject.OnDown(OnClick);
            Mouse.position = wps[0];
            // The 1 s duration makes Goto's time equal to the normalized path position. The tween
            // is paused and not auto-killed, so Update can scrub it and seek it again after it
            // reaches the end.
            _pathTween = Mouse.DOPath(wps, 1f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetEase(Ease.Linear)
                .SetLookAt(0.01f)
                .OnComplete(OnCompletePath)
                .SetLink(Mouse.gameObject)
                .SetAutoKill(false)
                .Pause();
            // Puts the mouse on the start of the path before any walking begins.
            _pathTween.Goto(0f, false);
            _targetTime = d;
            _onClickCallback = onClickCallback;
            _inCallback = inCallback;
            SetInteractable(false);
            // A path given under 4 s counts as fast. For example, d = 3 sets _isFast, so
            // LateUpdate raises the animation speeds.
            _isFast = d < 4f;
            _outPos = outPoint.position;
            _outScreenCallback = outScreenCallback;
            // Example: a path 6 units long with d = 3 gives 2 units/s. The rush after the rain
            // uses this figure.
            _pathSpeed = _pathTween.PathLength() / _targetTime;
            gameObject.name = gameObject.name + UnityEngine.Random.Range(0, 100).ToString();
        }

        public void SetSmallSize()
        {
            Mouse.localScale = _oriScale * 0.75f;
        }

        public void StartPath(bool isHoldUmbrella)
        {
            Shadow.SetActive(true);
            SetAutoHoldUmbrella(isHoldUmbrella);
            PlayOut();
            // Walking starts 1.4 s after the out animation when the mouse starts with an umbrella,
            // and 0.6 s after it otherwise.
            WaitToFireAciton(isHoldUmbrella ? 1.4f : 0.6f, () =>
            {
                isWalking = true;
                // The looping walk sound is kept so that pause, panic and hide can stop it.
                _walkAudioInfo = Audio.Sound.Play("z_0x4f1e.seg/audio/sound/sfxcgxzsan01401.ogg", true);
            });
        }

        public void OnClick()
        {
            // Clicks are ignored unless SetInteractable(true) has been called.
            if (isWork)
            {
                _onClickCallback?.Invoke(this);
            }
        }

        public void StopClickCallback()
        {
            _onClickCallback = null;
            // Also turns the collider off. ResetItem turns it back on for the next use.
            Coll.enabled = false;
        }

        public void SetInteractable(bool isInteractable)
        {
            isWork = isInteractable;
        }

        public void OnCompletePath()
        {
            SetInteractable(false);
            isWalking = false;
            // Glides to the final position over 0.5 s while the get-in animation plays.
            Mouse.DOMove(_finalPos, 0.5f).SetLink(Mouse.gameObject);
            // With an umbrella, the in effect starts at 0.65 s and the callback fires at 0.8 s
            // with true. Without one, the callback fires at 0.8 s with false.
            if (isHoldUmbrella)
            {
                PlayHideUmbrellaAndGetIn();
                WaitToFireAciton(0.65f, () =>
                {
                    if (null != InEffect)
                    {
                        InEffect.gameObject.SetActive(true);
                        InEffect.Play();
                    }
                });
                WaitToFireAciton(0.8f, () =>
                {
                    _inCallback.Invoke(this, true);
                });
            }
            else
            {
                PlayIn();
                WaitToFireAciton(0.8f, () =>
                {
                    _inCallback.Invoke(this, false);
                });
            }
        }

        private void Update(float t)
        {
            if (isWalking)
            {
                if (!isPause)
                {
                    _currentTime += Time.deltaTime * _speed;
                    // Example: with _targetTime 5 and _speed 2, one real second gives a path
                    // position of 0.4.
                    float normal = _currentTime / _targetTime;
                    _pathTween.Goto(normal, false);
                }
                // Casts 10 units straight up from the mouse and checks every hit for a name
                // containing "cloud".
                RaycastHit[] hits = Physics.RaycastAll(new Ray(Mouse.position, Vector3.up), 10f);
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].transform.name.Contains("cloud"))
                    {
                        // Reacts only on the first frame under a cloud. Later frames under the
                        // same cloud do nothing more.
                        if (!isInTheRain)
                        {
                            isInTheRain = true;
                            if (!isHoldUmbrella)
                            {
                                PlayPanic();
                            }
                            // In guide mode the mouse stops, the walk sound ends, a voice plays, a
                            // click guide is shown just above and left of the mouse, and clicks
                            // are turned on.
                            if (isNeedGuide)
                            {
                                isPause = true;
                                _walkAudioInfo?.Stop(false, true);
                                Audio.Voice.Play("z_0x4f1e.seg/audio/voice/vxzsan001.ogg");
                                AppCore.Facade.SendNotification("guidecmds_show_click_guide", Mouse.position + new Vector3(-0.1f, 0.2f, 0));
                                SetInteractable(true);
                            }
                        }
                        // Returning here also skips the LateUpdate call at the end, so animator
                        // speeds are not adjusted while under a cloud.
                        return;
                    }
                }
                // Reached on the first frame with no cloud hit after being in the rain.
                if (isInTheRain)
                {
                    isInTheRain = false;
                    if (!isHoldUmbrella)
                    {
                        // Without an umbrella the path is dropped and the mouse turns to the out
                        // point. The move time is distance over path speed times rushRate, so 4
                        // units at 2 units/s gives 4 / 2.6 ≈ 1.54 s.
                        _pathTween.Kill(false);
                        Mouse.DOLookAt(_outPos, 0.3f)
                            .SetEase(Ease.Linear)
                            .SetLink(Mouse.gameObject);
                        Mouse.DOMove(_outPos, Vector3.Distance(Mouse.position, _outPos) / (_pathSpeed * rushRate))
                            .SetEase(Ease.Linear)
                            .OnComplete(() =>
                            {
                                // The out-screen callback fires only if the object is still active
                                // when the run ends.
                                if (gameObject.activeInHierarchy)
                                {
                                    _outScreenCallback?.Invoke(this, false);
                                }
                            })
                            .SetLink(Mouse.gameObject);
                        isOutOfControl = true;
                    }
                    // After leaving the rain the mouse can no longer be clicked, with or without
                    // an umbrella.
                    StopClickCallback();
                    SetInteractable(false);
                }
            }
            LateUpdate();
        }

        private void LateUpdate()
        {
            // Only fast paths change speeds: 1.27 while walking, 1.4 while panicking, and
            // otherwise back to 1. A bad umbrella keeps its speed of 2 in that last case.
            if (_isFast)
            {
                AnimatorStateInfo info = new AnimatorStateInfo();
                info = MouseAnim.GetCurrentAnimatorStateInfo(0);
                if (info.IsName("Base Layer.Walk") || info.IsName("Base Layer.WalkWithUmbrella"))
                {
                    MouseAnim.speed = 1.27f;
                    UmbrellaAnim.speed = 1.27f;
                }
                else if (info.IsName("Base Layer.Panic"))
                {
                    MouseAnim.speed = 1.4f;
                    UmbrellaAnim.speed = 1.4f;
                }
                else
                {
                    if (!isHoldBadUmbrella)
                    {
                        MouseAnim.speed = 1f;
                        UmbrellaAnim.speed = 1f;
                    }
                }
            }
        }

        public void PlayOut()
        {
            MouseAnim.SetTrigger("GetOut");
            UmbrellaAnim.SetTrigger("GetOut");
            // The out effect is optional and plays only if it has been assigned.
            if (null != OutEffect)
            {
                OutEffect.gameObject.SetActive(true);
                OutEffect.Play();
            }
            Audio.Sound.Play("z_0x4f1e.seg/audio/sound/sfxcgxzsan01404.ogg");
        }

        public void PlayIn()
        {
            Shadow.SetActive(false);
            MouseAnim.SetTrigger("GetIn");
            // The in effect and its sound follow 0.5 s after the get-in trigger, and only if the
            // in effect is assigned.
            WaitToFireAciton(0.5f, () =>
            {
                if (null != InEffect)
                {
                    InEffect.gameObject.SetActive(true);
                    InEffect.Play();
                    Audio.Sound.Play("z_0x4f1e.seg/audio/sound/sfxcgxzsan01404.ogg");
                }
            });
            Audio.Sound.Play("z_0x4f1e.seg/audio/sound/sfxcgxzsan01406.ogg");
        }

        /// <summary>
        /// Needs umbrellaMats from SetMat. A bad umbrella uses material 1, doubles the path time
        /// rate and the animation speeds, and waits 0.4 s instead of 0.7 s before walking resumes.
        /// </summary>
        public void PlayHoldUmbrella(bool isHoldBadUmbrella = false)
        {
            isNeedGuide = false;
            this.isHoldBadUmbrella = isHoldBadUmbrella;
            float waitDelay = 0.7f;
            if (isHoldBadUmbrella)
            {
                UmbrellaRenderer.material = umbrellaMats[1];
                waitDelay = 0.4f;
                _speed = 2f;
                MouseAnim.speed = 2f;
                UmbrellaAnim.speed = 2f;
            }
            else
            {
                UmbrellaRenderer.material = umbrellaMats[0];
                _speed = 1f;
                MouseAnim.speed = 1f;
                UmbrellaAnim.speed = 1f;
            }
            isPanic = false;
            isHoldUmbrella = true;
            SetInteractable(false);
            // The walk stops while the hold animation plays. The delayed action then restarts the
            // loop sound and turns clicks back on.
            isPause = true;
            _walkAudioInfo?.Stop(false, true);
            Audio.Sound.Play("z_0x4f1e.seg/audio/sound/sfxcgxzsan01402.ogg");
            MouseAnim.SetTrigger("HoldUmbrella");
            UmbrellaAnim.SetTrigger("HoldUmbrella");
            WaitToFireAciton(waitDelay, () =>
            {
                isPause = false;
                _walkAudioInfo = Audio.Sound.Play("z_0x4f1e.seg/audio/sound/sfxcgxzsan01401.ogg", true);
                SetInteractable(true);
            });
        }

        public void PlayHideUmbrellaAndGetIn()
        {
            SetInteractable(false);
            isPause = true;
            _walkAudioInfo?.Stop(false, true);
            MouseAnim.SetTrigger("HideUmbrellaAndGetIn");
            UmbrellaAnim.SetTrigger("HideUmbrellaAndGetIn");
            Audio.Sound.Play("z_0x4f1e.seg/audio/sound/sfxcgxzsan01405.ogg");
            // The second sound is scheduled to play 0.3 s after the first.
            RefSObject.Invoke(0.3f, () => { Audio.Sound.Play("z_0x4f1e.seg/audio/sound/sfxcgxzsan01406.ogg"); });
        }

        public void PlayHideUmbrella()
        {
            SetInteractable(false);
            isPause = true;
            _walkAudioInfo?.Stop(false, true);
            MouseAnim.SetTrigger("HideUmbrella");
            UmbrellaAnim.SetTrigger("HideUmbrella");
            // After 0.85 s, and only if still walking, the umbrella is gone and walking resumes.
            // The mouse panics if it is still in the rain.
            WaitToFireAciton(0.85f, () =>
            {
                if (isWalking)
                {
                    isHoldUmbrella = false;
                    isPause = false;
                    SetInteractable(true);
                    if (isInTheRain)
                    {
                        PlayPanic();
                    }
                    else
                    {
                        _walkAudioInfo?.Stop(false, true);
                    }
                }
            });
        }

        public void PlayPanic()
        {
            MouseAnim.SetTrigger("Panic");
            UmbrellaAnim.SetTrigger("Panic");
            // This raised time rate stays until PlayHoldUmbrella or ResetItem sets _speed again.
            _speed = rushRate;
            isPanic = true;
            _walkAudioInfo?.Stop(false, true);
        }

        public void SetAutoHoldUmbrella(bool isHold)
        {
            isHoldUmbrella = isHold;
            if (isHold)
            {
                // An auto hold starts 0.28 s after StartPath. Otherwise clicks turn on after 0.35
                // s, unless guide mode will turn them on at the cloud.
                WaitToFireAciton(0.28f, () =>
                {
                    PlayHoldUmbrella();
                });
            }
            else
            {
                WaitToFireAciton(0.35f, () =>
                {
                    if (!isNeedGuide)
                    {
                        SetInteractable(true);
                    }
                });
            }
        }

        public void PlayIdle()
        {
            MouseAnim.SetTrigger("Idle");
        }

        public void PlayWalk()
        {
            MouseAnim.SetTrigger("Walk");
        }

        public void PlayTalk()
        {
            MouseAnim.SetTrigger("Talk");
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The root transform is the mouse itself. The animators, umbrella renderer and shadow
            // are found by child name beneath it.
            Mouse = transform;
            MouseAnim = BaseView.FindObject("鼠小弟_NOani_0", transform).GetComponent<Animator>();
            UmbrellaAnim = BaseView.FindObject("汉字新字教学@鼠小弟_汉字-伞_NOani_0", transform).GetComponent<Animator>();
            UmbrellaRenderer = BaseView.FindObject("汉字新字教学@鼠小弟_汉字-伞_NOani_0/temp_detachElement_000", transform).GetComponent<SkinnedMeshRenderer>();
            Shadow = BaseView.FindObject("鼠小弟_NOani_0/影子 (2)", transform);
            Coll = gameObject.GetComponent<Collider>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        #region 协程
        /// <summary>
        /// Runs the action after d seconds on a coroutine and returns its id. Nothing in this file
        /// keeps the id.
        /// </summary>
        private CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return RefSObject.StartCor(WaitToActon(d, ac));
        }
        private System.Collections.IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);

            ac?.Invoke();
        }

        #endregion
    }

    /// <summary>
    /// 书本的页面项信息
    /// </summary>
    public class PageItemInfo_0x4f1e
    {
        /// <summary>
        /// Filled by the constructor with keys 0 to 7.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x4f1e()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on a key that already exists, so a second call on the same
        /// instance fails, because the constructor has already filled the keys.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pii = null;
            pii = new PageItemInfo();
            pii.side = PageItemSide.左面;
            pii.showType = PageItemShowType.缩放;
            pii.showDelay = 0.35f;
            pii.sizeRange = new Vector2(0f, 1.28f);
            pageItemInfoDic.Add(0, pii);

            pii = new PageItemInfo();
            pii.side = PageItemSide.左面;
            pii.showType = PageItemShowType.缩放;
            pii.showDelay = 0.35f;
            pii.sizeRange = new Vector2(0f, 1.28f);
            pageItemInfoDic.Add(1, pii);

            pii = new PageItemInfo();
            pii.side = PageItemSide.中间;
            pii.showType = PageItemShowType.位移;
            // This entry moves instead of scaling, rising 0.484 on y with x and z unchanged.
            pii.startPos = new Vector3(3.003047f, -3.4f, -0.1950118f);
            pii.endPos = new Vector3(3.003047f, -2.916f, -0.1950118f);
            pageItemInfoDic.Add(2, pii);

            pii = new PageItemInfo();
            pii.side = PageItemSide.右面;
            pii.showType = PageItemShowType.缩放;
            pii.showDelay = 0.1f;
            pageItemInfoDic.Add(3, pii);

            pii = new PageItemInfo();
            pii.side = PageItemSide.右面;
            pii.showType = PageItemShowType.缩放;
            pii.showDelay = 0.2f;
            pageItemInfoDic.Add(4, pii);
            pii = new PageItemInfo();
            pii.side = PageItemSide.左面;
            pii.showType = PageItemShowType.缩放;
            pii.showDelay = 0.2f;
            pageItemInfoDic.Add(5, pii);
            pii = new PageItemInfo();
            pii.side = PageItemSide.左面;
            pii.showType = PageItemShowType.缩放;
            pii.showDelay = 0.2f;
            pageItemInfoDic.Add(6, pii);
            pii = new PageItemInfo();
            pii.side = PageItemSide.右面;
            pii.showType = PageItemShowType.缩放;
            pii.showDelay = 0.3f;
            pageItemInfoDic.Add(7, pii);
        }
    }
}
