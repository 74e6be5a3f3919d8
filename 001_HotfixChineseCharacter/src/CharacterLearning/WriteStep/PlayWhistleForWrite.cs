/*
 * Plays a gift sequence for a writing step. One of two whistles is picked at random, pops up at a
 * given position, flies along a curved path to a target point, and then plays an animation
 * alongside the sprite's animator. Init starts an async setup that loads two clips chosen by
 * spriteName, then picks the whistle, moves it and its animator under the sprite point, and swaps
 * the clips into an override controller. PlayCor runs the timed show-and-fly coroutine and calls
 * finish at the end. Stop moves both objects back under this transform and hides them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using App.Main;
using ILRuntime.Redstone;
using System;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayWhistleForWrite : PlayItemForWriteBase
    {
        private AnimationClip _idleAnim;
        private AnimationClip _playAnim;
        private Transform[] _whistles;
        private Transform[] _targetPoints;
        private Animator[] _whistleAnimators;
        public GameObject TrailEffect { get; private set; }
        public Transform TrailEffectOriParent { get; private set; }
        private Transform _whistle;
        private Transform _targetPoint;

        protected override void Initialize()
        {
            base.Initialize();
            // Children 2 and 3 are the whistles and children 0 and 1 are their animators, so index
            // i in every array refers to the same whistle.
            _whistles = new Transform[2];
            _whistles[0] = transform.GetChild(2);
            _whistles[1] = transform.GetChild(3);

            _whistleAnimators = new Animator[2];
            _whistleAnimators[0] = transform.GetChild(0).GetComponent<Animator>();
            _whistleAnimators[1] = transform.GetChild(1).GetComponent<Animator>();

            _targetPoints = new Transform[2];
            // The first child four levels down under each animator child is the point the whistle
            // flies to in PlayCor.
            _targetPoints[0] = transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
            _targetPoints[1] = transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0);
        }

        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            // InitParameter is async void, so Init returns before the clips load and before
            // _whistle, _giftAnim and _targetPoint are set.
            InitParameter();
        }

        private async void InitParameter()
        {
            await LoadAnim().SuppressCancellationThrow();
            // Skips all setup if the object was deactivated while the clips were loading.
            if (!gameObject.activeInHierarchy)
                return;

            _inBoxScale = 2;
            showDuration = 1.5f;

            // Random.Range with int arguments excludes the upper bound, so Ran is 0 or 1.
            int Ran = UnityEngine.Random.Range(0, _whistles.Length);
            _whistle = _whistles[Ran];
            _giftAnim = _whistleAnimators[Ran];
            _targetPoint = _targetPoints[Ran];
            showContainEffect = _whistle.Find("礼物展示特效").gameObject;
            _trailEffect = _whistle.Find("礼物展示特效_道具拖尾").gameObject;

            // Child 1 of the animator stays hidden until the whistle lands in PlayCor.
            _giftAnim.transform.GetChild(1).gameObject.SetActive(false);
            _giftAnim.gameObject.SetActive(true);
            _giftAnim.transform.SetParent(_spritePoint);
            _giftAnim.transform.localPosition = Vector3.zero;
            _giftAnim.transform.localScale = Vector3.one;
            _giftAnim.transform.localEulerAngles = Vector3.zero;

            // A new override controller wraps the current one, so the loaded clips replace the two
            // named clips on this animator only.
            var overrideController = new AnimatorOverrideController(_giftAnim.runtimeAnimatorController);
            _giftAnim.runtimeAnimatorController = overrideController;
            overrideController["taiyi_Whistle_dj"] = _playAnim;
            overrideController["taiyi_Whistle_dj_idle"] = _idleAnim;

            _whistle.DOKill();
            _whistle.SetParent(_spritePoint);
            // Parking the whistle 100 units below the sprite point is how it is hidden here, in
            // PlayCor and in Stop.
            _whistle.localPosition = Vector3.up * -100f;
            _whistle.localScale = Vector3.one;
        }

        private async UniTask LoadAnim()
        {
            var loadTask = new UniTask<IRes<AnimationClip>>[2];
            // Clips are requested only for these two sprite names.
            switch (spriteName)
            {
                case "太一":
                    loadTask[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/taiyi_whistle_dj.anim", Token).AsUniTask();
                    loadTask[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/taiyi_whistle_dj_idle.anim", Token).AsUniTask();
                    break;
                case "磊兽":
                    loadTask[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/leishou_whistle_dj.anim", Token).AsUniTask();
                    loadTask[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/leishou_whistle_dj_idle.anim", Token).AsUniTask();
                    break;
            }
            var res = await UniTask.WhenAll(loadTask).SuppressCancellationThrow();
            // If the object was disposed or the first clip failed to load, no clips are assigned
            // and _playClipLength is left unchanged.
            if (IsDisposed || res.Item2[0] == null || !res.Item2[0].IsLoaded) return;
            _playAnim = res.Item2[0].Result;
            _idleAnim = res.Item2[1].Result;
            _playClipLength = _playAnim.length;
        }
        protected override System.Collections.IEnumerator PlayCor(Vector3 pos, Action finish)
        {
            _spriteAnimator.SetTrigger("Idle");
            _whistle.DOKill();
            _whistle.localPosition = Vector3.up * -100f;
            // Without a sprite prefab the coroutine ends early and finish is never called.
            if (null == _spritePrefab)
                yield break;
            // The sprite moves to layer 13 for the show and is put back on layer 0 before finish.
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 13);
            _whistle.position = pos;
            _whistle.localEulerAngles = _rotate;
            _whistle.localScale = Vector3.zero;
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg");
            yield return Coro.Wait(0.2f);
            // After a 0.2 s pause the whistle grows to _inBoxScale over 0.5 s, which fits inside
            // the showDuration wait of 1.5 s.
            _whistle.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(_whistle.gameObject);
            yield return Coro.Wait(showDuration);

            var targetEndPos = _targetPoint.position;
            var flyDuration = 0.45f;
            var whistlePath = new Vector3[] { pos, Vector3.zero, targetEndPos };
            // The control point is the midpoint raised by 1.1. For example, pos (0,0,0) and target
            // (2,0,0) give (1,1.1,0), which makes the path arc upward.
            whistlePath[1] = whistlePath[0] + (whistlePath[2] - whistlePath[0]) * 0.5f + Vector3.up * 1.1f;
            App.Main.EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            // Path, scale and rotation all share the 0.45 s linear timing, so the whistle arrives
            // at the target at scale 1 with zero rotation.
            _whistle.DOPath(whistlePath, flyDuration, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLink(_whistle.gameObject);
            _whistle.DOScale(1, flyDuration).SetEase(Ease.Linear).SetLink(_whistle.gameObject);
            _whistle.DOLocalRotate(Vector3.zero, flyDuration).SetEase(Ease.Linear).SetLink(_whistle.gameObject);
            if (spriteName == "太一")
            {
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty084.ogg");
            }
            else
            {
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty075.ogg");
            }

            yield return Coro.Wait(flyDuration);
            App.Main.EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
            // Once it lands, the flying whistle is hidden and the animator's own copy takes over.
            _whistle.DOKill();
            _whistle.localPosition = Vector3.up * -100f;
            _giftAnim.transform.GetChild(1).gameObject.SetActive(true);
            _spriteAnimator.SetTrigger("PlayWhistle");
            _giftAnim.SetTrigger("Play");
            yield return Coro.Wait(_playClipLength);
            _giftAnim.gameObject.SetActive(false);
            yield return Coro.Wait(0.3f);
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 0);
            finish();
            // The sprite returns to Idle only if the base class has not marked the sequence
            // finished.
            if (!isFinished) _spriteAnimator.SetTrigger("Idle");
        }

        public override void Stop()
        {
            base.Stop();
            if (null != _giftAnim)
            {
                // Putting both objects back under this transform lets a later Init reparent them
                // again.
                _giftAnim.transform.SetParent(transform);
                _giftAnim.gameObject.SetActive(false);
            }
            if (null != _whistle && null != gameObject)
            {
                _whistle.DOKill();
                _whistle.SetParent(transform);
                _whistle.localPosition = Vector3.up * -100f;
            }
        }

        protected PlayWhistleForWrite(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
