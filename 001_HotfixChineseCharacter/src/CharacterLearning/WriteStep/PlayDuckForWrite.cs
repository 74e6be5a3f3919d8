/*
 * Plays a gift sequence in which a duck model appears at a given position, arcs along a curved
 * path onto a bone of an animated model, and then that model plays a swapped-in animation while
 * the sprite plays its own trigger. Init starts an asynchronous load of two clips chosen by
 * spriteName. Once the clips arrive, InitParameter installs them in an AnimatorOverrideController
 * on Anim and parents Anim under the sprite point. PlayCor then runs the timed tweens, sounds,
 * effects and layer changes and calls finish. Stop parents the objects back and hides the effects.
 * Initialize reads Anim and Duck, which InitFinder assigns.
 */
using System;
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayDuckForWrite : PlayItemForWriteBase
    {
        private AnimationClip _idleAnim;
        private AnimationClip _playAnim;
        /// <summary>
        /// Children 1 to 7 of Anim's transform; hidden while the duck flies and shown when the play
        /// animation starts.
        /// </summary>
        private GameObject[] _duckRendererObjs;

        protected override void Initialize()
        {
            base.Initialize();
            // The count is fixed at 7, and i + 1 skips child 0, so Anim needs at least eight
            // children or GetChild throws.
            _duckRendererObjs = new GameObject[7];
            for (var i = 0; i < 7; i++)
            {
                _duckRendererObjs[i] = Anim.transform.GetChild(i + 1).gameObject;
            }

            showContainEffect = Duck.transform.Find("礼物展示特效").gameObject;

            _trailEffect = BaseView.FindObject(
                "鸭子/汉字新字教学@小鸭子21_06_NOani_0 (1)/Rectangle001/Rectangle002/Point001/Point002/pelvis/礼物展示特效_道具拖尾",
                transform);
        }

        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            InitParameter();
        }

        /// <summary>
        /// Init does not wait for this method, so the values below are set only after the clips
        /// finish loading.
        /// </summary>
        private async void InitParameter()
        {
            await LoadAnim().SuppressCancellationThrow();
            // If the object was deactivated during loading, setup is skipped and the clips are not
            // installed.
            if (!gameObject.activeInHierarchy) return;
            _rotate = new Vector3(0, -45, 0);
            _offset = new Vector3(0.15f, 0, 0);
            _inBoxScale = 1.3f;
            showDuration = 1.5f;
            _giftAnim = Anim;
            for (var i = 0; i < _duckRendererObjs.Length; i++)
            {
                _duckRendererObjs[i].SetActive(false);
            }

            _giftAnim.gameObject.SetActive(true);
            // Identity local transform under the sprite point, so the animated model follows the
            // sprite exactly.
            _giftAnim.transform.SetParent(_spritePoint);
            _giftAnim.transform.localPosition = Vector3.zero;
            _giftAnim.transform.localEulerAngles = Vector3.zero;
            _giftAnim.transform.localScale = Vector3.one;

            // Wraps the existing controller and replaces clips by their original names, so the
            // states and triggers stay the same while the motion changes.
            var overrideAnimatorController = new AnimatorOverrideController(_giftAnim.runtimeAnimatorController);
            _giftAnim.runtimeAnimatorController = overrideAnimatorController;
            overrideAnimatorController["bishuiyu_Duck_dj"] = _playAnim;
            overrideAnimatorController["bishuiyu_Duck_dj_idle"] = _idleAnim;
            // Parks the duck 100 units below its parent, out of view, until PlayCor moves it.
            Duck.localPosition = Vector3.up * -100;
        }

        private async UniTask LoadAnim()
        {
            // Slot 0 holds the play clip and slot 1 the idle clip; LoadAnim reads them back by
            // these indices.
            var tasks = new UniTask<IRes<AnimationClip>>[2];

            // Only these two sprite names start any load; for other names the slots keep their
            // default values.
            switch (spriteName)
            {
                case "壁水貐":
                    tasks[0] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_playgift.seg/animation/bishuiyu_duck_dj.anim", Token)
                        .AsUniTask();
                    tasks[1] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_playgift.seg/animation/bishuiyu_duck_dj_idle.anim",
                            Token)
                        .AsUniTask();
                    break;
                case "午马":
                    tasks[0] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_playgift.seg/animation/wuma_duck_dj.anim", Token)
                        .AsUniTask();
                    tasks[1] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_playgift.seg/animation/wuma_duck_dj_idle.anim", Token)
                        .AsUniTask();
                    break;
            }

            var (_, res) = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            if (IsDisposed) return;
            // Only slot 0 is checked, and slot 1 is read on the assumption that it loaded as well.
            // _playClipLength sets how long PlayCor waits for the play animation.
            if (res[0] != null && res[0].IsLoaded)
            {
                _playAnim = res[0].Result;
                _idleAnim = res[1].Result;
                _playClipLength = _playAnim.length;
            }
        }

        protected override IEnumerator PlayCor(Vector3 pos, Action finish)
        {
            yield return null;
            _spriteAnimator.SetTrigger("Idle");
            Duck.localPosition = Vector3.up * -100;

            // With no sprite prefab, the coroutine ends without calling finish.
            if (null == _spritePrefab)
            {
                yield break;
            }

            // The sprite is kept on layer 13 for the whole show and returned to layer 0 just
            // before finish.
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 13);
            pos += _offset; //加上预设偏移量
            Duck.position = pos;
            Duck.eulerAngles = _rotate;

            // Starts at zero scale. After 0.2 s it grows to _inBoxScale (1.3) over 0.5 s with an
            // OutBack overshoot, and it holds until showDuration (1.5 s) has elapsed.
            Duck.localScale = Vector3.zero;
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg");

            yield return Coro.Wait(0.2f);
            Duck.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(Duck.gameObject);
            yield return Coro.Wait(showDuration);

            var target = TargetPoint.position;
            var time = 0.45f; //设置出去的时间
            var apex = Vector3.zero;

            var waypoints = new Vector3[]
            {
                Duck.position,
                apex,
                target
            };

            // Apex is the midpoint lifted by 1.1. For example, a start of (0,0,0) and a target of
            // (2,0,0) give an apex of (1,1.1,0), so the CatmullRom path through the three points
            // forms an arc.
            apex = waypoints[0] + (waypoints[2] - waypoints[0]) * 0.5f + Vector3.up * 1.1f;
            waypoints[1] = apex;

            EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            // Path, rotation and scale all run linearly over the same 0.45 s, so the duck reaches
            // the target with its rotation and scale 1. SetLink ties each tween to the duck's
            // GameObject.
            Duck.DOPath(waypoints, time, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear)
                .SetLink(Duck.gameObject);

            Duck.DORotate(TargetPoint.eulerAngles, time).SetEase(Ease.Linear)
                .SetLink(Duck.gameObject);
            Duck.DOScale(1, time).SetEase(Ease.Linear)
                .SetLink(Duck.gameObject);
            if (spriteName == "壁水貐")
            {
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty073.ogg");
            }
            else
            {
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty082.ogg");
            }

            yield return Coro.Wait(time);
            EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
            // Kills any leftover tweens before parking the duck, so none of them moves it again.
            Duck.DOKill();
            Duck.localPosition = Vector3.up * -100;


            // Reveals the renderer children that InitParameter hid, together with the play trigger
            // below.
            for (var i = 0; i < _duckRendererObjs.Length; i++)
            {
                _duckRendererObjs[i].SetActive(true);
            }


            ChineseCharacterUtility.ChangeLayer(_giftAnim.transform, 13);
            _spriteAnimator.SetTrigger("PlayDuck");
            _giftAnim.SetTrigger("Play");
            if (spriteName == "壁水貐")
            {
                // Hiding before showing restarts the effect if it is still visible from a previous
                // play.
                EffectManager.HideHolders("碧水鸭子特效", DuckEffect);
                EffectManager.ShowHolders("碧水鸭子特效", DuckEffect);
                ChineseCharacterUtility.ChangeLayer(DuckEffect.transform, 13);
                // Together the two waits last _playClipLength. The animated model drops to layer
                // 12 for the final 0.2 s.
                yield return Coro.Wait(_playClipLength - 0.2f);
                ChineseCharacterUtility.ChangeLayer(_giftAnim.transform, 12);
                yield return Coro.Wait(0.2f);
                EffectManager.HideHolders("碧水鸭子特效", DuckEffect);
            }
            else
            {
                // The other sprite waits for the full clip and then shows the disappear effect
                // instead.
                yield return Coro.Wait(_playClipLength);
                EffectManager.ShowHolders("消失特效", DisappearEffect);
                ChineseCharacterUtility.ChangeLayer(DisappearEffect.transform, 13);
            }

            _giftAnim.gameObject.SetActive(false);

            yield return Coro.Wait(0.3f);
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 0);
            finish();
            // isFinished is shared with the base class; if it is still false, the sprite returns
            // to its idle state after finish.
            if (!isFinished)
            {
                _spriteAnimator.SetTrigger("Idle");
            }
        }

        /// <summary>
        /// Each object is checked before use, since Stop can run before InitParameter has set
        /// _giftAnim or after objects are destroyed. Anim and Duck go back under this transform so
        /// that they leave the sprite point.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (_giftAnim != null)
            {
                _giftAnim.transform.SetParent(this.transform);
                _giftAnim.gameObject.SetActive(false);
            }

            if (Duck)
            {
                Duck.DOKill();
                Duck.SetParent(this.transform);
                Duck.localPosition = Vector3.up * -100;
            }

            if (DuckEffect)
            {
                EffectManager.HideHolders("碧水鸭子特效", DuckEffect);
            }

            if (DisappearEffect)
            {
                EffectManager.HideHolders("消失特效", DisappearEffect);
            }
        }

        public Animator Anim { get; private set; }

        public Transform Duck { get; private set; }

        public Transform TargetPoint { get; private set; }

        public GameObject DuckEffect { get; private set; }

        public GameObject DisappearEffect { get; private set; }


        protected PlayDuckForWrite(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Every lookup is relative to this transform. TargetPoint is a bone inside Anim's model,
        /// so the duck's flight ends on the animated model.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@小鸭子21_06_NOani_0", transform)
                .GetComponent<Animator>();
            Duck = BaseView.FindObject("鸭子", transform).transform;
            TargetPoint = BaseView
                .FindObject("汉字新字教学@小鸭子21_06_NOani_0/Rectangle001/Rectangle002/Point001/Point002/pelvis/Spine1",
                    transform)
                .transform;
            DuckEffect = BaseView.FindObject("碧水鸭子特效", transform);
            DisappearEffect = BaseView.FindObject("消失特效", transform);
        }
    }
}
