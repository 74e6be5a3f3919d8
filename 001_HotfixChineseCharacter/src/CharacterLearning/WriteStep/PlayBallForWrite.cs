/*
 * Builds a ball prop that a character sprite kicks in the writing step. Init starts an async load
 * of three ball textures and a per-character pair of animation clips, plugs the clips into an
 * override controller, and parks the ball out of view. PlayCor then grows the ball at a given
 * position, flies it along a curved path to a point inside the kick rig, fires the sprite's kick
 * trigger and sound, and afterwards hides the ball and calls the finish callback. InitFinder
 * supplies the transforms that the loading code and PlayCor rely on, and Stop puts the ball and
 * rig back under this object.
 */
using System;
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Log;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayBallForWrite : PlayItemForWriteBase
    {
        public Transform Ball { get; private set; }
        public Renderer BallRenderer { get; private set; }
        public Transform BallPoint { get; private set; }
        public Transform BallAnimator { get; private set; }
        public GameObject BallFallOnFloorEffect { get; private set; }
        
        //动画
        private AnimationClip idleAnim;
        private AnimationClip playAnim;
        //球上带的贴图
        private Texture[] ballTex;
        //资源
        private GameObject ballFlyEffect;
        private GameObject ballPlayEffect;
        private GameObject playEffect;
        //球的材质
        private Material ballMat;
        
        /// <summary>
        /// Index into ballTex for the texture painted on the ball; it is drawn once per load, so
        /// every play after that uses the same texture.
        /// </summary>
        private int currentType = 0;

        /// <summary>
        /// InitParameter is async void and not awaited, so Init returns while textures and clips
        /// are still loading; the gift effect and trail lookups run at once.
        /// </summary>
        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            InitParameter();
            
            showContainEffect = Ball.transform.Find("礼物展示特效").gameObject;
            _trailEffect = BaseView.FindObject("球/礼物展示特效_道具拖尾", transform);
        }

        protected PlayBallForWrite(Transform transform) : base(transform)
        {
           
        }

        
        /// <summary>
        /// Checks activeInHierarchy after each await, so an object switched off during loading
        /// skips the rest of the setup and leaves the animator and material fields unset.
        /// </summary>
        async void InitParameter()
        {
            await LoadBallTex().SuppressCancellationThrow();
            if (gameObject.activeInHierarchy)
            {
                await LoadAnim().SuppressCancellationThrow();
                if (gameObject.activeInHierarchy)
                {
                    _inBoxScale = 1.2f;
                    showDuration = 1.5f;
                    _giftAnim = BallAnimator.GetComponent<Animator>();
                    // Wrapping the existing controller lets the clips slotted as taiyi_Ball_dj and
                    // taiyi_Ball_dj_Idle be swapped for the loaded character's clips, so one
                    // controller serves every character.
                    AnimatorOverrideController controller = new AnimatorOverrideController(_giftAnim.runtimeAnimatorController);
                    _giftAnim.runtimeAnimatorController = controller;
                    controller["taiyi_Ball_dj"] = playAnim;
                    controller["taiyi_Ball_dj_Idle"] = idleAnim;

                    ballMat = BallRenderer.material;
                    
                    // The ball is parked 100 units below this transform, and the kick rig is moved
                    // under the sprite point with its local transform reset. It stays hidden until
                    // PlayCor. The following random index is upper-exclusive, so with three
                    // textures it is 0, 1 or 2.
                    Ball.SetParent(transform);
                    Ball.localPosition = Vector3.up * -100;
                    BallAnimator.SetParent(_spritePoint);
                    BallAnimator.localPosition = Vector3.zero;
                    BallAnimator.localEulerAngles = Vector3.zero;
                    BallAnimator.localScale = Vector3.one;
                    _giftAnim.gameObject.SetActive(false);

                    //随机换贴图的索引
                    currentType = UnityEngine.Random.RandomRange(0, ballTex.Length);
                }
            }
        }
        
        public async UniTask LoadBallTex()
        {
            // The three texture loads run in parallel. Item2 holds the results once cancellation
            // is suppressed, and its order matches the order of the calls.
            IRes<Texture>[] iRes = (await UniTask.WhenAll(
                AppCore.Res.LoadAsync<Texture>("writestep_playgift.seg/texture/ballbrush1.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("writestep_playgift.seg/texture/ballbrush2.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("writestep_playgift.seg/texture/ballbrush3.jpg", Token).AsUniTask()
            ).SuppressCancellationThrow()).Item2;
            // If the object was disposed while loading, ballTex is left unassigned.
            if (IsDisposed)
            {
                return;
            }
            ballTex = new Texture[3];
            ballTex[0] = iRes[0].Result;
            ballTex[1] = iRes[1].Result;
            ballTex[2] = iRes[2].Result;
        }
        
        private async UniTask LoadAnim()
        {
            // spriteName picks the file pair. Index 0 is always the kick clip and index 1 the idle
            // clip, which is how the code below reads them. An unknown name yields a two-slot
            // array of default tasks.
            var iRes = (await UniTask.WhenAll(
                                        spriteName switch
                                        {
                                            "壁水貐" => new[]
                                            {
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/bishuiyu_ball_dj.anim", Token).AsUniTask(),
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/bishuiyu_ball_dj_idle.anim", Token).AsUniTask()
                                            },
                                            "磊兽" => new[]
                                            {
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/leishou_ball_dj.anim", Token).AsUniTask(),
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/leishou_ball_dj_idle.anim", Token).AsUniTask()
                                            },
                                            "戌狗" => new[]
                                            {
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_ball_dj.anim", Token).AsUniTask(),
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/xugou_ball_dj_idle.anim", Token).AsUniTask()
                                            },
                                            "午马" => new[]
                                            {
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/wuma_ball_dj.anim", Token).AsUniTask(),
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/wuma_ball_dj_idle.anim", Token).AsUniTask()
                                            },
                                            "太一" => new[]
                                            {
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/taiyi_ball_dj.anim", Token).AsUniTask(),
                                                AppCore.Res.LoadAsync<AnimationClip>("writestep_playgift.seg/animation/taiyi_ball_dj_idle.anim", Token).AsUniTask()
                                            },
                                            _ => new UniTask<IRes<AnimationClip>>[2]
                                        }).SuppressCancellationThrow()).Item2;
            // Returns before reading any clip when the object is disposed or the first result is
            // null, so playAnim, idleAnim and _playClipLength keep their previous values.
            if (IsDisposed || iRes[0] == null)
            {
                return;
            }
            playAnim = iRes[0].Result;
            idleAnim = iRes[1].Result;
            // PlayCor waits this long after triggering Play, so the ball is hidden only once the
            // kick clip has finished.
            _playClipLength = playAnim.length;
        }

        public override void InitEffect(int index)
        {
            base.InitEffect(index);

            // 因为汉字会调用两次，所以在重复调用时需要销毁特效
            if (playEffect != null)
            {
                UnityEngine.Object.Destroy(playEffect);
            }
        }

        /// <summary>
        /// The ball starts at scale zero at pos, waits 0.2 s, then grows to _inBoxScale (1.2) over
        /// 0.5 s with an overshoot ease. It is held for showDuration before it flies.
        /// </summary>
        protected override IEnumerator PlayCor(Vector3 pos, Action finish)
        {
            _spriteAnimator.SetTrigger("Idle");
            _giftAnim.gameObject.SetActive(false);
            
            Ball.SetParent(transform);
            Ball.localPosition = Vector3.up * -100;
            _giftAnim.enabled = true;
            _giftAnim.gameObject.SetActive(true);
            // Applies the texture picked by currentType to the material instance taken from
            // BallRenderer.material.
            ballMat.SetTexture("_MainTex", ballTex[currentType]);
            Ball.position = pos;
            Ball.eulerAngles = new Vector3(0, -130, 0);
            Ball.localScale = Vector3.zero;
            Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg");

            // 球放大
            yield return Coro.Wait(0.2f);
            // SetLink ties the tween to the ball's GameObject, so destroying the ball ends the
            // tween too.
            Ball.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(Ball.gameObject);

            yield return Coro.Wait(showDuration);

            // 运镜、包含物品的层级设置
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 13);
            Vector3 ballEndPos = BallPoint.position;
            // Flight time is distance divided by _moveSpeed. For example, a distance of 1 at speed
            // 5 gives 0.2 s, which each branch below then raises to its own minimum.
            float btwTime = Vector3.Magnitude(pos - ballEndPos) / _moveSpeed;

            //拟合轨迹坐标
            Vector3[] path = new Vector3[3];
            path[0] = pos;
            path[2] = ballEndPos;
            // The control point is the midpoint lifted by 1.1 on Y. For pos (0,0,0) and end
            // (2,0,0) it is (1,1.1,0), giving a CatmullRom arc through three points.
            path[1] = path[0] + (path[2] - path[0]) * 0.5f + Vector3.up * 1.1f;

            // 拖尾
            App.Main.EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty061.ogg");

            if (_spritePrefab.name.Contains("磊兽"))
            {
                // For this character the kick trigger fires only after the ball lands, with a 0.4
                // s minimum flight.
                if (btwTime < 0.4f)
                {
                    btwTime = 0.4f;
                }
                Ball.DOPath(path, btwTime, PathType.CatmullRom, pathMode: PathMode.Full3D).SetEase(Ease.Linear).SetLink(Ball.gameObject);
                yield return Coro.Wait(btwTime);
                _spriteAnimator.SetTrigger("PlayBall");
                PlayBallSound();

                Ball.SetParent(BallPoint);
            }
            else if (_spritePrefab.name.Contains("午马"))
            {
                // Here the kick trigger fires before the flight starts, and the flight lasts at
                // least 0.6 s, so the animation leads the ball.
                _spriteAnimator.SetTrigger("PlayBall");
                if (btwTime < 0.6f)
                {
                    btwTime = 0.6f;
                }
                Ball.DOPath(path, btwTime, PathType.CatmullRom, pathMode: PathMode.Full3D).SetEase(Ease.Linear).SetLink(Ball.gameObject);
                yield return Coro.Wait(btwTime);
                PlayBallSound();

                Ball.SetParent(BallPoint);
            }
            else
            {
                // The default flight lasts at least 0.5 s. The ball is reparented to BallPoint
                // before the trigger, so it follows the rig from the first frame of the kick.
                if (btwTime < 0.5f)
                {
                    btwTime = 0.5f;
                }
                Ball.DOPath(path, btwTime, PathType.CatmullRom, pathMode: PathMode.Full3D).SetEase(Ease.Linear).SetLink(Ball.gameObject);
                yield return Coro.Wait(btwTime);
                Ball.SetParent(BallPoint);
                _spriteAnimator.SetTrigger("PlayBall");
                PlayBallSound();
            }

            // Plays the override kick clip on the rig, which now carries the ball as a child of
            // BallPoint.
            _giftAnim.SetTrigger("Play");
            yield return Coro.Wait(_playClipLength);

            // Hides the rig, returns the ball to its parked spot and hides the trail before the
            // 0.3 s pause.
            _giftAnim.gameObject.SetActive(false);
            Ball.SetParent(transform);
            Ball.localPosition = Vector3.up * -100;
            App.Main.EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
            
            yield return Coro.Wait(0.3f);
            // The rig is shown again and the sprite is put back on layer 0 before finish runs. If
            // play is still ongoing, the sprite returns to Idle afterwards.
            _giftAnim.gameObject.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 0);
            finish();

            if (!isFinished)
            {
                _spriteAnimator.SetTrigger("Idle");
            }
        }

        /// <summary>
        /// Matches on substrings of the prefab name, first match wins; a name matching none of
        /// these plays no sound.
        /// </summary>
        private void PlayBallSound()
        {
            if (_spritePrefab.name.Contains("太一"))
            {
                Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty069.ogg");
            }
            else if (_spritePrefab.name.Contains("壁水貐"))
            {
                Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty066.ogg");
            }
            else if (_spritePrefab.name.Contains("磊兽"))
            {
                Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty067.ogg");
            }
            else if (_spritePrefab.name.Contains("午马"))
            {
                Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty068.ogg");
            }
            else if (_spritePrefab.name.Contains("戌狗"))
            {
                Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty070.ogg");
            }
        }

        public override void Stop()
        {
            base.Stop();
            // 对象池回收此游戏对象时初始化
            if (Ball != null)
            {
                // Kills any running scale or path tween first, so it cannot move the ball after it
                // has been parked again.
                Ball.DOKill();
                Ball.SetParent(transform);
                Ball.localPosition = Vector3.up * -100;
            }
            if (gameObject != null && BallAnimator != null)
            {
                // Takes the kick rig back from the sprite point, where Init placed it.
                BallAnimator.SetParent(transform);
            }
        }

        /// <summary>
        /// Every lookup is relative to this transform. BallPoint sits inside the BallAnimator
        /// hierarchy, so it moves with the rig wherever the rig is parented.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Ball = BaseView.FindObject("球", transform).transform;
            BallRenderer = BaseView.FindObject("球/新字教学-写字-道具-球笔刷1", transform).GetComponent<Renderer>();
            BallPoint = BaseView.FindObject("汉字新字教学@小嘀嗒-写字-踢球_dj/dj_01/dj_003/dj_002", transform).transform;
            BallAnimator = BaseView.FindObject("汉字新字教学@小嘀嗒-写字-踢球_dj", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
