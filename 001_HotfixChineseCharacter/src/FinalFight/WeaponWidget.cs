/*
 * Boss projectile for the final fight. Init caches the data proxy and child collider and hooks
 * trigger entry, and from then on every trigger hit whose collider name contains Soldier sends the
 * soldier-hit notification. Move launches the weapon from a shot point toward a target: a bear
 * boss uses a spinning DOJump, and any other boss uses a CurveMover with water effects. SetReady
 * then disables the collider and shrinks the weapon to zero. Init must run before Move, Pause or
 * Continue, since all of them use the cached proxy and collider.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Babybus.CodingTools;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class WeaponWidget : BaseWidget
    {
        private Tween _moveT;
        private Tween _scaleT;
        private Tween _rotateT;
        private Collider _box;
        private Transform _parentTrans;
        private FinalFightDataProxy _dataProxy;
        private CurveMover _weaponMove;

        public void Init()
        {
            _dataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy");
            _box = transform.GetComponentInChildren<Collider>();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        private void OnTriggerEnter(object obj)
        {
            Collider col = (Collider)obj;
            if (col.name.Contains("Soldier"))
            {
                AppCore.Facade.SendNotification("soldierpartcmds_hit_soldier", 1);
            }
        }

        public void Move(Transform oriPos, Vector3 targetPos, float moveTime, float scale)
        {
            gameObject.SetActive(true);
            _box.enabled = true;
            // The weapon is briefly parented to oriPos and zeroed there to snap onto the shot
            // point. Restoring the old parent below keeps that world position, because SetParent
            // keeps world position by default.
            _parentTrans = transform.parent;
            // Killing earlier tweens keeps a re-launch from fighting a flight still in progress.
            // _rotateT is killed separately because it runs on child 0, which DOKill on this
            // transform does not reach.
            transform.DOKill();
            _rotateT?.Kill();
            transform.SetParent(oriPos);
            transform.localPosition = Vector3.zero;
            // A zero-duration DOLookAt turns the weapon to face the target at once.
            transform.DOLookAt(targetPos, 0f).SetLink(gameObject);
            if (transform.name.Contains("辣椒"))
            {
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01016.ogg");
            }
            else
            {
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01017.ogg");
            }

            if (_dataProxy.isBenBen)
            {
                _rotateT = transform.GetChild(0).DORotate(new Vector3(360, 0f, 0f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).SetLink(gameObject);
            }
            else
            {
                // Non-bear flights ignore the moveTime passed in and always take 0.4 seconds; the
                // scale argument is also replaced by 1 further down.
                moveTime = 0.4f;
                gameObject.SetActive(false);
                gameObject.SetActive(true);
                App.Main.EffectManager.HideHolders("TurtleSkillsWaterBombAttackEffects", gameObject);
                App.Main.EffectManager.ShowHolders("TurtleSkillsWaterBombAttackEffects", gameObject);
            }
            transform.SetParent(_parentTrans);
            if (_dataProxy.isBenBen)
            {
                // A bear weapon starts at 1.5 times normal size and scales linearly to the
                // requested size, in one jump 1.5 units high.
                transform.localScale = Vector3.one * 1.5f;
                _scaleT = transform.DOScale(scale, moveTime).SetEase(Ease.Linear).SetLink(gameObject);
                _moveT = transform.DOJump(targetPos, 1.5f, 1, moveTime).SetEase(Ease.Linear).OnComplete(SetReady).SetLink(gameObject);
            }
            else
            {
                transform.localScale = Vector3.zero;
                scale = 1f;
                _scaleT = transform.DOScale(scale, moveTime).SetEase(Ease.InSine).SetLink(gameObject);
                // The curve ends 0.1 above the target, and SetReady runs when it completes, just
                // as in the bear branch.
                _weaponMove = CurveMover.Move(gameObject, targetPos + new Vector3(0f, .1f, 0f), new Vector3(1f, 0f, 0f), moveTime, SetReady);
            }
        }

        private void SetReady()
        {
            _box.enabled = false;
            // A zero scale hides the weapon while it stays active, so the next Move can reuse it.
            transform.localScale = Vector3.zero;
        }

        public void PauseMove()
        {
            // The bear path pauses its tweens. Other bosses pause by disabling the CurveMover
            // created in Move; nothing happens if Move has not run yet.
            if (_dataProxy.isBenBen)
            {
                _moveT?.Pause();
                _rotateT?.Pause();
            }
            else if (null != _weaponMove)
            {
                _weaponMove.enabled = false;
            }
            _scaleT?.Pause();
        }

        public void ContinueMove()
        {
            if (_dataProxy.isBenBen)
            {
                // PlayForward resumes the paused tweens from where they stopped, which matches
                // PauseMove branch for branch.
                _moveT?.PlayForward();
                _rotateT?.PlayForward();
            }
            else if (null != _weaponMove)
            {
                _weaponMove.enabled = true;
            }

            _scaleT?.PlayForward();
        }

        protected WeaponWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
