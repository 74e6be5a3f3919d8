/*
 * Turns every child transform of the check-point map into a trigger zone that reports the car's
 * movement. InitFinder wraps each child in a ColliderWidget and registers the enter and exit
 * callbacks on it. When a collider whose name contains "Car" enters a zone, an enter notification
 * carries that zone's GameObject. On exit, the notification carries no zone.
 */
using System;
using System.Collections.Generic;
using static XPI.Res;
using UnityEngine;

namespace Hotfix
{
    public class CarInstancePointMapWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/map/carinstancepointmap.prefab";
        
        private List<Transform> _checkBoxList;
        private List<ColliderWidget> _colliderWidgets;
        /// <summary>
        /// obj is cast to Collider, so the callback must only receive colliders. The name test is a
        /// case-sensitive substring match, so "PlayerCar" passes and "car" does not.
        /// </summary>
        private void OnTriggerEnter(object obj, ColliderWidget colliderWidget)
        {
            if (((Collider) obj).name.Contains("Car"))
            {
                AppCore.Facade.SendNotification("calculatecarposcmds_enter_check_box", colliderWidget.gameObject);
            }
        }
        
        private void OnTriggerExit(object obj, ColliderWidget colliderWidget)
        {
            if (((Collider) obj).name.Contains("Car"))
            {
                AppCore.Facade.SendNotification("calculatecarposcmds_exit_check_box");
            }
        }
        protected override void OnDispose()
        {
            base.OnDispose();
        }

        protected CarInstancePointMapWidget(Transform transform) : base(transform)
        {
            
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            _colliderWidgets = new List<ColliderWidget>();
            // The index of each zone in _checkBoxList matches the index of its widget in
            // _colliderWidgets.
            _checkBoxList = Utility.GetChildrenTransforms(gameObject.transform,true);
            for (int i = 0; i < _checkBoxList.Count; i++)
            {
                var colliderWidget = this.AddWidget<ColliderWidget>(_checkBoxList[i]);
                colliderWidget.SetTriggerEventCallBack(OnTriggerEnter,OnTriggerExit);
                _colliderWidgets.Add(colliderWidget);
            }
        }
    }
}
