/*
 * Runs a hiding spot where tapping switches a fan on or off, the fan pushes a boat across
 * scrolling water, and the first run reveals the hook. OnDown flips _isTurning and calls
 * StartTurning or StopTurning. StartTurning spins the blade up and then keeps it looping. 0.4 s
 * later StartBoat either resumes the boat animator or, while the hook is still hidden, runs
 * BoatFlipHook, which calls FindHook and unlocks input. Update, registered in Init, scrolls
 * WaveParent while _isTurning is set. Init loops over the waves array that FindOutside fills.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class HookHideInBoat : HookHideBase
    {
        /// <summary>
        /// Distance per second that Update moves WaveParent along its own right axis while the fan
        /// turns.
        /// </summary>
        public float waveSpeed = 0.8f;
        public Transform FanBlade { get; private set; }
        public Animator BoatAnim { get; private set; }
        public Transform WaveParent { get; private set; }

        /// <summary>
        /// Two widgets built in FindOutside, each naming the other as its relayTrans.
        /// </summary>
        public MovingWaterAndShore_Widget[] waves;

        /// <summary>
        /// Flipped by OnDown and cleared by StopFeedback; Update scrolls the waves only while it is
        /// true.
        /// </summary>
        private bool _isTurning;
        /// <summary>
        /// The blade tween in flight, whether spin-up, endless loop or spin-down; it is killed
        /// before another one starts, so no two rotations stack.
        /// </summary>
        private Tween _currentTween;
        /// <summary>
        /// Makes StartBoat enable the animator only once; after that only its speed is toggled.
        /// </summary>
        private bool _isBoatPlaied;

        protected HookHideInBoat(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FanBlade = BaseView.FindObject("新汉字-新字教学-第32课道具-立地风扇/新字教学-第32课道具-立地风扇页片",
                transform).transform;
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
            HookFlyToPoint = BaseView.FindObject("鱼钩飞向点", transform).transform;
        }

        public override void Init(Action<HookHideBase> onDown, Action<HookHideBase, Transform> onGetHook)
        {
            base.Init(onDown, onGetHook);
            // FindOutside left isUpdate false on both widgets; it is switched on here.
            for (int i = 0; i < waves.Length; i++)
            {
                waves[i].isUpdate = true;
            }

            // Registers Update with the utility under RefSObject, so it is called every tick.
            ChineseCharacterUtility.AddUpdate(RefSObject, Update);
        }

        public override void FindOutside(Transform outParent)
        {
            // The boat, wave root and hook sit under the wall outside this transform, so they are
            // searched for from outParent.
            var wall = BaseView.FindObject("PageItems/新字教学-第32课场景-汉字了-墙", outParent).transform;
            BoatAnim = BaseView.FindObject("汉字新字教学@船_NOani_0", wall).GetComponent<Animator>();
            WaveParent = BaseView.FindObject("wave", wall).transform;
            Hook = BaseView.FindObject("汉字新字教学@船_NOani_0/船_1/船_2/船_3/船_4/船_5/船_6/船_7/船_8/船_9/鱼钩挂点/鱼钩 (2)",
                wall).transform;
            waves = new MovingWaterAndShore_Widget[2];
            waves[0] = AddWidget<MovingWaterAndShore_Widget>(BaseView
                .FindObject("PageItems/新字教学-第32课场景-汉字了-墙/wave/第32课场景-汉字了-浪花 (1)", outParent).transform);
            waves[1] = AddWidget<MovingWaterAndShore_Widget>(BaseView.FindObject("PageItems/新字教学-第32课场景-汉字了-墙/wave/第32课场景-汉字了-浪花", outParent).transform);
            // Pairs the two waves: each one's relayTrans points at the other.
            waves[0].relayTrans = waves[1].transform;
            waves[1].relayTrans = waves[0].transform;
            for (int i = 0; i < waves.Length; i++)
            {
                waves[i].dir = -1;
                waves[i].oriParent = wall;
                waves[i].isUpdate = false;
                waves[i].endPos = new Vector3(3.287936f, 0.06680417f, 1.979628f);
                waves[i].distance = 3.25f;
            }
        }

        public override void OnDown(PointerEventData ed)
        {
            base.OnDown(ed);
            if (_isTurning)
            {
                StopTurning();
                _isTurning = false;
            }
            else
            {
                StartTurning();
                _isTurning = true;
            }
        }

        public void StartTurning()
        {
            // Also kills a spin-down that is still running, so the new spin-up takes over the
            // rotation at once.
            if (_currentTween != null) _currentTween.Kill();
            if (!isHookBeenFound)
            {
                SetInteractable(false); //禁用交互物件 直到鱼钩显示
            }

            // The fan sound loops until StopTurning's completion callback stops it.
            Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13116.ogg", true);

            // Spin-up is two turns (720°) in 0.7 s with an ease-in. OnComplete then stores an
            // endless loop of one turn per 0.2 s (5 turns a second), so StopTurning can kill it.
            _currentTween = FanBlade.DOBlendableLocalRotateBy(Vector3.forward * 360 * 2, 0.7f, RotateMode.FastBeyond360)
                .SetEase(Ease.InSine)
                .SetLink(FanBlade.gameObject)
                .OnComplete(() =>
                {
                    _currentTween = FanBlade
                        .DOBlendableLocalRotateBy(Vector3.forward * 360, 0.2f, RotateMode.FastBeyond360) //风扇匀速转动
                        .SetEase(Ease.Linear)
                        .SetLoops(-1)
                        .SetLink(FanBlade.gameObject);
                });

            // The boat starts 0.4 s into the 0.7 s spin-up.
            ChineseCharacterUtility.Invoke(RefSObject, 0.4f, StartBoat);
        }

        public void StartBoat()
        {
            // Once the hook is out, the boat animator is only resumed at speed 1.
            if (isHookBeenFound)
            {
                if (!_isBoatPlaied)
                {
                    BoatAnim.enabled = true;
                    _isBoatPlaied = true;
                }

                BoatAnim.speed = 1;
            }
            else
                ChineseCharacterUtility.StartCor(RefSObject, BoatFlipHook());

            // Boat sound is looped; StopBoat stops it.
            Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13115.ogg", true);
        }

        public void StopTurning()
        {
            if (_currentTween != null) _currentTween.Kill();
            // Spin-down is two more turns in 0.7 s with an ease-out. The fan sound and the boat
            // stop only when it completes. A tap during spin-down kills this tween before
            // OnComplete, so the boat keeps going.
            _currentTween = FanBlade.DOBlendableLocalRotateBy(Vector3.forward * 360 * 2, 0.7f, RotateMode.FastBeyond360)
                .SetEase(Ease.OutSine)
                .SetLink(FanBlade.gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.GetInfo("z_0x4e86.seg/audio/sound/sfxcgxzle13116.ogg")?.Stop(false, true);
                    StopBoat();
                });
        }

        private void Update(float t)
        {
            if (_isTurning)
            {
                WaveParent.Translate(Vector3.right * Time.deltaTime * waveSpeed);

                // Past world x 10 the wave root snaps back to local zero while its children keep
                // their world positions. Each child is detached in turn with GetChild(0), since
                // detaching shifts the indices, and they are all re-attached after the reset.
                if (WaveParent.position.x > 10)
                {
                    var all = new Transform[WaveParent.childCount];
                    for (int i = 0; i < all.Length; i++)
                    {
                        all[i] = WaveParent.GetChild(0);
                        all[i].SetParent(WaveParent.parent);
                    }

                    WaveParent.localPosition = Vector3.zero;
                    for (int i = 0; i < all.Length; i++)
                    {
                        all[i].SetParent(WaveParent);
                    }
                }
            }
        }

        public void StopBoat()
        {
            // Speed 0 freezes the animator in its pose instead of disabling it, so StartBoat can
            // resume it with speed 1.
            BoatAnim.speed = 0;
            Audio.Sound.GetInfo("z_0x4e86.seg/audio/sound/sfxcgxzle13115.ogg")?.Stop(false, true);
        }

        /// <summary>
        /// Reveals the hook on the first boat run. The Play trigger fires, FindHook runs 1 s later,
        /// and input is unlocked after 2.3 s more, 3.3 s in all.
        /// </summary>
        private System.Collections.IEnumerator BoatFlipHook()
        {
            BoatAnim.enabled = true;
            BoatAnim.SetTrigger("Play");
            Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13111.ogg");
            _isBoatPlaied = true;
            yield return Coro.Wait(1f);
            FindHook();
            isHookBeenFound = true;
            yield return Coro.Wait(2.3f);
            SetInteractable(true);
        }

        public override void StopFeedback()
        {
            base.StopFeedback();
            // Spins the fan down only if it is turning; the boat and its sound then stop 0.7 s
            // later.
            if (_isTurning)
            {
                StopTurning();
                _isTurning = false;
            }
        }
    }
}
