/*
 * Plays the boss character's actions: each public method fires animator triggers, sounds, DOTween
 * moves and effect holders, and many return a time that is either fixed or taken from a voice
 * clip's Length. The animator's Hp integer, set by SetHp, changes which sound DoEat picks and how
 * fast DoFollow moves. Some calls come in pairs that share state: BulletSpawn undoes the
 * reparenting that BulletMove does, DoBigJumpUp detaches the shadow that DoBigJumpDown reattaches,
 * and StopFollow kills the tweens stored by DoFollow and DoFire. BulletMove lazily finds
 * _bulletModel, and Attack only shows the model once it has been found.
 */
using App;
using static Hotfix.Audio;
using Babybus.CodingTools;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class TM_BossWidget : BaseWidget
    {
        private Animator _animator;
        private Animator _pepperAnimator;
        /// <summary>
        /// Looping per-step tween from DoFollow, kept so StopFollow can kill it.
        /// </summary>
        private Tween _followTween;
        /// <summary>
        /// The 1.8 s timer from DoFire that ends the fire. It is killed when DoFire restarts and by
        /// StopFollow.
        /// </summary>
        private Tween _fireTween;
        private Transform _headPoint;
        
        private GameObject _hitEffect;
        private GameObject _vertigoEffect;
        private GameObject _eatPepperEffect;
        private GameObject _fireEffect;
        private GameObject _rotFireEffect;
        
        private Transform _shadowTf;

        private Transform _bullet;
        private Transform _bulletParent;
        private GameObject _bulletEffect;
        private GameObject _bulletModel;

        protected TM_BossWidget(Transform transform) : base(transform)
        {

        }

        protected override void Initialize()
        {
            _hitEffect = BaseView.FindObject("熊击中反馈", transform);
            _vertigoEffect = BaseView.FindObject("通用眩晕效果01", transform);
            _eatPepperEffect = BaseView.FindObject("吃辣椒特效", transform);
            _fireEffect = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/zui_D/精灵喷火特效_直线",transform);
            _rotFireEffect = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0/挂点_1/精灵喷火特效_转圈",transform);
            
            _animator = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0", transform).GetComponent<Animator>();
            _pepperAnimator = BaseView.FindObject("汉字@辣椒_爬梯踩怪_NOani_0", transform).GetComponent<Animator>();
            _shadowTf = BaseView.FindObject("影子", transform).transform;
            
            _bulletEffect = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0/释放火球特效", transform);
            _bullet = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0/pelvis/释放火球特效_火球", transform).transform;
            // Original parent of the bullet, cached because BulletMove moves the bullet under this
            // widget's parent.
            _bulletParent = _bullet.parent;
            
            _headPoint = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/HeadPoint", transform).transform;
        }

        public float DoGeUp()
        {
            transform.DORotate(new Vector3(0, 125, 0), 0.5f).SetLink(gameObject);
            _animator.SetTrigger("GeUp");
            // Returns a fixed 2, although the turn itself takes only 0.5 s.
            return 2f;
        }
        
        public float DoTalk()
        {
            _animator.SetTrigger("Talk");
            // Returns the started voice clip's Length as the talk time.
            return Voice.Play("oldwordreviewtreadmonster.seg/audio/voice/vfx12002.ogg").Length;
        }

        public void DoDile()
        {
            _animator.SetTrigger("Idle");
        }

        public float GetHit()
        {
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01105.ogg");
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01104_1.ogg");
            _animator.SetTrigger("Hit");
            App.Main.EffectManager.HideHolders(_hitEffect.name,_hitEffect);
            App.Main.EffectManager.ShowHolders(_hitEffect.name,_hitEffect);
            
            // Broadcasts the vertigo effect's world position with the hit notification.
            AppCore.Facade.SendNotification("oldWordreviewtreadmonstercmds_get_hit",_vertigoEffect.transform.position);
            // 0.5 + 0.83 = 1.33 is returned as the hit time.
            return 0.5f + 0.83f;
        }

        public float Attack(Vector3 targetPos)
        {
            // Setting the target's y to the boss's own height keeps DOLookAt turning only around
            // the vertical axis.
            targetPos.y = transform.position.y;
            transform.DOLookAt(targetPos, 0.2f).SetLink(gameObject);
            _animator.SetTrigger("Attack");
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01106.ogg");
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01114.ogg");
            
            App.Main.EffectManager.HideHolders(_bulletEffect.name,_bulletEffect);
            App.Main.EffectManager.ShowHolders(_bulletEffect.name,_bulletEffect);
            // _bulletModel stays null until the first BulletMove, so the first Attack skips this.
            if (_bulletModel != null)
            {
                _bulletModel.SetActive(true);
            }
            return 0.33f;
        }

        public float BulletSpawn()
        {
            // Moves the bullet back under its cached parent and resets its local pose, because
            // BulletMove left it under the widget's parent.
            _bullet.SetParent(_bulletParent);
            _bullet.localPosition = new Vector3(-2.39f, 2, -0.09f);
            _bullet.localEulerAngles = new Vector3(65, -75, 0);
            // Starting from zero scale, the bullet grows to 1.6 over 0.38 s, the same 0.38 that is
            // returned.
            _bullet.localScale = Vector3.zero;
            App.Main.EffectManager.HideHolders(_bullet.name,_bullet.gameObject);
            App.Main.EffectManager.ShowHolders(_bullet.name,_bullet.gameObject);
            _bullet.DOScale(Vector3.one * 1.6f, 0.38f).SetEase(Ease.Linear).SetLink(_bullet.gameObject);
            return 0.38f;
        }

        public float BulletMove(Vector3 targetPos)
        {
            if (!_bulletModel)
            {
                // Found once, under the bullet's first child, and reused by Attack and by the
                // arrival callback.
                _bulletModel = _bullet.transform.GetChild(0).Find("Eff_kong").gameObject;
            }
            
            // Detaching lets the bullet travel in the widget's parent's space instead of moving
            // with the pelvis it was under.
            _bullet.SetParent(this.transform.parent);
            _bullet.DOScale(Vector3.one * 0.7f, 0.25f).SetLink(_bullet.gameObject);
            CurveMover.Move(_bullet.gameObject, targetPos, 0.25f,()=>
            {
                // On arrival the model is hidden, and holders under the bullet effect's name are
                // hidden.
                _bulletModel.SetActive(false);
                App.Main.EffectManager.HideHolders(_bulletEffect.name,_bullet.gameObject);
            },0.7f,Ease.Linear,true);
            return 0.25f;
        }

        public void DoAngry(int count)
        {
            var angryTargetPos = transform.position;
            angryTargetPos.x += 8;
            transform.DOLookAt(angryTargetPos, 0.5f).SetLink(gameObject);
            _animator.SetTrigger("Angry");
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01110.ogg");
            // C# remainder keeps the sign of count. Count 4 gives 1 and plays vfx12008, and count
            // 5 gives 2 and plays vfx12009. Multiples of 3 and negative remainders fall to
            // vfx12010.
            switch (count % 3)
            {
                case 1 :
                    Voice.Play("oldwordreviewtreadmonster.seg/audio/voice/vfx12008.ogg");
                    break;
                case 2 :
                    Voice.Play("oldwordreviewtreadmonster.seg/audio/voice/vfx12009.ogg");
                    break;
                default :
                    Voice.Play("oldwordreviewtreadmonster.seg/audio/voice/vfx12010.ogg");
                    break;
            }
        }
        
        public void PlayBigJumpUp()
        {
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01111.ogg");
            _animator.SetTrigger("BigJumpUp");
        }

        public void DoBigJumpUp()
        {
            var upTargetPos = transform.position;
            upTargetPos.x += 8;
            upTargetPos.y += 8;

            // The shadow is moved under the widget's parent so it stays behind while the boss
            // jumps. It follows the boss only in x.
            _shadowTf.SetParent(transform.parent);
            _shadowTf.DOMoveX(upTargetPos.x,0.5f).SetLink(_shadowTf.gameObject);
            _shadowTf.DOScale(Vector3.one,0.5f).SetLink(_shadowTf.gameObject);
            // Jumps 8 right and 8 up with a jump power of 0.2 in 0.5 s.
            transform.DOJump(upTargetPos, 0.2f, 1, 0.5f).SetLink(gameObject);
        }

        public void DoBigJumpDown()
        {
            var downTargetPos = Vector3.zero;
            downTargetPos.x = -10;
            downTargetPos.y = 12;
            
            // Zero-length moves snap the boss to (-10, 12, 0) and the shadow's x to -10 before the
            // drop.
            transform.DOMove(downTargetPos, 0).SetLink(gameObject);
            _shadowTf.DOMoveX(downTargetPos.x, 0).SetLink(_shadowTf.gameObject);
            _animator.SetTrigger("BigJumpDown");
            
            downTargetPos = Vector3.zero;
            downTargetPos.z = 1.2f;
            downTargetPos.x = -1;
            _shadowTf.DOMoveX(downTargetPos.x, 0.5f).SetLink(_shadowTf.gameObject);
            _shadowTf.DOMoveZ(downTargetPos.z, 0.5f).SetLink(_shadowTf.gameObject);
            _shadowTf.DOScale(Vector3.one * 2.8f, 0.5f).SetLink(_shadowTf.gameObject);
            // Lands at world (-1, 0, 1.2) in 0.5 s while the shadow slides there and grows to 2.8.
            transform.DOJump(downTargetPos, 0.2f, 1, 0.5f).OnComplete(() =>
            {
                // Reattaches the shadow just above the boss's origin, undoing the detach done in
                // DoBigJumpUp.
                _shadowTf.SetParent(transform);
                _shadowTf.localPosition =  Vector3.up * 0.01f;
                Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01064.ogg");
                Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01063.ogg");
            }).SetLink(gameObject);
        }

        public float DoEat()
        {
            transform.DOLocalRotate(new Vector3(0, 180, 0), 0.15f).SetLink(gameObject);
            HideVertigoEffect();
            _pepperAnimator.gameObject.SetActive(true);
            _animator.SetTrigger("Eat");
            _pepperAnimator.SetTrigger("Eat");
            // Hp above 1 selects sfxcgfx01097, otherwise sfxcgfx01060. Hp is the value last passed
            // to SetHp.
            Sound.Play(_animator.GetInteger("Hp") > 1 ? "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01097.ogg" : "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01060.ogg");
            return 3f;
        }

        public Vector3 GetHeadPos()
        {
            return _headPoint.position;
        }

        public float DoDie()
        {
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01070.ogg");
            HideVertigoEffect();
            _animator.SetTrigger("Die");
            return 2.83f;
        }
        
        public void PlayVertigoEffect(bool isDie = false)
        {
            if (isDie)
            {
                // This offset is never reset here, so later calls keep the dying position.
                _vertigoEffect.transform.localPosition = new Vector3(-0.26f, 1.3f, -3.18f);
            }
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01067.ogg");
            App.Main.EffectManager.HideHolders(_vertigoEffect.name,_vertigoEffect);
            App.Main.EffectManager.ShowHolders(_vertigoEffect.name,_vertigoEffect);
        }

        public void HideVertigoEffect()
        {
            App.Main.EffectManager.HideHolders(_vertigoEffect.name,_vertigoEffect);
        }

        public void DoJump(Vector3 targetPos)
        {
            _animator.SetTrigger("Jump");
            // Kills tweens on the transform so that an earlier jump or turn does not run alongside
            // this one.
            transform.DOKill();
            // Z is forced to 0, so the boss lands on z = 0 whatever the target's depth.
            targetPos.z = 0;
            
            // The jump starts after 0.7 s. On landing it plays sounds, turns back to zero rotation
            // in 0.15 s, then triggers Catch.
            transform.DOJump(targetPos, 0.2f, 1, 0.5f).SetDelay(0.7f).OnComplete(() =>
            {
                Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01063.ogg");
                Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01064.ogg");
                transform.DOLocalRotate(new Vector3(0, 0, 0), 0.15f).OnComplete(() =>
                {
                    _animator.SetTrigger("Catch");
                }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        public void StopFollow()
        {
            _followTween?.Kill();
            _fireTween?.Kill();
            // Also clears WalkFire and hides the straight fire effect, which no other method in
            // this widget hides.
            _animator.SetBool("WalkFire",false);
            App.Main.EffectManager.HideHolders(_fireEffect.name, _fireEffect);
        }

        public void DoFollow(Transform playerTf)
        {
            transform.DOKill();
            _animator.SetTrigger("Walk");
            var maxSpeed = 5f;
            var minSpeed= 1f;
            // Hp 2 or 3 caps the speed at 2.5 and moves the spinning fire. Hp 4 or 5 sets the max
            // equal to the min, so the speed stays 1. Any other Hp keeps the cap of 5.
            switch (_animator.GetInteger("Hp"))
            {
                case 2 :
                case 3 :
                    _rotFireEffect.transform.localPosition = new Vector3(0, -0.25f, 0);
                    maxSpeed = 2.5f;
                    break;
                case 4 :
                case 5 :
                    maxSpeed = minSpeed;
                    break;
            }
            var followDistance = 2f;
            var decelerationDistance = 2f;
            var currentSpeed = 0f; 
            var rotationSmoothSpeed = 5f;
            
            // A 0.01 s interval looped forever runs the callback as a steady per-step update until
            // the tween is killed, for example by StopFollow.
            _followTween = DOTween.Sequence()
                .AppendInterval(0.01f)
                .AppendCallback(() =>
                {
                    var playerTargetPos = playerTf.position;
                    // The goal point is 2 units behind the player along the player's forward
                    // direction.
                    var followPosition = playerTargetPos - (playerTf.forward * followDistance);
                    var currentPosition = transform.position;
                    var distanceToTarget = (currentPosition - followPosition).sqrMagnitude;
                    
                    // Lerp clamps t, so full speed applies once the squared distance reaches 2.
                    // For example, a squared distance of 1 with speeds 1 to 5 gives t = 0.5 and a
                    // speed of 3.
                    currentSpeed = Mathf.Lerp(minSpeed, maxSpeed, distanceToTarget / decelerationDistance);
                    
                    var moveDirection = (followPosition - currentPosition).normalized;
                    var movePosition = currentPosition + currentSpeed * Time.deltaTime * moveDirection;
                    
                    // Only half the computed step is applied each tick, which smooths and slows
                    // the approach.
                    transform.position = Vector3.Lerp(currentPosition, movePosition, 0.5f);
                    
                    var targetRotation = Quaternion.LookRotation(playerTargetPos - transform.position);
                    // Turns toward the player itself rather than the goal point, at a rate scaled
                    // by frame time.
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSmoothSpeed * Time.deltaTime);
                })
                .SetLoops(-1)
                .SetLink(gameObject);
        }

        public void SetHp(int hp)
        {
            // Both animators get the same Hp, so the pepper's states stay in step with the boss's.
            _animator.SetInteger("Hp",hp);
            _pepperAnimator.SetInteger("Hp",hp);
        }

        public void DoFire()
        {
            // Killing the last timer means a repeat call restarts the full 1.8 s of fire.
            _fireTween?.Kill();
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01061.ogg");
            Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01062.ogg");
            App.Main.EffectManager.HideHolders(_rotFireEffect.name,_rotFireEffect);
            App.Main.EffectManager.ShowHolders(_rotFireEffect.name,_rotFireEffect);
            _animator.SetBool("WalkFire",true);
            AppCore.Facade.SendNotification("oldWordreviewtreadmonstercmds_fire_move");
            // After 1.8 s WalkFire is cleared and the spinning fire is hidden, unless StopFollow
            // kills this timer first.
            _fireTween = DOTween.Sequence()
                .AppendInterval(1.8f)
                .AppendCallback(() =>
                {
                    _animator.SetBool("WalkFire",false);
                    App.Main.EffectManager.HideHolders(_rotFireEffect.name,_rotFireEffect);
                })
                .SetLink(_animator.gameObject)
                .SetLink(_rotFireEffect);
        }
    }
}
