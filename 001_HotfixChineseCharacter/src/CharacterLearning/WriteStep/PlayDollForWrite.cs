/*
 * Plays a doll reward in the writing step. Init starts an async load of two animation clips chosen
 * by the sprite name and swaps them into the doll's Animator through an override controller.
 * PlayCor runs the show. It pops the doll in at the given position, flies it along an arc to the
 * pelvis target point, reveals the animated doll parts and triggers the character and doll
 * animations together. Then it restores layers and music and calls finish. PlayCor relies on
 * _giftAnim, _playAnim and _playClipLength, which InitParameter and LoadAnim set once loading
 * finishes. Stop resets whatever a run leaves visible or playing.
 */
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayDollForWrite : PlayItemForWriteBase
    {
        public Animator Anim { get; private set; }
        public Transform Shadow { get; private set; }
        public Transform Doll { get; private set; }
        public Transform TargetPoint { get; private set; }
        public GameObject DisappearEffect { get; private set; }
        AnimationClip _idleAnim;
        AnimationClip _playAnim;
        public GameObject[] dollParts;
        UpdateShadow _shadow;

        /// <summary>
        /// The shadow widget tracks TargetPoint. dollParts groups the Animator's third child with
        /// the shadow so both are hidden until the doll lands and shown together afterwards.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _shadow = AddWidget<UpdateShadow>(Shadow);
            _shadow.InitShadow(TargetPoint);
            //将背景精灵对象加入显示部件数组
            dollParts = new[] { Anim.transform.GetChild(2).gameObject, Shadow.gameObject };
        }

        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            InitParameter();
        }

        /// <summary>
        /// Fire-and-forget continuation of Init. Setup only happens if the object is still active
        /// after loading; otherwise the play fields keep their defaults.
        /// </summary>
        async void InitParameter()
        {
            await LoadAnim().SuppressCancellationThrow();
            if (gameObject.activeInHierarchy)
            {
                _giftAnim = Anim;
                showContainEffect = Doll.transform.Find("礼物展示特效").gameObject;
                _trailEffect = BaseView.FindObject("娃娃/礼物展示特效_道具拖尾", transform);
                _rotate = new Vector3(0, -90, -26);
                _inBoxScale = 1.5f;
                showDuration = 1.5f;

                for (int i = 0; i < dollParts.Length; i++)
                {
                    dollParts[i].SetActive(false);
                }

                _giftAnim.gameObject.SetActive(true);

                // Wrapping the existing controller keeps its states and transitions but replaces
                // the clips named by these two keys. Each sprite's doll clips then play through
                // the same states.
                var overrideController = new AnimatorOverrideController(_giftAnim.runtimeAnimatorController);
                _giftAnim.runtimeAnimatorController = overrideController;
                overrideController["leishou_Doll_dj"] = _playAnim;
                overrideController["leishou_Doll_dj_idle"] = _idleAnim;

                // Parking the doll 100 units below its parent hides it. PlayCor and Stop reuse the
                // same value.
                Doll.localPosition = Vector3.up * -100f;
            }
        }

        async UniTask LoadAnim()
        {
            var tasks = new UniTask<IRes<AnimationClip>>[2];
            // Only these two sprite names pick clip paths, and each fills slot 0 with the play
            // clip and slot 1 with the idle clip.
            switch (spriteName)
            {
                case "磊兽":
                    tasks[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/leishou_doll_dj.anim", Token).AsUniTask();
                    tasks[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/leishou_doll_dj_idle.anim", Token).AsUniTask();
                    break;
                case "戌狗":
                    tasks[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_doll_dj.anim", Token).AsUniTask();
                    tasks[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_doll_dj_idle.anim", Token).AsUniTask();
                    break;
            }
            // SuppressCancellationThrow yields a tuple whose Item2 holds the loaded handles. The
            // guard leaves the clip fields unset when the item has been disposed or the first
            // handle is missing.
            var ress = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            var cks = ress.Item2;
            if (IsDisposed || cks[0] == null)
                return;
            _playAnim = cks[0].Result;
            _idleAnim = cks[1].Result;
            // Times the doll's dance in PlayCor.
            _playClipLength = _playAnim.length;
        }

        protected override IEnumerator PlayCor(Vector3 pos, Action finish)
        {
            yield return null;
            _spriteAnimator.SetTrigger("Idle");
            Doll.localPosition = Vector3.up * -100f;
            // Without a sprite prefab the run ends here, after the idle reset and parking, and
            // finish is never invoked.
            if (null == _spritePrefab) yield break;
            // Layer 13 holds the character during the show; it returns to layer 0 just before
            // finish.
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 13);
            pos += _offset;
            Doll.position = pos;
            Doll.eulerAngles = _rotate;
            // Starting from zero lets the OutBack tween pop the doll up to _inBoxScale (1.5), with
            // a slight overshoot.
            Doll.localScale = Vector3.zero;
            Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg");
            yield return Coro.Wait(0.2f);

            //礼物放入盒子动画
            Doll.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(Doll.gameObject);
            yield return Coro.Wait(showDuration);

            Vector3 targetPointPos = TargetPoint.position;
            float playTime = 0.4f;
            // Three Catmull-Rom points form an arc. For example, pos (0,0,0) and target (2,0,0)
            // give a middle point of (1,1.1,0), halfway along and lifted 1.1 units.
            Vector3[] midPoint =
            {
             pos,
             0.5f * (targetPointPos - pos) + Vector3.up * 1.1f + pos,
             targetPointPos
            };
            // 拖尾特效
            EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            // SetLink ties each tween to the doll object so it dies with it.
            Doll.DOPath(midPoint, playTime, PathType.CatmullRom).SetEase(Ease.Linear)
                .SetLink(Doll.gameObject);

            // 贴图缩小，角色直立
            Doll.DORotate(TargetPoint.eulerAngles, playTime).SetEase(Ease.Linear)
                .SetLink(Doll.gameObject);
            Doll.DOScale(1.65f, playTime).SetEase(Ease.Linear)
                    .SetLink(Doll.gameObject);

            //礼物拿出盒子道具拖尾移动音效
            Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty079.ogg");
            yield return Coro.Wait(playTime);

            //背景音乐恢复
            Bgm.Pause(false);

            // The shadow starts following only after the flight, so it does not trail the moving
            // doll.
            _shadow.isFollow = true;
            _shadow.UpdatePos();

            EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
            // Kills any tween still running before the flying copy is parked and the animated doll
            // parts take over.
            Doll.DOKill();
            Doll.localPosition = Vector3.up * -100f;

            //显示礼物内容动画
            for (int i = 0; i < dollParts.Length; i++)
            {
                dollParts[i].SetActive(true);
            }

            ChineseCharacterUtility.ChangeLayer(_giftAnim.transform, 13);

            _spriteAnimator.SetTrigger("PlayDoll");
            _giftAnim.SetTrigger("Play");
            // Branches on the prefab's name rather than spriteName.
            if (_spritePrefab.name.Contains("磊兽"))
            {
                //等待娃娃跳完动画的时间
                yield return Coro.Wait(_playClipLength - 1.3f);
                ChineseCharacterUtility.ChangeLayer(_giftAnim.transform, 0);
                yield return Coro.Wait(0.8f);
                _giftAnim.gameObject.SetActive(false);

                yield return Coro.Wait(0.5f);
            }
            else
            {
                // The other branch waits the full clip, then hides the doll and plays the
                // disappearance effect on the show layer.
                yield return Coro.Wait(_playClipLength);
                _giftAnim.gameObject.SetActive(false);
                //开始道具消失特效
                EffectManager.ShowHolders("道具消失特效", DisappearEffect);
                ChineseCharacterUtility.ChangeLayer(DisappearEffect.transform, 13);
            }

            //音乐播放
            Bgm.UnPause();
            yield return Coro.Wait(0.3f);
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 0);
            // finish runs before the final idle trigger. isFinished is therefore read after
            // callers have reacted.
            finish.Invoke();

            if (!isFinished)
            {
                _spriteAnimator.SetTrigger("Idle");
            }
        }

        /// <summary>
        /// 捕捉时混动状态回弹
        /// </summary>
        public override void Stop()
        {
            // Hides the doll, parks it, hides the disappearance effect, stops shadow following,
            // unpauses music and cuts the flight sound. Every reference is null-checked, so it can
            // run before setup completes.
            base.Stop();
            if (_giftAnim != null)
                _giftAnim.gameObject.SetActive(false);

            if (Doll != null)
            {
                Doll.DOKill();
                Doll.localPosition = Vector3.up * -100f;
            }

            if (DisappearEffect != null)
            {
                EffectManager.HideHolders("道具消失特效", DisappearEffect);
            }

            if (_shadow != null && _shadow != null)
            {
                _shadow.isFollow = false;
            }

            //背景音乐恢复
            Bgm.UnPause();
            StopSound("writestep_playgift.seg/audio/sound/sfxcgxzty079.ogg");
        }

        public void StopSound(string audioName)
        {
            // GetInfo may return null when the sound is not playing; the null-conditional then
            // skips the stop.
            var audioInfo = Sound.GetInfo(audioName);
            audioInfo?.Stop(false, true); // 立即强停音效
        }

        protected PlayDollForWrite(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            //#product ChineseCharacter
            Anim = BaseView.FindObject("汉字新字教学@布娃娃_NOani_0", transform).GetComponent<Animator>();
            Shadow = BaseView.FindObject("汉字新字教学@布娃娃_NOani_0/影子", transform).transform;
            Doll = BaseView.FindObject("娃娃", transform).transform;

            TargetPoint = BaseView.FindObject("汉字新字教学@布娃娃_NOani_0/pelvis", transform).transform;
            DisappearEffect = BaseView.FindObject("道具消失特效", transform);
            //#end ChineseCharacter
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
