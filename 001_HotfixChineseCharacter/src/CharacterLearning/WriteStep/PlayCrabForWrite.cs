/*
 * Plays a crab reward sequence for a character-writing step. Init runs the base setup and then
 * starts an asynchronous load of two animation clips chosen by spriteName. When the load finishes,
 * InitParameter moves the crab animator under the sprite point and swaps its default clips.
 * PlayCor pops the crab in, arcs it to a landing point chosen by the sprite prefab's name, plays
 * the pickup animation and then calls finish. Stop kills tweens, hides the effects and moves the
 * animator and crab back under this transform.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Babybus.Evo.Caching;
using static Hotfix.Audio;
using static XPI.Res;
using ILRuntime.Redstone;
using Animancer;
using UnityEngine;
using Animator = UnityEngine.Animator;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 汉字新字教学玩法画面-螃蟹
    /// </summary>
    public class PlayCrabForWrite : PlayItemForWriteBase
    {
        /// <summary>
        /// Set in InitFinder; InitParameter assigns it to _giftAnim, which is the animator PlayCor
        /// triggers.
        /// </summary>
        public Animator Anim { get; private set; }
        public Transform Shadow { get; private set; }
        public Transform Crab { get; private set; }
        public Transform TargetPoint { get; private set; }
        public Transform CarbAnimTf { get; private set; }

        public GameObject DisappearEffect { get; private set; }

        AnimationClip _idleAnim;
        AnimationClip _playAnim;
        /// <summary>
        /// Created in Initialize and aimed at TargetPoint; PlayCor sets isFollow to true while the
        /// crab flies and Stop sets it to false.
        /// </summary>
        UpdateShadow _shadow;

        protected override void Initialize()
        {
            base.Initialize();
            // Uses Shadow and TargetPoint from InitFinder, so those lookups must have run by this
            // point.
            _shadow = AddWidget<UpdateShadow>(Shadow);
            _shadow.InitShadow(TargetPoint);
        }

        protected PlayCrabForWrite(Transform transform) : base(transform)
        {
        }
        protected override System.Collections.IEnumerator PlayCor(UnityEngine.Vector3 pos, System.Action finish)
        {

            // Waits one frame before touching the animators.
            yield return null;
            _spriteAnimator.SetTrigger("Idle");
            // With no sprite prefab the coroutine ends here and finish is never called.
            if (null == _spritePrefab)
            { yield break; }
            // Moves the sprite onto layer 13 for the whole sequence; it is set back to layer 0
            // just before finish.
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 13);
            pos += _offset;
            Crab.position = pos;
            // The crab starts invisible at zero scale. After 0.2 s it grows to _inBoxScale (1.2
            // from InitParameter) with an OutBack overshoot.
            Crab.localScale = Vector3.zero;
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg");
            yield return Coro.Wait(0.2f);
            Crab.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(Crab.gameObject);
            yield return Coro.Wait(showDuration);

            // Both landing markers are looked up by name under this transform; any sprite name
            // without "太一" uses the second one.
            var targetPos = transform.Find("落地位置-太一").position;
            if (!_spritePrefab.name.Contains("太一"))
            {
                targetPos = transform.Find("落地位置-午马").position;
            }
            // The middle control point is the midpoint raised by 1.1 units. For example, from
            // (0,0,0) to (2,0,0) the path runs through (1,1.1,0), so the crab hops in an arc.
            float duration = 0.42f;
            //设置动画移动数据
            Vector3[] path = new Vector3[]
            {
                Crab.position,
                (Crab.position + (targetPos - Crab.position) / 2) + Vector3.up * 1.1f,
                targetPos,
            };

            //显示螃蟹路径拖尾特效
            App.Main.EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            // CatmullRom passes through all three points; 10 is the path resolution per segment.
            Crab.DOPath(path, duration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLink(Crab.gameObject);
            //缩放
            Crab.DOScale(1, duration).SetEase(Ease.Linear).SetLink(Crab.gameObject);
            _shadow.isFollow = true;
            // The "太一" branch cuts the clip 0.45 s short, freezes it, sinks it and hides the
            // shadow. The other branch plays the full clip with the shadow shown and then shows
            // the disappear effect.
            if (_spritePrefab.name.Contains("太一"))
            {
                yield return Coro.Wait(duration);
                _giftAnim.gameObject.SetActive(true);
                //隐藏螃蟹路径拖尾特效
                App.Main.EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
                // Hides the flying crab by zero scale; the gift animator at the sprite point takes
                // its place.
                Crab.localScale = Vector3.zero;
                _giftAnim.transform.GetChild(0).gameObject.SetActive(true);
                //刷新下影子位置
                _shadow.UpdatePos();
                //螃蟹收奖动画开始
                _spriteAnimator.SetTrigger("PlayCrab");
                //播放动画
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxie025.ogg");
                _giftAnim.SetTrigger("Play");
                _shadow.gameObject.SetActive(false);
                //默认螃蟹动画时长
                yield return Coro.Wait(_playClipLength - 0.45f);
                //暂停螃蟹动画，准备回退下去
                _giftAnim.speed = 0;

                // Sinks the frozen crab one unit in 0.1 s. The blendable move is additive, so it
                // does not fight other position tweens.
                _giftAnim.transform.DOBlendableLocalMoveBy(Vector3.up * -1, 0.1f).SetEase(Ease.Linear).SetLink(_giftAnim.gameObject);

                yield return Coro.Wait(0.1f);
                // Hidden right after the 0.1 s sink ends.
                _giftAnim.gameObject.SetActive(false);
                //等等，给点反应时间
                yield return Coro.Wait(0.3f);
            }
            else
            {
                // Unlike the "太一" branch, this sound plays as the flight starts rather than after
                // landing.
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty081.ogg");
                yield return Coro.Wait(duration);
                _giftAnim.gameObject.SetActive(true);

                Crab.localScale = Vector3.zero;
                _giftAnim.transform.GetChild(0).gameObject.SetActive(true);
                //刷新下影子位置
                _shadow.UpdatePos();
                //螃蟹收奖动画开始
                _spriteAnimator.SetTrigger("PlayCrab");
                //播放动画
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxie025.ogg");
                _giftAnim.SetTrigger("Play");
                _shadow.gameObject.SetActive(true);
                // Waits the full play clip length measured in LoadAnim.
                yield return Coro.Wait(_playClipLength);
                _giftAnim.gameObject.SetActive(false);
                App.Main.EffectManager.ShowHolders("消失特效", DisappearEffect);
                // Puts the effect on layer 13, the layer the sprite uses during the sequence.
                Hotfix.ChineseCharacter.ChineseCharacterUtility.ChangeLayer(DisappearEffect.transform, 13);
                //等等，给点反应时间
                yield return Coro.Wait(0.3f);
            }
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 0);
            // Reached only if the coroutine runs to the end.
            finish.Invoke();
        }
        /// <summary>
        /// Puts back what InitParameter and PlayCor changed: the gift animator was moved under
        /// _spritePoint and the crab was scaled and tweened.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            App.Main.EffectManager.HideHolders("消失特效", DisappearEffect);
            if (_giftAnim != null)
            {
                _giftAnim.transform.SetParent(transform);
                _giftAnim.gameObject.SetActive(false);
            }

            if (Crab != null && gameObject != null)
            {
                // Passing false stops the tweens where they are without jumping them to their end
                // values. The scale is then reset to zero.
                Crab.DOKill(false);
                Crab.SetParent(transform);
                Crab.localScale = Vector3.zero;
            }

            if (_shadow != null)
            {
                _shadow.isFollow = false;
                _shadow.gameObject.SetActive(false);
            }
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Anim and CarbAnimTf come from the same object.
            Anim = FindObject("汉字新字教学@螃蟹_NOani_0", transform).GetComponent<Animator>();
            Shadow = FindObject("汉字新字教学@螃蟹_NOani_0/影子 (1)", transform).transform;
            Crab = FindObject("螃蟹", transform).transform;
            TargetPoint = FindObject("汉字新字教学@螃蟹_NOani_0/螃蟹_1/螃蟹_2/螃蟹_3", transform).transform;

            DisappearEffect = FindObject("消失特效", transform);

            CarbAnimTf = FindObject("汉字新字教学@螃蟹_NOani_0", transform).transform;
        }
        /// <summary>
        /// Fire-and-forget. Nothing is configured if the object is inactive when the clip load
        /// returns.
        /// </summary>
        async private void InitParameter()
        {
            await LoadAnim().SuppressCancellationThrow();
            if (gameObject.activeInHierarchy)
            {
                _inBoxScale = 1.2f;
                showDuration = 1.5f;
                _giftAnim = Anim;
                _giftAnim.transform.GetChild(0).gameObject.SetActive(false);
                _giftAnim.gameObject.SetActive(false);
                _giftAnim.transform.SetParent(_spritePoint);
                _giftAnim.transform.localPosition = Vector3.zero;
                _giftAnim.transform.localEulerAngles = Vector3.zero;
                _giftAnim.transform.localScale = Vector3.one;

                //找到落位特效
                showContainEffect = Crab.transform.Find("礼物展示特效").gameObject;
                //找到移动时有拖尾效果
                _trailEffect = FindObject("螃蟹/汉字新字教学@螃蟹_NOani_0 (1)/螃蟹_1/螃蟹_2/礼物展示特效_道具拖尾", transform);
                _giftAnim.speed = 1;

                // Wraps the current controller. Assigning clips to the original clip names
                // replaces those states' motions without editing the controller asset.
                AnimatorOverrideController overrideAnimatorController = new AnimatorOverrideController(_giftAnim.runtimeAnimatorController);
                _giftAnim.runtimeAnimatorController = overrideAnimatorController;
                //利用编辑器动画替换各对应默认动画，来实现自定义动画机动画功能
                overrideAnimatorController["taiyi_Crab_dj"] = _playAnim;
                overrideAnimatorController["taiyi_Crab_dj_idle"] = _idleAnim;
            }
        }
        async  private UniTask LoadAnim()
        {
            // Two slots: index 0 is the play clip and index 1 is the idle clip.
            var list = new UniTask<IRes<AnimationClip>>[2];
            switch (spriteName)
            {
                case "太一":
                    list[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/taiyi_crab_dj.anim", Token).AsUniTask();
                    list[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/taiyi_crab_dj.anim", Token).AsUniTask();
                    break;
                case "午马":
                    list[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/wuma_crab_dj.anim", Token).AsUniTask();
                    list[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/wuma_crab_dj_idle.anim", Token).AsUniTask();
                    break;
            }

            // Item1 says whether the wait was canceled and Item2 holds the loaded resources. The
            // method returns early when disposed or when the first resource is missing.
            var _res = await UniTask.WhenAll(list).SuppressCancellationThrow();
            if (IsDisposed || _res.Item2[0] == null) return;
            _playAnim = _res.Item2[0].Result;
            _idleAnim = _res.Item2[1].Result;
            // This length drives how long PlayCor waits on the pickup animation.
            _playClipLength = _playAnim.length;
        }
        public void FindOutside(Transform outParent)
        {
        }
        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            // Not awaited, so Init returns before the clips are loaded and the animator is
            // configured.
            InitParameter();
        }
    }
}
