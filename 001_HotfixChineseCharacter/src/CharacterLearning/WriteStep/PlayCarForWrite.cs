/*
 * Plays a gift reward in which a car prop pops up at a given position, flies along a curve onto a
 * point on the sprite, and then the sprite and the gift animator play a paired animation. Init
 * triggers InitParameter, which loads two clips chosen by spriteName without blocking Init. Once
 * they load, it moves the gift animator under the sprite point and swaps those clips into its
 * controller. PlayCor runs the timed sequence and calls finish. Between plays the car waits parked
 * at local y = -100, which PlayCor and Stop both restore.
 */
using System;
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayCarForWrite : PlayItemForWriteBase
    {
        /// <summary>
        /// Root transform of the prop; the pop-in, flight, scale and rotation tweens all act on it.
        /// </summary>
        public Transform Car { get; private set; }
        public Animator Anim { get; private set; }
        public Transform TargetPoint { get; private set; }

        public GameObject CarEffect { get; private set; }
        public GameObject FallEffect { get; private set; }

        public Transform TrailEffectPoint { get; private set; }
        public GameObject TrailEffect { get; private set; }

        #region Anim

        private AnimationClip _idleAnim;
        private AnimationClip _playAnim;

        #endregion

        protected PlayCarForWrite(Transform transform) : base(transform)
        {
        }


        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            InitParameter();
            // Needs Car to be assigned already, so it relies on InitFinder having run before this
            // line.
            showContainEffect = Car.Find("礼物展示特效").gameObject;
            // The lookup path runs through the animator object under this transform.
            _trailEffect = BaseView.FindObject("小汽车/汉字新字教学@小汽车21_06_NOani_0 (1)/小车_1/小车_2/礼物展示特效_道具拖尾", transform);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Car = BaseView.FindObject("小汽车", transform).transform;
            Anim = BaseView.FindObject("汉字新字教学@小汽车21_06_NOani_0", transform)
                .GetComponent<Animator>();
            TargetPoint = BaseView.FindObject("汉字新字教学@小汽车21_06_NOani_0/小车_1/小车_2/小车_3", transform).transform;
            TrailEffectPoint = BaseView.FindObject("小汽车", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            TrailEffect = BaseView.FindObject("FlyTrailEffect", outParent);
        }

        /// <summary>
        /// Async void, so Init does not wait for it; nothing below runs if loading is cancelled or
        /// the object is inactive once loading ends.
        /// </summary>
        public async void InitParameter()
        {
            bool isCanceled = (await LoadAnim().SuppressCancellationThrow());
            if (isCanceled)
            {
                return;
            }

            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            // Pop-in scale and how long the car is shown, in seconds, before it flies.
            _inBoxScale = 4.2f;
            showDuration = 1.5f;
            _rotate = new Vector3(0, -222.8f, 0);
            _offset = new Vector3(0, 0.1f, 0);
            _giftAnim = Anim;

            // The first child stays hidden until the car lands, when PlayCor shows it.
            _giftAnim.transform.GetChild(0).gameObject.SetActive(false);

            _giftAnim.gameObject.SetActive(true);
            _giftAnim.transform.SetParent(_spritePoint);
            _giftAnim.transform.localPosition = Vector3.zero;
            _giftAnim.transform.localScale = Vector3.one;
            // Wraps the existing controller so the clip slots keyed by the two names below play
            // the clips loaded for the current sprite.
            var controller = new AnimatorOverrideController(_giftAnim.runtimeAnimatorController);
            _giftAnim.runtimeAnimatorController = controller;
            controller["taiyi_Car_dj"] = _playAnim;
            controller["taiyi_Car_dj_idle"] = _idleAnim;

            // Parks the car out of view until PlayCor places it.
            Car.localPosition = Vector3.up * -100;
        }

        private async UniTask LoadAnim()
        {
            // Slot 0 holds the play clip and slot 1 the idle clip, matching how results are read
            // below.
            UniTask<IRes<AnimationClip>>[] loadTasks = new UniTask<IRes<AnimationClip>>[2];
            switch (spriteName)
            {
                case "太一":
                    loadTasks[0] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_playgift.seg/animation/taiyi_car_dj.anim",
                            token: Token)
                        .AsUniTask(true);
                    loadTasks[1] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_playgift.seg/animation/taiyi_car_dj_idle.anim",
                            token: Token)
                        .AsUniTask(true);
                    break;
                case "戌狗":
                    loadTasks[0] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_car_dj.anim",
                            token: Token)
                        .AsUniTask(true);
                    loadTasks[1] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_car_dj_idle.anim",
                            token: Token)
                        .AsUniTask(true);
                    break;
            }

            // Item2 holds the loaded resources in the same order as loadTasks.
            var result = await UniTask.WhenAll(loadTasks).SuppressCancellationThrow();
            var tuple = result.Item2;
            if (IsDisposed || tuple[0] == null)
            {
                return;
            }

            _playAnim = tuple[0].Result;
            _idleAnim = tuple[1].Result;
            // PlayCor uses this length to time the hand-off after the Play trigger.
            _playClipLength = _playAnim.length;
        }

        protected override IEnumerator PlayCor(Vector3 pos, Action finish)
        {
            yield return null;
            _spriteAnimator.SetTrigger("Idle");
            Car.DOKill();
            Car.localPosition = Vector3.up * -100;

            if (null == _spritePrefab)
            {
                yield break;
            }

            // Puts sprite and gift on layer 13 while playing; both go back to layer 0 later.
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 13);
            ChineseCharacterUtility.ChangeLayer(_giftAnim.transform, 13);

            // Raises the start point by 0.1 on y.
            pos += _offset;

            Car.position = pos;
            Car.eulerAngles = _rotate;
            // Starts at zero scale so the OutBack tween pops it up to 4.2; the car is on screen
            // for 0.2 + 1.5 = 1.7 s before the flight.
            Car.localScale = Vector3.zero;
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg", false);
            yield return Coro.Wait(0.2f);
            Car.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(Car.gameObject);
            yield return Coro.Wait(showDuration);


            var start = pos;
            var end = TargetPoint.position;
            var duration = 0.5f;
            var midPoints = new Vector3[3];
            midPoints[0] = start;
            midPoints[2] = end;
            // The middle point is the midpoint raised by 1.1, so start (0,0,0) and end (2,0,0)
            // give (1,1.1,0), and the CatmullRom path arcs upward.
            midPoints[1] = midPoints[0] + (midPoints[2] - midPoints[0]) * 0.5f + Vector3.up * 1.1f;
            App.Main.EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            Car.DOPath(midPoints, duration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear)
                .SetLink(Car.gameObject);
            // Over the same 0.5 s the car shrinks from 4.2 to 2.2 and turns to match the target's
            // rotation, landing aligned with it.
            Car.DOScale(2.2f, duration).SetEase(Ease.Linear).SetLink(Car.gameObject);
            Car.DORotate(TargetPoint.eulerAngles, duration).SetEase(Ease.Linear).SetLink(Car.gameObject);
            if (_spritePrefab.gameObject.name.Contains("太一"))
            {
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty083.ogg", false);
            }
            else
            {
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty087.ogg", false);
            }

            yield return Coro.Wait(duration);
            App.Main.EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);

            // Once the car lands it is parked again and the animator's child takes its place.
            Car.localPosition = Vector3.up * -100;
            _giftAnim.transform.GetChild(0).gameObject.SetActive(true);
            _spriteAnimator.SetTrigger("PlayCar");
            _giftAnim.SetTrigger("Play");

            // The sprite-name check is the same one used for the flight sound. With a 3 s clip
            // this branch lasts 1.5 + 0.8 + 1 = 3.3 s, and the other lasts 2.5 + 0.5 + 0.5 = 3.5
            // s.
            if (_spritePrefab.gameObject.name.Contains("太一"))
            {
                yield return Coro.Wait(_playClipLength - 1.5f);

                ChineseCharacterUtility.ChangeLayer(_giftAnim.transform, 0);
                yield return Coro.Wait(0.8f);
                _giftAnim.gameObject.SetActive(false);
                yield return Coro.Wait(1);
            }else
            {
                yield return Coro.Wait(_playClipLength - 0.5f);

                ChineseCharacterUtility.ChangeLayer(_giftAnim.transform, 0);
                yield return Coro.Wait(0.5f);
                // A world-space target, not one relative to the sprite.
                _giftAnim.transform.DOMove(new Vector3(0.5f, 0, -0.9f), 0.5f).SetEase(Ease.Linear)
                    .SetLink(_giftAnim.gameObject);
                yield return Coro.Wait(0.5f);
                _giftAnim.gameObject.SetActive(false);
            }
            


            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 0);

            // The idle trigger below fires only if isFinished is still false after finish returns.
            finish();

            if (isFinished == false)
            {
                _spriteAnimator.SetTrigger("Idle");
            }
        }

        /// <summary>
        /// Returns the animator and the car to this transform and hides them. Car.DOKill ends any
        /// flight or scale tweens still running.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (_giftAnim != null)
            {
                _giftAnim.transform.SetParent(transform);
                _giftAnim.gameObject.SetActive(false);
            }

            if (Car != null && gameObject!=null)
            {
                Car.DOKill();
                Car.SetParent(transform);
                Car.localPosition = Vector3.up * -100;
            }
        }
    }
}
