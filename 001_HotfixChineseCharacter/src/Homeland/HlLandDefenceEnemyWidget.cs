/*
 * Drives one attacking enemy in the defence scene. InitEnemy gives it 2 hit points and grows it
 * in, then starts its wall-attack effect and the pulsing click button. A click only forwards this
 * enemy to the owner's callback, and the owner moves every enemy into and out of the question
 * state. HitEnemy plays the hit or the death effect and returns how long it lasts, so the caller
 * can await it.
 */
using System;
using ILRuntime.Redstone;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.Product;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandDefenceEnemyWidget : HlLandEnemyBaseWidget
    {
        private HlLandDefencePopWidget _popWidget;
        private Action<HlLandDefenceEnemyWidget> _clickCallback;
        private GameObject _attackWallEffect;
        private Animator _attackAnimator;
        
        /// <summary>
        /// These effect holders are found by name on the first hit or death and reused after that;
        /// null means they have not been looked up yet.
        /// </summary>
        private GameObject _shakeEffect;
        private GameObject _fallShakeEffect;
        private GameObject _fallEffect;
        
        public void InitEnemy(Action<HlLandDefenceEnemyWidget> clickCallback)
        {
            // Two hits defeat the enemy. With the damage of 1 per correct answer, the first hit
            // leaves 1 and takes the hit branch of HitEnemy, and the second leaves 0 and takes the
            // death branch.
            _hp = 2;
            _hpWidget.InitHp(_hp);
            _clickCallback = clickCallback;
            
            _popWidget = this.AddWidget<HlLandDefencePopWidget>(BaseView.FindObject("驱赶", transform).transform);
            // Clicks stay off until StartEnemy, so the button can show and pulse without sending
            // the enemy to a question.
            _popWidget.SetIsCanClick(false);
            _popWidget.SetIsIgnoreScale(true);
            _popWidget.SetClickCallback(ClickPopCallback);

            // The enemy grows from zero to 0.47 scale in 0.125 seconds. The attack effect and the
            // button start only once that tween completes, and SetLink drops the tween if the
            // object is destroyed first.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            transform.DOScale(0.47f, 0.125f).SetLink(gameObject).OnComplete(() =>
            {
                PlayAttackWall();
                _popWidget.ShowButton();
                _popWidget.StartTip();
            });
        }

        private void ClickPopCallback()
        {
            _clickCallback?.Invoke(this);
        }

        public void EnterDefenceQuestionState()
        {
            StopAttackWall();
            _popWidget.HideButton();
            _popWidget.StopTip();
            _popWidget.SetIsCanClick(false);
            _hpWidget.ShowHp();
        }

        public void EnemyExitDefenceQuestionState()
        {
            // Only an enemy with hit points left gets its button and clicks back, so a defeated
            // one stays without a button while its death plays.
            if (_hp > 0)
            {
                _popWidget.ShowButton();
                _popWidget.StartTip();
                _popWidget.SetIsCanClick(true);   
            }
            _hpWidget.HideHp();
        }

        public void EnemyExitDefenceQuestionStateToAttackWall()
        {
            PlayAttackWall();
        }

        public void StartEnemy()
        {
            _popWidget.SetIsCanClick(true);
        }

        /// <summary>
        /// The branch follows _hp at call time, which the defence widget lowers earlier through
        /// HitEnemyHp. The returned seconds (3.167 for a hit, 4 for death) are what that widget
        /// awaits before it goes on.
        /// </summary>
        public override float HitEnemy()
        {
            base.HitEnemy();
            if (_hp == 0)
            {
                Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03033.ogg");
                PlayDie();
                return GetDieTime();
            }
            else
            {
                Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03032.ogg");
                PlayFlowerShake();
                return GetHitTime();
            }
        }

        public void HidePoint()
        {
            this.gameObject.SetActive(false);
        }
        
        protected override void PlayAttackWall()
        {
            base.PlayAttackWall();
            // _attackAnimator marks that the holder was already found and shown through
            // EffectManager, so the lookup runs once and later calls only reactivate it.
            if (_attackAnimator == null)
            {
                _attackWallEffect = BaseView.FindObject("小熊破坏特效_EffectHolder", transform);
                EffectManager.ShowHolders(_attackWallEffect.name, _attackWallEffect);
                _attackAnimator = BaseView.FindObject("小熊破坏特效_EffectHolder/小熊破坏特效(Clone)", transform).GetComponent<Animator>();
            }
            _attackWallEffect.SetActive(true);
        }

        protected override void StopAttackWall()
        {
            base.StopAttackWall();
            // The field is null until PlayAttackWall first runs after the grow-in, so a stop that
            // arrives earlier does nothing here.
            if (_attackWallEffect != null)
            {
                _attackWallEffect.SetActive(false);
            }
        }

        private void PlayFlowerShake()
        {
            _animator.SetTrigger("晕倒");
            if (_shakeEffect == null)
            {
                _shakeEffect = BaseView.FindObject("小笨熊/汉字@小笨熊_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/角色晕眩特效_EffectHolder", transform);
                EffectManager.ShowHolders(_shakeEffect.name, _shakeEffect);
            }
            _shakeEffect.SetActive(true);
            // The effect is switched off after GetHitTime seconds, the same span HitEnemy returns
            // for a hit.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _shakeEffect.SetActive(false);
            }, GetHitTime());
        }

        /// <summary>
        /// This runs unawaited. The splash appears at 3.15 seconds, the model hides 0.1 seconds
        /// later, and then it waits GetDieTime() - 3.2 = 0.8 seconds more. An IsDisposed check
        /// follows each wait.
        /// </summary>
        private async void PlayDie()
        {
            _shadow.SetActive(false);
            _animator.SetTrigger("掉海");
            if (_fallShakeEffect == null)
            {
                _fallShakeEffect = BaseView.FindObject("角色超晕眩特效_EffectHolder", transform);
                EffectManager.ShowHolders(_fallShakeEffect.name, _fallShakeEffect);
            }
            _fallShakeEffect.SetActive(true);
            await UniTask.DelaySeconds(3.15f);
            if (IsDisposed)
            {
                return;
            }
            if (_fallEffect == null)
            {
                _fallEffect = BaseView.FindObject("通用水花效果02_EffectHolder", transform);
                EffectManager.ShowHolders(_fallEffect.name, _fallEffect);
            }
            _fallEffect.SetActive(true);
            await UniTask.DelaySeconds(0.1f);
            if (IsDisposed)
            {
                return;
            }
            _animator.gameObject.SetActive(false);
            await UniTask.DelaySeconds(GetDieTime() - 3.2f);
            if (IsDisposed)
            {
                return;
            }
            Log.Info("小笨熊死亡表现结束");
        }

        public override float GetHitTime()
        {
            return 3.167f;
        }
        
        public float GetDieTime()
        {
            return 4;
        }
        
        #region 组件获取
        protected HlLandDefenceEnemyWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();

            this._animator = FindObject("小笨熊", this.transform).transform.GetChild(0).GetComponent<Animator>();
        }
        #endregion
    }

}
