/*
 * Base type for land enemies: it holds hit points, the hp bar, the shadow and animators, and gives
 * shared helpers for animation flags and a hit tint. The hit methods here only update the hp bar
 * and return 0 as a duration; subclasses override them to return their own timings and positions.
 * This class assigns only the hp bar and shadow; _animator, _sprcialAniamtor,
 * _skinnedMeshRenderers and _changeBlock must be set before the methods that use them run.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandEnemyBaseWidget : BaseWidget
    {
        protected int _hp;
        protected ILRSCoroutine.CoroutineID _changeCor;
        protected List<SkinnedMeshRenderer> _skinnedMeshRenderers;
        protected MaterialPropertyBlock _changeBlock;
        protected GameObject _shadow;
        protected HlLandEnemyHpWidget _hpWidget;
        protected Animator _animator;
        protected Animator _sprcialAniamtor;

        /// <summary>
        /// Subtracts the damage, shows the same amount on the hp bar and returns what is left; hp
        /// can go below zero, for example 3 minus 5 gives -2, which CheckIsDie treats as dead.
        /// </summary>
        public virtual int HitEnemyHp(int disHp)
        {
            _hp -= disHp;
            _hpWidget.SetDisHp(disHp);
            return _hp;
        }

        public int GetEnemyHp()
        {
            return _hp;
        }

        /// <summary>
        /// Returns 0 here as the hit's duration; overrides may return a real time to wait.
        /// </summary>
        public virtual float HitEnemy()
        {
            _hpWidget.DisHp();
            return 0f;
        }

        public virtual float PlayFistHit(Transform fist)
        {
            _hpWidget.DisHp();
            return 0f;
        }

        public virtual float HitEnemyByPot()
        {
            _hpWidget.DisHp();
            return 0f;
        }

        public virtual Vector3 GetEnemyPos(HlLandAttackWidget.AttackBulletType bulletType)
        {
            return transform.position;
        }

        public virtual Vector3 GetFallPos(HlLandAttackWidget.AttackBulletType bulletType)
        {
            return transform.position;
        }

        public void PlayAttacked()
        {
            _animator.SetTrigger("受击");
        }

        /// <summary>
        /// Walking and running set the same animator bool, so StopWalk also ends a run.
        /// </summary>
        public void PlayWalk()
        {
            PlayRun();
        }

        public void StopWalk()
        {
            StopRun();
        }

        public void PlayRun()
        {
            _animator.SetBool("跑", true);
        }

        public void StopRun()
        {
            _animator.SetBool("跑", false);
        }

        protected virtual void PlayAttackWall()
        {
            _animator.SetBool("破坏城墙", true);
        }

        protected virtual void StopAttackWall()
        {
            _animator.SetBool("破坏城墙", false);
        }

        public bool CheckIsDie()
        {
            Log.Info($"当前血量：{_hp}");
            return _hp <= 0;
        }
        
        public virtual int GetLeftStep()
        {
            return 0;
        }

        public void ShowEnemy()
        {
            gameObject.SetActive(true);
        }

        public void HideEnemy()
        {
            gameObject.SetActive(false);
        }
        
        public virtual float GetHitTime()
        {
            return 0;
        }

        /// <summary>
        /// The special animator is enabled before its trigger is set.
        /// </summary>
        public virtual void PlayAnimaAction()
        {
            _hpWidget.DisHp();
            _sprcialAniamtor.enabled = true;
            _sprcialAniamtor.SetTrigger("打击");
        }

        /// <summary>
        /// Hides the body and shadow when hp is at or below zero, matching CheckIsDie.
        /// </summary>
        public virtual void ResetAnimaAction()
        {
            if (_hp <= 0)
            {
                _animator.gameObject.SetActive(false);
                _shadow.SetActive(false);
            }
        }

        public virtual void ChangeMatAfterFlash(float delayRecoverTime)
        {
        }

        /// <summary>
        /// Sets the tint to gray at once, holds it for delayRecoverTime, then fades to white over
        /// duration using frame time; with duration 0.5, after 0.25 seconds t is 0.5 and the color
        /// is halfway.
        /// </summary>
        protected System.Collections.IEnumerator TransitionColorOverTime(float delayRecoverTime, float duration)
        {
            float elapsed = 0f;
            Color startColor = Color.gray;
            Color targetColor = Color.white;
            _changeBlock.SetColor("_Color", startColor);

            for (int j = 0; j < _skinnedMeshRenderers.Count; j++)
            {
                _skinnedMeshRenderers[j].SetPropertyBlock(_changeBlock);
            }

            yield return Coro.Wait(delayRecoverTime);

            // When duration is 0 or less this loop is skipped and the color jumps straight to
            // white below.
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float t = Mathf.Clamp01(elapsed / duration);
                Color lerpedColor = Color.Lerp(startColor, targetColor, t);
                _changeBlock.SetColor("_Color", lerpedColor);

                for (int j = 0; j < _skinnedMeshRenderers.Count; j++)
                {
                    _skinnedMeshRenderers[j].SetPropertyBlock(_changeBlock);
                }

                yield return null;
            }

            // The final write guarantees plain white after the last frame.
            _changeBlock.SetColor("_Color", targetColor);

            for (int j = 0; j < _skinnedMeshRenderers.Count; j++)
            {
                _skinnedMeshRenderers[j].SetPropertyBlock(_changeBlock);
            }
        }

        protected HlLandEnemyBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The hp bar widget is created on the child object used by every hit method.
            _hpWidget = this.AddWidget<HlLandEnemyHpWidget>(FindObject("血条", transform).transform);
            _shadow = FindObject("Shadow", transform);
        }
    }
}
