/*
 * Plays a reward sequence for the write step: a head prop pops out, flies along an arc to a target
 * point, then a per-sprite clip plays on the gift animator and a disappear effect shows before the
 * finish callback runs. Init runs the base setup and then starts InitParameter without awaiting
 * it. InitParameter waits for LoadAnim to load a play clip and an idle clip chosen by spriteName,
 * then moves the animator and head under _spritePoint and swaps the loaded clips into an override
 * controller. PlayCor depends on that setup and on the references InitFinder resolves. Stop moves
 * both objects back under this transform and cancels their tweens.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayPigHeadForWrite : PlayItemForWriteBase
    {
        public Animator Anim { get; private set; }
        public Transform PigHead { get; private set; }
        public Transform TargetPoint { get; private set; }
        public GameObject DisappearEffect { get; private set; }
        public Transform TrailEffectPoint { get; private set; }
        public GameObject TrailEffect { get; private set; }
        public Transform TrailEffectOriParent { get; private set; }
        
        private AnimationClip _idleAnim;
        private AnimationClip _playAnim;

        protected PlayPigHeadForWrite(Transform transform)
            : base(transform)
        {
        }

        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            InitParameter();
        }
        
        /// <summary>
        /// This is async void and fire-and-forget, so Init returns before the clips load and before
        /// the objects are placed.
        /// </summary>
        private async void InitParameter()
        {
            await LoadAnim().SuppressCancellationThrow();

            // The object may have been deactivated during the await; in that case all placement
            // and controller setup is skipped.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            _inBoxScale = 0.71f;
            showDuration = 1.5f;
            _rotate = new Vector3(0, 180, 0);

            _giftAnim = Anim;
            // Child 0 stays hidden until PlayCor turns it on just before the gift animation plays.
            _giftAnim.transform.GetChild(0).gameObject.SetActive(false);
            _giftAnim.gameObject.SetActive(true);
            _giftAnim.transform.SetParent(_spritePoint);
            _giftAnim.transform.localPosition = Vector3.zero;
            _giftAnim.transform.localEulerAngles = Vector3.zero;
            _giftAnim.transform.localScale = Vector3.one;

            showContainEffect = PigHead.Find("礼物展示特效").gameObject;
            _trailEffect = BaseView.FindObject("小猪头套/汉字新字教学@小猪头套_NOani_0/小猪头套_1/礼物展示特效_道具拖尾", transform);

            // The override controller replaces the two named clip slots with the loaded clips, so
            // one controller serves each sprite. If LoadAnim returned early, _playAnim and
            // _idleAnim are still null here.
            var overrideAnimator = new AnimatorOverrideController(_giftAnim.runtimeAnimatorController);
            _giftAnim.runtimeAnimatorController = overrideAnimator;
            overrideAnimator["bishuiyu_PigHead_dj"] = _playAnim;
            overrideAnimator["bishuiyu_PigHead_dj_idle"] = _idleAnim;

            PigHead.SetParent(_spritePoint);
            PigHead.localScale = Vector3.one;
            // The head is parked 100 units below the sprite point while idle; PlayCor and Stop use
            // the same parking offset.
            PigHead.localPosition = Vector3.up * -100;
        }

        private async UniTask LoadAnim()
        {
            // Index 0 holds the play clip and index 1 the idle clip. For a spriteName that matches
            // neither case, both entries stay default tasks, whose results are null, so the null
            // check after the wait returns early.
            var tasks = new UniTask<IRes<AnimationClip>>[2];
            switch (spriteName)
            {
                case "壁水貐":
                    tasks[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/bishuiyu_pighead_dj.anim", Token, default(ReleasePolicy)).AsUniTask(true);
                    tasks[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/bishuiyu_pighead_dj_idle.anim", Token, default(ReleasePolicy)).AsUniTask(true);
                    break;
                case "戌狗":
                    tasks[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_pighead_dj.anim", Token, default(ReleasePolicy)).AsUniTask(true);
                    tasks[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_pighead_dj_idle.anim", Token, default(ReleasePolicy)).AsUniTask(true);
                    break;
            }
            // SuppressCancellationThrow returns a (cancelled, result) tuple; on cancellation Item2
            // is null, which the check below also covers.
            var res = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            var result = res.Item2;
            if (result == null || result[0] == null || !result[0].IsLoaded)
            {
                return;
            }

            _playAnim = result[0].Result;
            _idleAnim = result[1].Result;
            // PlayCor waits for this length so that the gift animation can finish before it hides
            // the animator.
            _playClipLength = _playAnim.length;
        }
        
        protected override IEnumerator PlayCor(Vector3 pos, System.Action finish)
        {
            yield return null;
            _spriteAnimator.SetTrigger("Idle");
            PigHead.localPosition = Vector3.up * -100;
            if (null == _spritePrefab)
            {
                yield break;
            }
            // The sprite uses layer 13 for the duration of the sequence and is set back to layer 0
            // at the end.
            _spritePrefab.transform.ChangeLayer(13);

            pos += _offset;
            PigHead.position = pos;
            PigHead.eulerAngles = _rotate;
            PigHead.localScale = Vector3.zero;
            //弹出器材动画
            Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg", false);
            yield return Coro.Wait(0.2f);
            PigHead.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(PigHead.gameObject);
            yield return Coro.Wait(showDuration);
            var start = pos;
            var end = TargetPoint.position;
            var playEffectTime = 0.5f;
            Vector3[] paths = { start, default, end};
            // The control point sits halfway between start and end and is raised by 1.1. For
            // example, start (0,0,0) and end (2,0,0) give (1,1.1,0), so the CatmullRom path arcs
            // upward.
            paths[1] = paths[0] + (paths[2] - paths[0]) * 0.5f + Vector3.up * 1.1f;

            EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            // The path, rotate and scale tweens run in parallel for 0.5 s. Each is linked to the
            // head's GameObject, so they stop if that object is destroyed.
            PigHead.DOPath(paths, playEffectTime, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLink(PigHead.gameObject);
            PigHead.DORotate(TargetPoint.eulerAngles, playEffectTime).SetEase(Ease.Linear).SetLink(PigHead.gameObject);
            PigHead.DOScale(1, playEffectTime).SetEase(Ease.Linear).SetLink(PigHead.gameObject);
            
            if (spriteName == "戌狗")
            {
                Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty086.ogg", false);
            }
            else
            {
                Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty071.ogg", false);
            }
            
            yield return Coro.Wait(playEffectTime);
            EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
            // Any remaining tweens are killed before the head is parked, so they cannot pull it
            // back into view.
            PigHead.DOKill();
            PigHead.localPosition = Vector3.up * -100;
            //小猪头套头动画
            _giftAnim.transform.GetChild(0).gameObject.SetActive(true);
            _spriteAnimator.SetTrigger("PlayPigHead");
            //小猪头套播放动画
            _giftAnim.SetTrigger("Play");
            // This waits exactly the play clip length, which stays zero if LoadAnim never set it.
            yield return Coro.Wait(_playClipLength);
            _giftAnim.gameObject.SetActive(false);
            
            EffectManager.ShowHolders("道具消失特效", DisappearEffect);
            DisappearEffect.transform.ChangeLayer(13);
            Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty077.ogg", false);
            yield return Coro.Wait(0.3f);
            
            _spritePrefab.transform.ChangeLayer(0);
            // The Idle trigger fires only if isFinished is still false after finish has run.
            finish.Invoke();
            if (!isFinished)
            {
                _spriteAnimator.SetTrigger("Idle");
            }
        }

        /// <summary>
        /// InitParameter moved both the animator and the head under _spritePoint, so Stop reparents
        /// them here and kills the head's tweens in case a path tween is still moving it.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (_giftAnim != null)
            {
                _giftAnim.transform.SetParent(transform);
                _giftAnim.gameObject.SetActive(false);
            }

            if (PigHead != null && gameObject != null)
            {
                PigHead.DOKill();
                PigHead.SetParent(transform);
                PigHead.localPosition = Vector3.up * -100;
            }

            if (DisappearEffect != null)
            {
                EffectManager.HideHolders("道具消失特效", DisappearEffect);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each lookup path is resolved relative to this transform; PlayCor and InitParameter
            // read these properties.
            Anim = BaseView.FindObject("汉字新字教学@小猪头套_NOani_0", transform).GetComponent<Animator>();
            PigHead = BaseView.FindObject("小猪头套", transform).transform;
            TargetPoint = BaseView.FindObject("汉字新字教学@小猪头套_NOani_0/小猪头套_1/小猪头套_2/小猪头套_3", transform).transform;
            DisappearEffect = BaseView.FindObject("道具消失特效", transform);
        }
    }
}
