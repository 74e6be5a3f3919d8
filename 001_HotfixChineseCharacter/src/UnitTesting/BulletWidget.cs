/*
 * Pooled projectile. Init ties it to a spawn parent, a return-to-pool callback and a hit callback,
 * and subscribes to trigger events. Move places it at a shooter transform and tweens it to a
 * target over 0.25 s, turning on the collider only after 0.2 s. A trigger from a collider whose
 * name contains "monster" or "boss" fires the hit callback once. If nothing is hit, the end of the
 * tween plays the miss effect where the bullet lands. Both endings go through ReSet, which stops
 * tweens, deactivates the bullet and hands it back through the pool callback.
 */
using System;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 子弹
    /// </summary>
    public class BulletWidget : BaseWidget
    {
        /// <summary>
        /// Delay sequence that turns on the collider. ReSet kills it so that a stale callback
        /// cannot arm a recycled bullet.
        /// </summary>
        private Tween _bulletTween;
        private CapsuleCollider _collider;
        /// <summary>
        /// Stops several trigger events in one flight from each invoking the hit callback. ReSet
        /// clears it.
        /// </summary>
        private bool _isHitMonster;
        private GameObject _hitNoneEffect;
        private Transform _oriParent;
        private Action<BulletWidget> _addBulletWidget;
        //击中怪物回调
        private Action<Transform> _hitMonsterCallBack;
        
        /// <summary>
        /// Must run before Move and before any trigger fires, because it caches the collider and
        /// the miss-effect child (index 1) that both use.
        /// </summary>
        public void Init(Transform spawnParent , Action<BulletWidget> addBulletWidget , Action<Transform> hitMonsterCallBack)
        {
            _hitMonsterCallBack = hitMonsterCallBack;
            _addBulletWidget = addBulletWidget;
            _collider = transform.GetComponent<CapsuleCollider>();
            _collider.enabled = false;
            _oriParent = spawnParent;
            transform.SetParent(spawnParent);
            gameObject.SetActive(false);
            _hitNoneEffect = transform.GetChild(1).gameObject;
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Removes the handler added in Init, so a disposed widget no longer reacts to triggers.
        /// </summary>
        protected override void OnDispose()
        {
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void Move(Transform spawnParent ,Vector3 endPos)
        {
            transform.DOKill();
            _collider.enabled = false;
            gameObject.SetActive(false);
            // Parenting to spawnParent with zeroed local values puts the bullet at that
            // transform's pose. Reparenting to _oriParent then keeps that world pose under the
            // pool parent.
            transform.SetParent(spawnParent);
            transform.localEulerAngles = Vector3.zero;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            transform.SetParent(_oriParent);
            EffectManager.HideHolders(_hitNoneEffect.name ,_hitNoneEffect);
            gameObject.SetActive(true);
            // The collider stays off for the first 0.2 s of the 0.25 s flight, so only the last
            // 0.05 s can register a hit.
            _bulletTween = DOTween.Sequence().AppendInterval(0.2f)
                .AppendCallback(() => { _collider.enabled = true; }).SetLink(gameObject);
            transform.DOMove(endPos, 0.25f).OnComplete(() =>
            {
                // Miss path: the effect moves to the landing point and replays by hiding then
                // showing. It is then parented to the bullet's parent, so deactivating the bullet
                // in ReSet leaves it visible.
                Transform holder = _hitNoneEffect.transform;
                holder.SetParent(transform);
                holder.localScale = Vector3.one;
                holder.localPosition = Vector3.zero;
                holder.eulerAngles = Vector3.zero;
                EffectManager.HideHolders(_hitNoneEffect.name ,_hitNoneEffect);
                EffectManager.ShowHolders(_hitNoneEffect.name ,_hitNoneEffect);
                holder.SetParent(transform.parent);
                ReSet();
            }).SetLink(gameObject);
        }

        private void OnTriggerEnter(object obj)
        {
            Collider collider = (Collider)obj;
            if (_isHitMonster)
                return;
            // Substring match on the name: "boss_01" counts, while any other collider is ignored
            // and the flight goes on.
            if (!collider.name.Contains("monster") && !collider.name.Contains("boss"))
            {
                return;
            }
            _isHitMonster = true;
            _hitMonsterCallBack?.Invoke(collider.transform);
            ReSet();
        }

        private void ReSet()
        {
            // Killing both the arming sequence and the move tween means the miss branch never runs
            // after a hit.
            _bulletTween?.Kill();
            transform.DOKill();
            gameObject.SetActive(false);
            _collider.enabled = false;
            _isHitMonster = false;
            _addBulletWidget?.Invoke(this);
        }

        protected BulletWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
