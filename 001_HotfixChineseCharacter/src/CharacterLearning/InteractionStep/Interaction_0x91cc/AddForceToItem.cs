/*
 * Pushes physics items that touch this trigger volume and reports when they arrive and when they
 * leave. On enter it applies torque at once, calls the under callback and arms a shared _isCheck
 * flag 0.5 s later. While an item stays, each armed frame applies torque once, disarms the flag
 * and re-arms it 0.5 s later, so stay pushes come roughly 0.5 s apart for all items together.
 * Callbacks come from SetOnUnderCallback, and unset ones are skipped.
 */
using App.Main;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public class AddForceToItem : BaseWidgetWithSObject
    {
        public float torque = 35;

        private Action<FallIntoHoleItem> _ontUnderItem;
        private Action<FallIntoHoleItem> _ontLeaveItem;

        /// <summary>
        /// One flag for every collider, not one per item: when one staying item takes a push, the
        /// others wait for the next re-arm.
        /// </summary>
        private bool _isCheck;

        public void SetOnUnderCallback(Action<FallIntoHoleItem> ontUnderItem,Action<FallIntoHoleItem> ontLeaveItem)
        {
            _ontUnderItem = ontUnderItem;
            _ontLeaveItem = ontLeaveItem;
        }

        private void OnTriggerEnter(Collider other)
        {
            FallIntoHoleItem item = other.GetComponentInParent<FallIntoHoleItem>();
            if (null != item)
            {
                Vector3 dir = other.transform.position - transform.position;
                // The torque axis lies in the horizontal plane and the vertical part of the offset
                // is dropped. For dir = (3, y, 4) the axis is (3, 0, -4), normalized to (0.6, 0,
                // -0.8) and scaled by 35 to (21, 0, -28).
                item.Rb.AddTorque(new Vector3(dir.x, 0, -dir.z).normalized * torque, ForceMode.Force);
                _ontUnderItem?.Invoke(item);
                
                ChineseCharacterUtility.Invoke(RefSObject,0.5f, () =>
                {
                    _isCheck = true;
                });
            }
        }

        private void OnTriggerStay(Collider other)
        {
            if (_isCheck)
            {
                FallIntoHoleItem item = other.GetComponentInParent<FallIntoHoleItem>();
                if (null != item)
                {
                    Vector3 dir = other.transform.position - transform.position;
                    item.Rb.AddTorque(new Vector3(dir.x, 0, -dir.z).normalized * torque, ForceMode.Force);
                    _isCheck = false;
                
                    ChineseCharacterUtility.Invoke(RefSObject,0.5f, () =>
                    {
                        _isCheck = true;
                    });
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            FallIntoHoleItem item = other.GetComponentInParent<FallIntoHoleItem>();
            if (null != item)
            {
                // With no main collider, any of the item's colliders leaving counts. Otherwise
                // only the main collider's exit reports the leave, so an item's other colliders
                // never trigger it.
                if (null == item.MainColl)
                {
                    _ontLeaveItem?.Invoke(item);
                    return;
                }
                if (other == item.MainColl)
                {
                    _ontLeaveItem?.Invoke(item);
                }
            }
        }

        protected AddForceToItem(Transform transform) : base(transform)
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
