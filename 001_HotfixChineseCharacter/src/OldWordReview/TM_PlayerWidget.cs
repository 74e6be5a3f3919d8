/*
 * Drives the player character of an old-word review mini-game. It finds its effect, shadow and
 * bullet children, loads the protagonist prefab with a shared animator controller, and plays
 * scripted moves built from animator triggers, sounds and DOTween tweens. CreateCharacter must
 * finish before any game-flow method runs, because the head and body animators stay null until
 * LoadAnimatorController sets them. Most tweens are linked to a GameObject so they die with it,
 * and many methods return a float duration for the caller to wait on. DoRunAround and
 * RunAroundSpeedUp share _runAroundTween and _isSpeedUp.
 */
using System;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    /// <summary>
    /// Head and body get the same controller, so every state change sets the same trigger or bool
    /// on both animators to keep them in step.
    /// </summary>
    public class TM_PlayerWidget : BaseWidget
    {
        #region Animator Memo

        //1.Idle : 站立动画
        //2.Run: 跑步_移动动效
        //3.Happy: 挥手喜悦
        //4.Dizy:被吸住眩晕
        //5.LookAt: 搬砖时回头 (可能不会用)
        //6.Climb: 跳跃旋转抱住梯子
        //7.ClimbJump: 抓住梯子左右甩身体
        //8.RunAround: 绕路快速移动(被石板挡住)
        //9.Shock: 遭遇巨龙火焰
        //10.Avoid：躲避子弹动画
        //11.Attack：召唤导弹
        //12.AttackIdle（废弃）：召唤完导弹站立，消失场景
        //13.FireMove：火攻箱子层移动
        //14.JumpGround: 跳地面
        #endregion
        private Animator _headAnimator;
        private Animator _bodyAnimator;
        private Animator _fireEffectAnimator;
        private GameObject _onFireEffect;
        private GameObject _fastRunEffect;
        /// <summary>
        /// Scaled to zero when the character climbs and back to 0.87 when it jumps to the ground.
        /// </summary>
        private Transform _shadow;
        private Transform _bullet;
        private GameObject _bulletEffect;
        
        
        /// <summary>
        /// Holds the current run-around path tween: first the single pass, then the looping tween
        /// that replaces it, so a speed-up reaches whichever one is running.
        /// </summary>
        private Tween _runAroundTween;
        /// <summary>
        /// Remembers a speed-up asked for during the first pass, so the looping tween created later
        /// also gets timeScale 3.
        /// </summary>
        private bool _isSpeedUp;
        
        /// <summary>
        /// Set in CreateCharacter; LoadAnimatorController reads the face and body animators from
        /// it.
        /// </summary>
        private NewProtagonistWidget _newProtagonistWidget;

        protected TM_PlayerWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Children are found by name under this transform; the shadow and bullet results are
        /// dereferenced through .transform right away.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _onFireEffect = BaseView.FindObject(
                "屁股被火烧特效",
                transform
            );
            _shadow = BaseView.FindObject(
                "影子",
                transform
            ).transform;
            _fastRunEffect = BaseView.FindObject(
                "多宝加速跑特效",
                transform
            );
            _bullet = BaseView.FindObject(
                "多宝发射子弹效果_弹道",
                transform
            ).transform;
            _bulletEffect = BaseView.FindObject(
                "多宝发射子弹效果_施法",
                transform
            );
        }
        
        public async UniTask CreateCharacter()
        {
            // SuppressCancellationThrow turns cancellation of Token into a flag rather than an
            // exception. The check below then treats cancel, disposal and a missing asset alike
            // and returns without creating a character.
            var resultTuple = await AppCore.Res.LoadAsync<GameObject>(
                "_com/prefab/character/newprotagonist.prefab",
                Token
            ).AsUniTask().SuppressCancellationThrow();
            var res = resultTuple.Result;
            if (IsDisposed || resultTuple.IsCanceled || res.Result == null)
            {
                return;
            }
            // The prefab is instantiated as a child, so the character follows every tween on this
            // transform.
            GameObject obj = Object.Instantiate(res.Result,transform);
            _newProtagonistWidget = AddWidget<NewProtagonistWidget>(obj.transform);
            // Init must finish before LoadAnimatorController reads the animators, and
            // ShowCharacter runs only after the controller is assigned.
            await _newProtagonistWidget.Init(true,true);
            await LoadAnimatorController();
            _newProtagonistWidget.ShowCharacter();
        }
        
        
        /// <summary>
        /// One controller asset is assigned to both face and body animators, and only when the load
        /// is not cancelled or disposed.
        /// </summary>
        private async UniTask LoadAnimatorController()
        {
            var resultTuple =
                await AppCore.Res.LoadAsync<RuntimeAnimatorController>("oldwordreviewtreadmonster.seg/animator/duobao.controller",Token).AsUniTask().SuppressCancellationThrow();
            var res = resultTuple.Result;
            if (IsDisposed || resultTuple.IsCanceled || res.Result == null)
            {
                return;
            }

            if (_newProtagonistWidget != null)
            {
                _headAnimator = _newProtagonistWidget.faceAnimator;
                _bodyAnimator = _newProtagonistWidget.bodyAnimator;
                if (_headAnimator != null)
                {
                    _headAnimator.runtimeAnimatorController = res.Result;
                }

                if (_bodyAnimator != null)
                {
                    _bodyAnimator.runtimeAnimatorController = res.Result;
                }
            }
        }
        
        /// <summary>
        /// Looks up the looping run sound by its path. With false, it stops that sound if it is
        /// found. With true, a new looping run sound starts only when none is found.
        /// </summary>
        private void RunSoundSwitch(bool isPlay)
        {
            var sound = Audio.Sound.GetInfo("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01068.ogg");//跑步
            if (isPlay)
            {
                
                if (sound != null)
                {
                    sound.Stop(false, true);
                    return;
                }

                Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01068.ogg", true);
            }
            else
            {
                if (sound != null)
                {
                    sound.Stop(false, true);
                }
            }
        }

        #region 游戏流程相关=============================================

        /// <summary>
        /// Timeline of the sequence: at 0s the character rises to world y 2.5 over 1s. At 1s it
        /// plays ClimbJump and jumps to local y 3.95 in 0.43s. At 1.25s it switches to Run and
        /// turns. At 1.43s it runs to x = 0 in 0.4s. At 1.63s it turns to face 180.
        /// </summary>
        public void DoClimb()
        {
            RunSoundSwitch(false);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            _shadow.DOScale(Vector3.zero, 0.1f).SetLink(_shadow.gameObject);
            _headAnimator.SetTrigger("Climb");
            _bodyAnimator.SetTrigger("Climb");
            Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01096.ogg");//跳跃
            DOTween.Sequence().AppendCallback(() =>
            {
                transform.DOMoveY(2.5f, 1f).SetEase(Ease.Linear).SetLink(gameObject);

            }).AppendInterval(1f).AppendCallback(() =>
            {
                _headAnimator.SetTrigger("ClimbJump");
                _bodyAnimator.SetTrigger("ClimbJump");

                var toPos = transform.localPosition;
                toPos.y = 3.95f;
                transform.DOLocalJump(toPos, 0.3f, 1, 0.43f)
                    .SetEase(Ease.OutSine).SetLink(gameObject);
            }).AppendInterval(0.25f).AppendCallback(() =>
            {
                _headAnimator.SetTrigger("Run");
                _bodyAnimator.SetTrigger("Run");
                // The turn faces the centre that the next step runs to. For example, x = 2 gives y
                // = -90 (facing negative x), x = -2 gives 90, and x = 0 keeps 0.
                float x = transform.position.x;
                int y = 0;
                if (x > 0)
                {
                    y = -90;
                }
                else if (x < 0)
                {
                    y = 90;
                }
                transform.DOLocalRotate(new Vector3(0, y, 0), 0.43f).SetLink(gameObject);

            }).AppendInterval(0.18f).AppendCallback(() =>
            {
                RunSoundSwitch(true);
                // A zero duration snaps world y to 3.95 before the horizontal run.
                transform.DOMoveY(3.95f, 0).SetLink(gameObject);
                transform.DOMoveX(0, 0.4f).SetEase(Ease.Linear).SetLink(gameObject);
            }).AppendInterval(0.2f).AppendCallback(() =>
            {
                transform.DOLocalRotate(new Vector3(0, 180f, 0), 0.43f).SetLink(gameObject);
            }).SetLink(gameObject);

        }

        public void DoIdle()
        {
            _headAnimator.SetTrigger("Idle");
            _bodyAnimator.SetTrigger("Idle");
            RunSoundSwitch(false);
        }

     

        /// <summary>
        /// The FireMove bool stays true for 3s (2.8 + 0.2) and is then cleared on both animators;
        /// the sequence lasts 3.3s in total.
        /// </summary>
        public void FireMove()
        {
            _headAnimator.SetBool("FireMove",true);
            _bodyAnimator.SetBool("FireMove",true);
            Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01113.ogg");//火焰喷射声
            DOTween.Sequence().AppendInterval(2.8f).AppendCallback(() =>
            {
            }).AppendInterval(0.2f).AppendCallback(() =>
            {
                _headAnimator.SetBool("FireMove",false);
                _bodyAnimator.SetBool("FireMove",false);
            }).AppendInterval(0.3f).AppendCallback(() =>
            {
                
            }).SetLink(gameObject);
        }

        /// <summary>
        /// The returned 1 matches the duration of the local x move to 3.6, so the caller can wait
        /// that long.
        /// </summary>
        public float DoMoveIn()
        {
            transform.DOLocalMoveX(3.6f, 1f).SetLink(gameObject);
            _headAnimator.SetTrigger("Run");
            _bodyAnimator.SetTrigger("Run");
            RunSoundSwitch(true);
            return 1f;
        }
        
        /// <summary>
        /// DOKill first stops any tween on the transform, such as a run-around path, so the new
        /// move and rotation don't compete with it. Both use the same duration, and that duration
        /// is returned.
        /// </summary>
        public float DoMoveToPoint(Vector3 targetPos,float duration = 0.5f)
        {
            transform.DOKill();
            transform.DOLocalMove(targetPos, duration).SetEase(Ease.Linear).SetLink(gameObject);
            transform.DORotate(Vector3.zero, duration).SetEase(Ease.Linear).SetLink(gameObject);
            _headAnimator.SetTrigger("Run");
            _bodyAnimator.SetTrigger("Run");
            return duration;
        }

        public void DoHappy()
        {
            transform.DORotate(new Vector3(0, 180f, 0), 0.25f).SetEase(Ease.Linear).SetLink(gameObject);
            _headAnimator.SetTrigger("Happy");
            _bodyAnimator.SetTrigger("Happy");
            
        }

        /// <summary>
        /// _isSpeedUp is reset and older tweens are killed before the 8s CatmullRom pass, which has
        /// a path resolution of 10 and looks ahead along the path. When that pass completes, a new
        /// tween over the same path loops forever and replaces _runAroundTween. It inherits
        /// timeScale 3 if a speed-up came during the first pass.
        /// </summary>
        public void DoRunAround(Vector3[] path)
        {
            RunSoundSwitch(true);
            _headAnimator.SetTrigger("Run");
            _bodyAnimator.SetTrigger("Run");
            Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01068.ogg", true);
            _isSpeedUp = false;
            transform.DOKill();
            _runAroundTween = transform.DOPath(path, 8f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetEase(Ease.Linear)
                .SetLookAt(0.01f)
                .OnComplete(() =>
                {
                    _runAroundTween = transform.DOPath(path, 8f, PathType.CatmullRom, PathMode.Full3D, 10)
                        .SetEase(Ease.Linear)
                        .SetLookAt(0.01f)
                        .SetLoops(-1).SetLink(gameObject);
                    if (_isSpeedUp)
                    {
                        _runAroundTween.timeScale = 3;
                    }
                }).SetLink(gameObject);
        }

        /// <summary>
        /// The flag is set before the null check. A request made before DoRunAround is still
        /// cleared by it, but a request made during the first pass carries into the loop. At
        /// timeScale 3 an 8s lap takes about 2.67s.
        /// </summary>
        public void RunAroundSpeedUp()
        {
            _isSpeedUp = true;
            if (_runAroundTween == null) return;
            App.Main.EffectManager.ShowHolders(_fastRunEffect.name,_fastRunEffect);
            _runAroundTween.timeScale = 3;
        }

        public float DoShock()
        {
            RunSoundSwitch(false);
            _headAnimator.SetTrigger("Shock");
            _bodyAnimator.SetTrigger("Shock");
            return 1f;
        }

        /// <summary>
        /// y is flattened to the current height so that DOLookAt only turns the character
        /// horizontally; 1.33 is returned for the caller to wait on.
        /// </summary>
        public float DoAttack(Vector3 targetPos)
        {
            targetPos.y = transform.position.y;

            bool isFastRun = _fastRunEffect;
            RunSoundSwitch(isFastRun);
            transform.DOKill();
            transform.DOLookAt(targetPos, 0.2f).SetLink(gameObject);
            _headAnimator.SetTrigger("Attack");
            _bodyAnimator.SetTrigger("Attack");
            return 1.33f;
        }
        /// <summary>
        /// The bullet is placed at (0, 0.1, 1) in the body animator's local space, which is just in
        /// front of the body's current facing. It is then reparented back to this transform, and
        /// Unity's SetParent keeps its world position by default. The flight and the returned value
        /// are both 0.25s, and the bullet is hidden again when the flight completes.
        /// </summary>
        public float BulletMove(Vector3 targetPos)
        {
            App.Main.EffectManager.ShowHolders(_bulletEffect.name,_bulletEffect);
            App.Main.EffectManager.ShowHolders(_bullet.name,_bullet.gameObject);
            Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01103.ogg");//开枪
            Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01104.ogg");//子弹发射声
            _bullet.gameObject.SetActive(true);
            _bullet.SetParent(_bodyAnimator.transform);
            _bullet.localPosition = new Vector3(0, 0.1f, 1);
            _bullet.SetParent(transform);
            transform.DOLocalRotate(Vector3.up * 180f, 0.25f).SetLink(gameObject);
            _bullet.DOMove(targetPos, 0.25f).SetLink(_bullet.gameObject)
                .OnComplete(() =>
                {
                    App.Main.EffectManager.HideHolders(_bulletEffect.name,_bulletEffect);
                    App.Main.EffectManager.HideHolders(_bullet.name,_bullet.gameObject);
                    _bullet.gameObject.SetActive(false);
                });
            return 0.25f;
        }

        /// <summary>
        /// The character faces a point at world x 3.3 with the same y and z, then jumps there with
        /// height 0.3; the jump time of 0.5s is returned.
        /// </summary>
        public float DoAvoid()
        {
            var targetPos = transform.position;
            targetPos.x = 3.3f;
            float jumpDelay = 0.5f;
            transform.DOLookAt(targetPos, 0.25f).SetLink(gameObject);
            _headAnimator.SetTrigger("Avoid");
            _bodyAnimator.SetTrigger("Avoid");
            Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01108.ogg");//躲避落地声

            transform.DOJump(targetPos, 0.3f, 1, jumpDelay).SetEase(Ease.InOutSine).SetLink(gameObject);
            return jumpDelay;
        }

        /// <summary>
        /// The look target is flattened to the current height, while the jump itself goes to the
        /// full targetPos with height 3 over 0.7s. The shadow grows back to 0.87 after a 0.9s
        /// delay, and 0.8 is returned to the caller.
        /// </summary>
        public float DoJumpGround(Vector3 targetPos)
        {
            var delay = 0.8f;
            Vector3 lookPos = targetPos;
            lookPos.y = transform.position.y;
            transform.DOLookAt(lookPos, 0.5f).SetLink(gameObject);
            _headAnimator.SetTrigger("JumpGround");
            _bodyAnimator.SetTrigger("JumpGround");
            transform.DOJump(targetPos, 3, 1, 0.7f).SetEase(Ease.InOutSine).SetLink(gameObject);
            _shadow.DOScale(Vector3.one * 0.87f, 0.1f).SetDelay(0.9f).SetLink(_shadow.gameObject);
            return delay;
        }

        /// <summary>
        /// Runs to world x 11 over 1s with no sound switch.
        /// </summary>
        public void DoMoveRight()
        {
            _headAnimator.SetTrigger("Run");
            _bodyAnimator.SetTrigger("Run");
            transform.DOMoveX(11, 1f).SetEase(Ease.InOutSine).SetLink(gameObject);
        }

        /// <summary>
        /// Kills all tweens, teleports to (0, 0, 1.5) and moves to x 3.15 over 0.9s without setting
        /// any animator trigger.
        /// </summary>
        public void MoveWaitPos()
        {
            transform.DOKill();
            transform.position = new Vector3(0, 0, 1.5f);
            transform.DOMoveX(3.15f, 0.9f).SetEase(Ease.Linear).SetLink(gameObject);
        }

        #endregion
    }
}
