/*
 * Base class for a scene obstacle. It wraps a transform, caches that object's BoxCollider in Init,
 * and offers virtual hooks to switch the collider on or off, place and rotate the object, and
 * react to collisions.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class BCObstacleItemWidget : BaseWidget
    {
        protected BoxCollider _collider;
        public bool isShowCardPanel;

        protected BCObstacleItemWidget(Transform transform) : base(transform)
        {
        }

        public virtual void Init()
        {
            // Call Init before SetColliderEnable, because _collider stays null until this lookup
            // runs.
            _collider = gameObject.GetComponent<BoxCollider>();
            gameObject.SetActive(true);
        }

        public virtual void SetColliderEnable(bool enable)
        {
            _collider.enabled = enable;
        }

        public virtual void SetPosition(Vector3 targetPos)
        {
            transform.position = targetPos;
        }

        public virtual void SetRot(Vector3 targetRot)
        {
            transform.localEulerAngles = targetRot;
        }
        
        protected virtual void OnCollisionEnter(object obj)
        {
        }
    }
}
