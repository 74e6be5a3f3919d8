/*
 * Reports each time a collider named 生成 enters this trigger by passing its own transform to the
 * callback set in Init. After a hit, later entries are ignored for 2 seconds. A DOTween sequence
 * linked to this gameObject clears the block, so the timer is killed together with the object.
 * Without Init the hit is still consumed but nothing is reported.
 */
using System;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de
{
    /// <summary>
    /// 鸟游戏触发器
    /// </summary>
    public class Niao_Bird_CreatTrigger : BaseWidgetWithSObject
    {
        private Action<Transform> _addCreatCount;

        /// <summary>
        /// Cleared on a hit and set again 2 seconds later by the sequence, so overlapping entries
        /// in that window are dropped.
        /// </summary>
        private bool _isCanEnter = true;

        protected Niao_Bird_CreatTrigger(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        
        public void Init(Action<Transform> addCreatCount)
        {
            _addCreatCount = addCreatCount;
        }
        
        void OnTriggerEnter(object other)
        {
            if (((Collider)other).name == "生成" && _isCanEnter)
            {
                _isCanEnter = false;
                DOTween.Sequence().AppendInterval(2).AppendCallback(() =>
                {
                    _isCanEnter = true;
                }).SetLink(gameObject);
                
                // The transform passed is this trigger's own, not the collider's.
                _addCreatCount?.Invoke(transform);
            }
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
