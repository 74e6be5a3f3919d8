/*
 * Moves a projectile out and back for one shot, spinning its own transform and moving its parent
 * along local Z. Shoot turns on the sphere collider and runs a 0.8 s move to Z 1.2, then a 0.5 s
 * return to Z -3.9. If that sequence finishes, the click callback gets true and the _addWorngCount
 * callback runs. A trigger hit during flight reports the hit object and replaces the sequence with
 * a direct return, after which only the click callback runs. Init has to supply the callbacks
 * before Shoot is used.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5206
{
    /// <summary>
    /// 回旋镖/泥球组件
    /// </summary>
    public class Fen_Boomerang : BaseWidgetWithSObject
    {
        /// <summary>
        /// 点击回调
        /// </summary>
        private Action<bool> _clickCallback;

        /// <summary>
        /// 击中回调
        /// </summary>
        private Action<GameObject> _hitCallback;

        private Action _addWorngCount;

        protected override void Initialize()
        {
            base.Initialize();

            // Hooks the trigger-enter event; OnDispose removes the same handler, and skips that
            // step when the game object is already gone.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (null == gameObject)
            {
                return;
            }

            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void Init(Action addWorngCount, Action<bool> clickCallback, Action<GameObject> hitCallback)
        {
            this._addWorngCount = addWorngCount;
            _clickCallback = clickCallback;
            _hitCallback = hitCallback;
        }

        private void OnTriggerEnter(object obj)
        {
            Collider collider = (Collider)obj;
            Audio.Sound.Play("z_0x5206.seg/audio/sound/sfxcgxzfen10302.ogg");//击中音效
            // The collider is switched off before anything else, so one shot reports at most one
            // hit.
            this.transform.GetComponent<SphereCollider>().enabled = false;
            _hitCallback?.Invoke(collider.gameObject);
            transform.DOKill();
            // The Shoot sequence was given the parent as its target, so killing the parent's
            // tweens stops it. Its completion, with the _addWorngCount call, then never runs for a
            // shot that hits.
            transform.parent.DOKill();
            SetEffectActive(true);
            // 810 degrees in FastBeyond360 mode is two and a quarter turns, over the same 0.5 s as
            // the return move below.
            transform.DOLocalRotate(new Vector3(0, 810, 0), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear)
                .SetLink(gameObject);
            transform.parent.DOLocalMoveZ(-3.9f, 0.5f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                _clickCallback?.Invoke(true);
                SetEffectActive(false);
            });
        }

        public void Shoot()
        {
            Audio.Sound.Play("z_0x5206.seg/audio/sound/sfxcgxzfen10301.ogg");//射击音效
            this.transform.GetComponent<SphereCollider>().enabled = true;
            SetEffectActive(true);
            // Adding 1800 degrees on the local axis gives five turns over 1.3 s, which is the
            // combined length of the two legs of the sequence.
            transform.DOLocalRotate(new Vector3(0, 1800, 0), 1.3f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLink(gameObject);
            DOTween.Sequence().SetTarget(transform.parent).SetLink(gameObject)
                .Append(transform.parent.DOLocalMoveZ(1.2f, 0.8f).SetEase(Ease.Linear).SetLink(gameObject))
                .Append(transform.parent.DOLocalMoveZ(-3.9f, 0.5f).SetEase(Ease.Linear).SetLink(gameObject))
                .OnComplete(() =>
                {
                    _clickCallback?.Invoke(true);
                    _addWorngCount?.Invoke();
                    SetEffectActive(false);
                });
        }

        public void SetEffectActive(bool bo)
        {
        }

        protected Fen_Boomerang(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
