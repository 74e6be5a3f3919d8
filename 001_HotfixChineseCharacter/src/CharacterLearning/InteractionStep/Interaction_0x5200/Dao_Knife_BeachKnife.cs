/*
 * Drives one beach-style knife in a tap mini-game. When enabled it picks a red or green variant at
 * random, resets to LeftPoint, and starts a coroutine that every three seconds makes the knife
 * rise, sink, blink or slide between LeftPoint and RightPoint. A tap (OnDown from the drag widget,
 * or OnTouch) is accepted only while the game allows clicks and the knife is raised. It stops that
 * coroutine and runs Shootting, which reports success to the game controller and flies the knife
 * to the progress-bar icon before deactivating it. Re-enabling the object starts the cycle again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.EventSystems;
using Hotfix.ChineseCharacter.CharacterLearning;
using RectTransform = UnityEngine.RectTransform;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Dao_Knife_BeachKnife : Dao_Knife_Animator
    {
        /// <summary>
        /// Animator of whichever variant OnEnable activated; Wink, Shoot and Unthread all fire
        /// triggers on it.
        /// </summary>
        private Animator _currentAnimator;
        private DragEvent3D _dragEvent3D;
        /// <summary>
        /// True while the knife is raised. It starts false, so the first tick of ActionTimeWait
        /// always raises the knife.
        /// </summary>
        private bool _isUnthread;
        private CoroutineID _shootCor;
        /// <summary>
        /// Set once the flight starts: it blocks a second flight and ends the ActionTimeWait loop.
        /// It is cleared when the flight finishes.
        /// </summary>
        private bool _isFlying;
        private List<CoroutineID> _animCors = new List<CoroutineID>();

        public GameObject RedKnife { get; private set; }

        public GameObject RedKnifeCollider { get; private set; }

        public GameObject GreedKnife { get; private set; }

        public GameObject GreedKnifeCollider { get; private set; }

        public Transform LeftPoint { get; private set; }

        public Transform RightPoint { get; private set; }

        public GameObject OutEffect { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();
            this.type = KnifeType.Beach;
            // The camera is cached here for the drag widget that OnEnable attaches.
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy)).mainCameraWidget.Self_Camera;
            // OnEnable is hooked to the object's enable event, so every reactivation after a
            // flight re-randomizes and resets the knife.
            this.gameObject.HandleOnEnableEvent(OnEnable);
            this.gameObject.HandleOnDestroyEvent(OnDestroy);
        }

        protected Dao_Knife_BeachKnife(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Only the first call has any effect, because it assigns _characterEffect itself. Later
        /// calls leave the character unchanged.
        /// </summary>
        public override void SetCharacter(GameObject characterEffect, string character)
        {
            if (!(_characterEffect != null))
            {
                this._characterEffect = transform.Find("字").gameObject;
                this.AddWidget<Dao_knife_SetRotate>(_characterEffect.transform);
                base.SetCharacter(characterEffect, character);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            RedKnife = BaseView.FindObject("文具刀红_NOani_0", this.transform);
            RedKnifeCollider = BaseView.FindObject("文具刀红_NOani_0/文具刀红_1/文具刀红_2/文具刀红_3/文具刀沙滩", this.transform);
            GreedKnife = BaseView.FindObject("文具刀绿_NOani_0", this.transform);
            GreedKnifeCollider = BaseView.FindObject("文具刀绿_NOani_0/文具刀绿_1/文具刀绿_2/文具刀绿_3/文具刀沙滩", this.transform);
            OutEffect = BaseView.FindObject("钻出效果", this.transform);
        }

        /// <summary>
        /// LeftPoint must be set before OnEnable runs, which reads its position. A knife whose name
        /// contains "1" uses the alternate point pair; any other knife uses the plain pair.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            if (this.transform.name.Contains("1"))
            {
                LeftPoint = BaseView.FindObject("刀_小游戏/开始道具集合/左边 (1)", outParent).transform;
                RightPoint = BaseView.FindObject("刀_小游戏/开始道具集合/右边 (1)", outParent).transform;
                return;
            }
            LeftPoint = BaseView.FindObject("刀_小游戏/开始道具集合/左边", outParent).transform;
            RightPoint = BaseView.FindObject("刀_小游戏/开始道具集合/右边", outParent).transform;
        }

        /// <summary>
        /// Coroutines and tweens left over from a previous cycle are stopped before anything is
        /// reset.
        /// </summary>
        private void OnEnable()
        {
            StopAll();
            transform.DOKill();
            // Random.Range with int bounds excludes the upper bound, so this returns 0 or 1 and
            // each variant is picked half the time.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                RedKnife.SetActive(true);
                GreedKnife.SetActive(false);
                _currentAnimator = RedKnife.GetComponent<Animator>();
                // A drag widget is added to the active variant's collider with only a press
                // handler, so a press anywhere on that collider calls OnDown.
                this._dragEvent3D = this.AddWidget<DragEvent3DWidget>(RedKnifeCollider.transform).SetDrag(_cam, OnDown, null, null);
                _dragEvent3D.SetUpdatePositionState(false);
            }
            else
            {
                GreedKnife.SetActive(true);
                RedKnife.SetActive(false);
                _currentAnimator = GreedKnife.GetComponent<Animator>();
                _dragEvent3D = this.AddWidget<DragEvent3DWidget>(GreedKnifeCollider.transform).SetDrag(_cam, OnDown, null, null);
                _dragEvent3D.SetUpdatePositionState(false);
            }
            // These lines undo the flight's end state (scale 0.2, spun rotation, progress-bar
            // position) and the flight layer 13.
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
            transform.position = LeftPoint.position;
            ChineseCharacterUtility.ChangeLayer(transform, 12);
            Wink();
            StartChangeState();
        }

        /// <summary>
        /// Any running coroutine on RefSObject is cleared first, so at most one ActionTimeWait loop
        /// is started from here.
        /// </summary>
        public void StartChangeState()
        {
            ChineseCharacterUtility.RemoveAllCor(this.RefSObject);
            _animCors.Add(ChineseCharacterUtility.StartCor(this.RefSObject, ActionTimeWait()));
        }

        public void OnDown(DragEvent3D dragEvent3D)
        {
            // The tail effect is preloaded before the guards, so it happens even when the press is
            // ignored.
            this.PreLoadTail();
            if (!_gameController.isGameStartCanClick)
                return;

            if (!this.isCanClick)
                return;

            // Clearing isCanClick makes further presses return early until Shootting or
            // ActionTimeWait sets it again.
            this.isCanClick = false;
            this._isFlying = false;
            // This stops the ActionTimeWait loop so the knife no longer moves or sinks while it is
            // being shot.
            ChineseCharacterUtility.RemoveAllCor(this.RefSObject);
            this._shootCor = ChineseCharacterUtility.StartCor(this.RefSObject, this.Shootting(true));
            this._gameController.waterGun.isHit = true;
            this._gameController.waterGun.hitPoint = this.transform;
            this._info?.Dispose();
            this._info = Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06207.ogg");
        }

        public override void OnTouch()
        {
            base.OnTouch();
            if (!_gameController.isGameStartCanClick)
                return;

            if (!isCanClick)
                return;

            isCanClick = false;
            _isFlying = false;
            _info?.Dispose();
            _info = Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06207.ogg");
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            // Passing false skips Shootting's 0.1 second wait, so a touch starts the flight on the
            // next frame, while OnDown waits.
            _shootCor = ChineseCharacterUtility.StartCor(RefSObject, Shootting(false));
            _gameController.waterGun.isHit = true;
            _gameController.waterGun.hitPoint = transform;
        }

        public IEnumerator Shootting(bool isNeedWait)
        {
            // With isNeedWait false, time starts at 100, so the wait loop is skipped and the
            // success branch below runs at once.
            float time = 0f;
            bool bo = true;
            if (!isNeedWait)
            {
                time = 100f;
                bo = false;
            }
            // The third child is switched off and then on again, so it is re-enabled even if it
            // was already active.
            this.transform.GetChild(2).gameObject.SetActive(false);
            this.transform.GetChild(2).gameObject.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // The loop polls about every 0.02 seconds and stops once 0.1 seconds of frame time
            // have passed. For example, five polls of 0.02 seconds reach 0.1.
            while (bo)
            {
                time += Time.deltaTime;
                if (time >= 0.1f)
                {
                    bo = false;
                }
                yield return Coro.Wait(0.02f);
            }
            yield return null;
            if (time >= 0.1f)
            {
                // The _isFlying check makes the success, the count change and the flight happen at
                // most once per cycle.
                if (!this._isFlying)
                {
                    this._isFlying = true;
                    this.transform.GetChild(2).gameObject.SetActive(false);
                    this._gameController.Succeed();
                    // The knife is removed from the controller's list only if it is in it, and the
                    // beach knife count drops by one.
                    if (this._gameController.knifes.Contains(this))
                    {
                        this._gameController.knifes.Remove(this);
                    }
                    this._gameController.beachKnifeCount -= 1;
                    Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06203.ogg");
                    EffectManager.HideHolders("钻出效果", this.OutEffect);
                    this.transform.DOKill();
                    // LocalAxisAdd adds 1080 degrees, three full turns about Z, over the same 1
                    // second that the move below takes.
                    this.transform.DOLocalRotate(new Vector3(0f, 0f, 1080f), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLink(gameObject);
                    if (this._barProxy == null)
                    {
                        this._barProxy = AppCore.Facade.GetProxy<ProgressBarProxy>(nameof(ProgressBarProxy));
                    }
                    // The screen position of the bar icon is turned into a world point, which
                    // becomes the flight target.
                    Vector3 vector = this._gameController.UIScreenToWorldPoint(this._barProxy.GetBarIconScreenPos());
                    ChineseCharacterUtility.ChangeLayer(this.transform, 13);
                    this.transform.DOMove(vector, 1f, false).SetLink(gameObject);
                    Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06208.ogg");
                    EffectManager.PlayHolders("通用道具拖尾", this.TailEffect);
                    // The shrink ends after 0.9 seconds, slightly before the 1 second move and
                    // spin. Its callback hides the knife and clears _isFlying for the next enable.
                    this.transform.DOScale(0.2f, 0.9f).SetLink(gameObject).OnComplete(delegate ()
                    {
                        this._gameController.ShowEffect();
                        gameObject.SetActive(false);
                        this._isFlying = false;
                    });
                }
            }
            else if (!this._isFlying)
            {
                ChineseCharacterUtility.StartCor(this.RefSObject, ActionTimeWait());
                this.isCanClick = true;
            }
            yield break;
        }

        /// <summary>
        /// The loop runs every three seconds until a flight starts. The 2.5 second tweens therefore
        /// finish before the next tick.
        /// </summary>
        private IEnumerator ActionTimeWait()
        {
            while (!_isFlying)
            {
                int index = _gameController.Rand(new int[]
                {
                20,
                20,
                20,
                40
                }, 100);
                // Indexes 0, 1 and 2 act only while the knife is raised. Index 3, or any index
                // while the knife is sunk, falls to the last branch.
                if (0 == index && this._isUnthread)
                {
                    this.Wink();
                    EffectManager.HideHolders("钻出效果", OutEffect);
                }
                else if ((1 == index && this._isUnthread) || (2 == index && this._isUnthread))
                {
                    // An exact x comparison works because a finished DOMoveX leaves x equal to its
                    // target. At RightPoint the knife slides left; anywhere else it slides right.
                    if (RightPoint.position.x == this.transform.position.x)
                    {
                        this.transform.DOKill();
                        this.transform.DOMoveX(LeftPoint.position.x, 2.5f, false).SetLink(gameObject);
                    }
                    else
                    {
                        this.transform.DOKill();
                        this.transform.DOMoveX(RightPoint.position.x, 2.5f, false).SetLink(gameObject);
                    }
                    EffectManager.HideHolders("钻出效果", OutEffect);
                }
                else
                {
                    // The Unthread trigger fires on every toggle. The branch then either sinks the
                    // knife to local y -0.44 with clicks off, or raises it to 0.2.
                    this.Unthread();
                    if (this._isUnthread)
                    {
                        this.isCanClick = false;
                        this.transform.DOKill();
                        this.transform.DOLocalMoveY(-0.44f, 1f, false).SetLink(gameObject);
                        _isUnthread = false;
                        EffectManager.HideHolders("钻出效果", OutEffect);
                    }
                    else
                    {
                        this._isUnthread = true;
                        EffectManager.ShowHolders("钻出效果", OutEffect);
                        EffectManager.PlayHolders("钻出效果", OutEffect);
                        this.transform.DOKill();
                        // Clicks are re-enabled only when the one second rise completes, so a
                        // knife that is still rising ignores taps.
                        this.transform.DOLocalMoveY(0.2f, 1f, false).SetLink(gameObject).OnComplete(delegate ()
                        {
                            this.Wink();
                            this.isCanClick = true;
                        });
                        ChineseCharacterUtility.ChangeLayer(this.transform, 12);
                    }
                }
                yield return Coro.Wait(3f);
            }
            yield break;
        }

        public void Wink()
        {
            _currentAnimator.SetTrigger("Wink");
        }

        public override void Shoot()
        {
            // The base Shoot is replaced by this variant's ShootB animator trigger.
            _currentAnimator.SetTrigger("ShootB");
        }

        public override void Unthread()
        {
            _currentAnimator.SetTrigger("Unthread");
        }

        public override void StopAnimation()
        {
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        public void StopAll()
        {
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        private void OnDestroy()
        {
        }

        protected override void OnDispose()
        {
            // Cleanup stops every coroutine on RefSObject, as StopAll and StopAnimation both do.
            base.OnDispose();
            StopAll();
        }
    }
}
