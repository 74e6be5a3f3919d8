/*
 * Plays a balloon gift sequence for one of several sprites in the write step. The balloon grows at
 * a given point, flies along a curved path to a target point, and then the sprite and the balloon
 * animator play a clip before a pop effect shows. InitFinder locates the scene objects, Initialize
 * caches the three color variants and the effects under the balloon, and Init starts an
 * asynchronous load of per-sprite clips that are swapped into an override controller. PlayCor runs
 * the timed sequence as a coroutine and calls finish at its end, while Stop reparents and hides
 * everything so a later play starts from the parked state.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Playables;
using static XPI.Res;
using DG.Tweening;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayBalloonForWrite : PlayItemForWriteBase
    {
        public Animator Anim { get; private set; }
        public Transform Balloon { get; private set; }
        public Transform TargetPoint { get; private set; }
        public GameObject PopEffect { get; private set; }
        /// <summary>
        /// _idleAnim and _playAnim stay null until LoadAnim finishes, and the length of _playAnim
        /// decides how long PlayCor waits before the pop.
        /// </summary>
        private AnimationClip _idleAnim;
        private AnimationClip _playAnim;
        private GameObject[] _balloonColors;
        /// <summary>
        /// Index of the color variant picked in InitParameter; PlayCor uses it to show the matching
        /// child of the gift animator.
        /// </summary>
        private int _color;
        /// <summary>
        /// _delays[0] is the default lead time between the pop and the end of the play clip;
        /// _delays[1] is used only in one sprite's case in PlayCor.
        /// </summary>
        private float[] _delays = new float[]
        {
            1f, 1.8f
        };

        protected PlayBalloonForWrite(Transform transform) : base(transform) { }

        /// <summary>
        /// Reads Balloon, so InitFinder must have assigned it first, and the balloon's first child
        /// must have at least three children, one per color variant.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _balloonColors = new GameObject[3];
            _balloonColors[0] = Balloon.GetChild(0).GetChild(0).gameObject;
            _balloonColors[1] = Balloon.GetChild(0).GetChild(1).gameObject;
            _balloonColors[2] = Balloon.GetChild(0).GetChild(2).gameObject;
            showContainEffect = Balloon.Find("礼物展示特效").gameObject;
            _trailEffect = BaseView.FindObject("气球/汉字新字教学@气球_NOani_0 (1)/气球_00/气球_01/礼物展示特效_道具拖尾", transform);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@气球_NOani_0", transform).GetComponent<Animator>();
            Balloon = BaseView.FindObject("气球", transform).transform;
            TargetPoint = BaseView.FindObject("汉字新字教学@气球_NOani_0/气球_00/气球_01/气球_02", transform).transform;
            PopEffect = BaseView.FindObject("磊兽/磊兽气球特效_2气球破裂", transform);
        }

        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            InitParameter();
        }

        /// <summary>
        /// Declared async void, so Init returns before loading ends and a PlayCor started early may
        /// run before the clips are assigned.
        /// </summary>
        async void InitParameter()
        {
            await LoadAnim().SuppressCancellationThrow();
            // If the object was deactivated while loading, all setup is skipped and the balloon
            // and animator stay where they were.
            if (this.gameObject.activeInHierarchy)
            {
                _inBoxScale = 1f;
                showDuration = 1.5f;
                _giftAnim = Anim;
                // Random.Range with int bounds excludes the upper bound, so _color is 0, 1 or 2.
                // Only that variant stays active, and each gift animator child is hidden until
                // PlayCor shows the chosen one.
                _color = UnityEngine.Random.Range(0, _balloonColors.Length);
                for (int i = 0; i < _balloonColors.Length; i++)
                {
                    _balloonColors[i].SetActive(i == _color);
                    _giftAnim.transform.GetChild(i).gameObject.SetActive(false);
                }

                // The gift animator is moved under the sprite point with an identity local
                // transform so it follows the sprite.
                _giftAnim.gameObject.SetActive(true);
                _giftAnim.transform.SetParent(_spritePoint);
                _giftAnim.transform.localPosition = Vector3.zero;
                _giftAnim.transform.localEulerAngles = Vector3.zero;
                _giftAnim.transform.localScale = Vector3.one;

                // Wrapping the current controller in an override controller lets the loaded clips
                // replace the clips of the two named entries without changing the state machine.
                var ctrl = new AnimatorOverrideController(_giftAnim.runtimeAnimatorController);
                _giftAnim.runtimeAnimatorController = ctrl;
                ctrl["bishuiyu_Balloon_dj"] = _playAnim;
                ctrl["bishuiyu_Balloon_dj_idle"] = _idleAnim;

                // The balloon is parked 100 units below the sprite point, and every reset in this
                // class returns it to that offset.
                Balloon.SetParent(_spritePoint);
                Balloon.localScale = Vector3.one;
                Balloon.localPosition = Vector3.up * -100f;
            }
        }

        /// <summary>
        /// Loads the play clip and the idle clip for the current sprite name in parallel, with
        /// index 0 for the play clip and index 1 for the idle clip.
        /// </summary>
        private async UniTask LoadAnim()
        {
            var tasks = new UniTask<IRes<AnimationClip>>[2];
            switch (spriteName)
            {
                case "壁水貐":
                    tasks[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/bishuiyu_balloon_dj.anim", Token)
                        .AsUniTask();
                    tasks[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/bishuiyu_balloon_dj_idle.anim", Token)
                        .AsUniTask();
                    break;
                case "磊兽":
                    tasks[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/leishou_balloon_dj.anim", Token)
                        .AsUniTask();
                    tasks[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/leishou_balloon_dj_idle.anim", Token)
                        .AsUniTask();
                    break;
                case "戌狗":
                    tasks[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_balloon_dj.anim", Token)
                        .AsUniTask();
                    tasks[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_balloon_dj_idle.anim", Token)
                        .AsUniTask();
                    break;
            }

            // On cancellation or disposal nothing is assigned, and the null-conditional reads
            // tolerate a slot that produced no resource by leaving that clip null.
            var results = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            if (IsDisposed || results.Item1 || results.Item2 == null) return;
            _playAnim = results.Item2[0]?.Result;
            _idleAnim = results.Item2[1]?.Result;
            // _playClipLength is updated only when a play clip was loaded.
            if (_playAnim != null) _playClipLength = _playAnim.length;
        }

        /// <summary>
        /// Every step waits a fixed time, so the total length follows from the numbers below. The
        /// sprite is put on layer 13 while the sequence runs and returned to layer 0 before finish
        /// is called.
        /// </summary>
        protected override IEnumerator PlayCor(Vector3 pos, Action finish)
        {
            yield return null;
            _spriteAnimator.SetTrigger("Idle");
            // Kills tweens left from an earlier play before the balloon is repositioned.
            Balloon.DOKill();
            Balloon.localPosition = Vector3.up * -100f;
            // Ends without calling finish when there is no sprite prefab.
            if (null == (UnityEngine.Object)_spritePrefab) yield break;
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 13);
            pos += _offset;
            Balloon.position = pos;
            // The balloon starts at zero scale. After 0.2 s it grows to _inBoxScale (1) over 0.5 s
            // with an overshooting ease, and then stays shown for showDuration (1.5 s).
            Balloon.localScale = Vector3.zero;
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg");
            yield return Coro.Wait(0.2f);
            Balloon.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(Balloon.gameObject);
            yield return Coro.Wait(showDuration);
            Vector3 target = TargetPoint.position;
            float duration = 0.5f;
            Vector3 start = pos;
            Vector3 end = target;
            // The control point lies halfway between start and target and is raised 1.1 units, so
            // from (0,0,0) to (2,0,0) it is (1,1.1,0) and the Catmull-Rom path arcs upward.
            Vector3 mid = start + (end - start) * 0.5f + Vector3.up * 1.1f;
            Vector3[] path = new Vector3[] { start, mid, end };
            App.Main.EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            Balloon.DOPath(path, duration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLink(Balloon.gameObject);
            Balloon.DOScale(1f, duration).SetEase(Ease.Linear).SetLink(Balloon.gameObject);

            float delay = _delays[0];
            // Each case waits out the 0.5 s flight, hides the trail and balloon, shows the chosen
            // color child and fires both animators' play triggers. The cases differ only in when
            // the sound plays and in the lead time used.
            switch (spriteName)
            {
                case "磊兽":
                    Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty076.ogg");
                    yield return Coro.Wait(duration);
                    App.Main.EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
                    Balloon.DOKill();
                    Balloon.localPosition = Vector3.up * -100f;
                    _giftAnim.transform.GetChild(_color).gameObject.SetActive(true);
                    _spriteAnimator.SetTrigger("PlayBalloon");
                    _giftAnim.SetTrigger("Play");
                    Transform head = GetTransform(_spritePrefab.transform, "head");
                    // With a 3 s play clip this waits 3 - 1.8 = 1.2 s before the pop, then 1.8 +
                    // 0.3 = 2.1 s after it, for 3.3 s in all after the triggers.
                    delay = _delays[1];
                    yield return Coro.Wait(_playClipLength - delay);
                    break;
                case "戌狗":
                    yield return Coro.Wait(duration);
                    App.Main.EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
                    Balloon.DOKill();
                    Balloon.localPosition = Vector3.up * -100f;
                    _giftAnim.transform.GetChild(_color).gameObject.SetActive(true);
                    _spriteAnimator.SetTrigger("PlayBalloon");
                    _giftAnim.SetTrigger("Play");
                    Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty088.ogg");
                    yield return Coro.Wait(_playClipLength - delay);
                    break;
                default:
                    Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty074.ogg");
                    yield return Coro.Wait(duration);
                    App.Main.EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
                    Balloon.DOKill();
                    Balloon.localPosition = Vector3.up * -100f;
                    _giftAnim.transform.GetChild(_color).gameObject.SetActive(true);
                    _spriteAnimator.SetTrigger("PlayBalloon");
                    _giftAnim.SetTrigger("Play");
                    // With a 3 s play clip this waits 3 - 1 = 2 s before the pop and 1 + 0.3 = 1.3
                    // s after it.
                    yield return Coro.Wait(_playClipLength - delay);
                    break;
            }
            // The pop effect appears at the moment the gift animator is hidden, before the clip's
            // full length has passed.
            App.Main.EffectManager.ShowHolders("磊兽气球特效_2气球破裂", PopEffect);
            _giftAnim.gameObject.SetActive(false);
            yield return Coro.Wait(delay + 0.3f);

            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 0);
            // finish runs before the idle reset, so the idle trigger is set only when isFinished
            // is still false after the callback.
            finish();
            if (!isFinished)
            {
                _spriteAnimator.SetTrigger("Idle");
            }
        }

        /// <summary>
        /// Puts the gift animator and balloon back under this object and hides the color variants
        /// and the pop effect. Each step is guarded, so Stop still works if setup never ran.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (_giftAnim != null)
            {
                _giftAnim.transform.SetParent(transform);
                _giftAnim.gameObject.SetActive(false);
            }
            if (null != Balloon)
            {
                Balloon.DOKill();
                Balloon.SetParent(transform);
                Balloon.localPosition = Vector3.up * -100f;
            }
            if (_balloonColors != null)
            {
                for (var i = 0; i < _balloonColors.Length; i++)
                    _balloonColors[i].SetActive(false);
            }
            if(null != PopEffect)
            {
                App.Main.EffectManager.HideHolders("磊兽气球特效_2气球破裂", PopEffect);
            }
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
