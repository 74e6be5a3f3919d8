/*
 * Keeps this trigger object at a fixed offset from FollowTrans, the "Boy" object found under an
 * outside parent, until it touches a rock obstacle. On that contact it stops following and passes
 * the collider's transform to the callback once. FindOutside must run before SetTriggerCallback,
 * because the offset is taken from FollowTrans.position at that moment. getItemByTransfrom must
 * also be assigned, since a null delegate yields a null item and no contact counts.
 */
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    using UnityEngine;

    public class BoyGuideCheck : BaseWidgetWithSObject
    {
        /// <summary>
        /// 根骨骼
        /// </summary>
        public Transform FollowTrans { get; private set; }

        public bool isTriggerGuide = false;

        public bool isFollow = false;

        private Transform _trans;

        private Vector3 _offset;

        private Action<Transform> _triggerCallback;

        public void SetTriggerCallback(Action<Transform> cb)
        {
            _triggerCallback = cb;
            _trans = transform;
            // Offset is follow minus self, and Update subtracts it back. For example, follow at
            // (5,0,0) and self at (2,0,0) give (3,0,0), so a later follow position of (6,0,0) puts
            // self at (3,0,0).
            _offset = FollowTrans.position - _trans.position;
            isFollow = true;
            
            // Per-frame and trigger handlers are only registered here, so before this call nothing
            // moves or fires.
            gameObject.HandleUpdateEvent(Update);
            gameObject.HandleOnTriggerEnterEvent(obj=>OnTriggerEnter(obj as Collider));
        }

        private void Update()
        {
            if (isFollow)
            {
                _trans.position = FollowTrans.position - _offset;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            //触发检测的gameobject的父级Item组，拿到Item则代表触发
            var item = getItemByTransfrom?.Invoke(other.transform);
            // Once isTriggerGuide is set, later rock contacts on this instance are ignored.
            if (item != null && item.type == ObstacleForSkiType.Rock && !isTriggerGuide)
            {
                isTriggerGuide = true;
                isFollow = false;
                _triggerCallback.Invoke(other.transform);
            }
        }

        protected BoyGuideCheck(Transform transform) : base(transform)
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cleanup stops early if the object is already gone, so the delegate is then left as
            // it is.
            if (null == gameObject)
            {
                return;
            } 
            
            //在此处移除所有事件监听
            
            getItemByTransfrom = null;
        }

        public GetItemByTrnsformAction getItemByTransfrom;

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            FollowTrans = FindObject("Boy", outParent).transform;
        }
    }
}
