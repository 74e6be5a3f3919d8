/*
 * Wraps a water ParticleSystem, passing its particle collisions to a callback the caller supplies
 * and switching two child effect objects together with the system's start lifetime. SetCallback is
 * the entry point: it caches the collision and main modules, enables collision, takes the first
 * two children as the sub-effects and registers the collision handler. It must therefore run
 * before StartSubEmitters or StopSubEmitters.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee
{
    public class ParticleCollisionControl : BaseWidgetWithSObject
    {
        #region Model

        public ParticleSystem WaterParticle { get; private set; }
        public GameObject[] subParticleEffectObjs;
        /// <summary>
        /// Module structs act as handles onto the particle system, so setting
        /// startLifetimeMultiplier on this copy changes the live system.
        /// </summary>
        private ParticleSystem.MainModule _main;
        private ParticleSystem.CollisionModule _coll;
        // 子粒子效果是否已开启
        private bool _isSubEmittersOn = true;
        private Action<GameObject> _collCallback;
        #endregion

        #region Constructor

        protected ParticleCollisionControl(Transform transform) : base(transform)
        {
        }
        #endregion

        #region Private Methods
        

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion

        #region Public Methods

        private void Start()
        {
            WaterParticle = gameObject.GetComponent<ParticleSystem>();
            _coll = WaterParticle.collision;
            _main = WaterParticle.main;
            _coll.enabled = true;
        }
        public void StartSubEmitters()
        {
            // Reactivates the children only when they were switched off, but sets the lifetime
            // multiplier to 0.4 on every call.
            if (!_isSubEmittersOn)
            {
                for (var i = 0; i < subParticleEffectObjs.Length; i++)
                {
                    subParticleEffectObjs[i].SetActive(true);
                }
                _isSubEmittersOn = true;
            }
            _main.startLifetimeMultiplier = 0.4f;
        }
        public void StopSubEmitters()
        {
            // Mirrors StartSubEmitters: it deactivates the children only when they are on, and
            // always sets the multiplier to 0.7.
            if (_isSubEmittersOn) 
            {
                for (var i = 0; i < subParticleEffectObjs.Length; i++)
                {
                    subParticleEffectObjs[i].SetActive(false);
                }
                _isSubEmittersOn = false;
            }
            _main.startLifetimeMultiplier = 0.7f;
        }

        public void SetCallback(Action<GameObject> collCallback)
        {
            _collCallback = collCallback;
            Start();
            // Needs at least two child transforms, since GetChild throws for an index out of
            // range.
            subParticleEffectObjs = new GameObject[2];
            for (var i = 0; i < 2; i++)
            {
                subParticleEffectObjs[i] = transform.GetChild(i).gameObject;
            }
            gameObject.HandleOnParticleCollision(OnParticleCollision);
        }

        private void OnParticleCollision(object other)
        {
            // The collision partner arrives as object and is cast to GameObject before it reaches
            // the callback.
            GameObject o = (GameObject)other;
            _collCallback?.Invoke(o);
        }

        public void FindOutside(Transform outParent)
        {
           
        }

        #endregion
    }
}
