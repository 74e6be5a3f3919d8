/*
 * Makes a lane object tappable. InitLane registers a down handler that passes this lane's index to
 * the caller's callback. SetInteractable enables or disables the DownEvent component, and Coll
 * exposes the lane's collider, which is found in InitFinder.
 */
using System;
using Babybus.Evo.Gestures;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    public class LaneForSnowballItem : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set by the owner; it is the value reported when the lane is tapped.
        /// </summary>
        public int index;
        private Action<int> _onDownLane;
            
        public void InitLane(Action<int> onDownLane)
        {
            gameObject.OnDown(OnDown);
            _onDownLane = onDownLane;
        }

        private void OnDown(DownEvent ed)
        {
            // The callback is invoked without a null check, so InitLane must be called with a
            // non-null action before any tap.
            _onDownLane(index);
        }

        public void SetInteractable(bool isInteractable)
        {
            // If no DownEvent component is present, the call changes nothing.
            if (gameObject.GetComponent<DownEvent>() != null)
            {
                gameObject.GetComponent<DownEvent>().enabled = isInteractable;
            }
        }

        /// <summary>
        /// 通道线碰撞器
        /// </summary>
        public Collider Coll { get; private set; }

        #region 重写

        protected LaneForSnowballItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Coll is null if the root object has no Collider.
            Coll = gameObject.GetComponent<Collider>();
        }

        #endregion
        public void FindOutside(Transform outParent)
        {
        }
    }
}
