/*
 * Turns the car's entry into a fixed-camera view and then knocks the walls open when the car hits
 * one. Initialize shows the entry trigger, which InitFinder hides. On entry the trigger hides
 * again, the camera cuts to the box's own virtual camera and locks, and the wall triggers get an
 * enter handler. Hitting a wall disables the wall triggers, blocks movement, bounces the car back,
 * blends the camera out over 0.8s and swings three walls open with a bounce. Movement returns when
 * the last wall finishes. OnDispose unsubscribes the handler only if it was added.
 */
using App.Main;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.VehicleWorld
{
    public class CtpWallBoxWidget : ContraptionWidget
    {
        /// <summary>
        /// Filled from the children of Walls in hierarchy order; OnEnterWall uses indices 0 to 2,
        /// so at least three children are needed.
        /// </summary>
        public Transform[] walls;

        public GameObject camObj;

        public GameObject wallTriggers;

        public const string AB = "vehicleworld/prefab/contraptions/ctpwallbox.prefab";

        /// <summary>
        /// Set only after the wall handler is added, so OnDispose removes it only when it is
        /// present.
        /// </summary>
        private bool _isWallHandleEvent;

        protected override void Initialize()
        {
            base.Initialize();
            _triggerObj.SetActive(true);
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            // Hiding the trigger makes the entry sequence run once.
            _triggerObj.SetActive(false);
            // A blend time of 0 makes the switch to camObj an instant cut.
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0);
            camObj.SetActive(true);
            AppCore.Facade.SendNotification("camerascmds_lock_camera_pos");
            wallTriggers.HandleOnTriggerEnterEvent(OnEnterWall);
            _isWallHandleEvent = true;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isWallHandleEvent)
            {
                wallTriggers.UnHandleOnTriggerEnterEvent(OnEnterWall);
                _isWallHandleEvent = false;
            }
        }

        private void OnEnterWall(object obj)
        {
            // Only a collider named "Car" opens the box.
            if (((Collider)obj).name.Equals("Car"))
            {
                // Turning off the wall triggers keeps further hits from running this again.
                wallTriggers.SetActive(false);
                //车行进受限
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
                //弹出时车后退一定的距离
                AppCore.Facade.SendNotification("movecarcmds_car_rebound");
                //打开撞击墙的视角动画
                AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0.8f);
                camObj.SetActive(false);
                AppCore.Facade.SendNotification("camerascmds_unlock_camera_pos");
                //开门动画，午门开
                walls[0].DOBlendableRotateBy(walls[0].right * -90, 0.8f, RotateMode.Fast).SetEase(Ease.OutBounce);
                // Walls 1 and 2 turn about their own forward axes by opposite angles, while wall 0
                // turns about its right axis; blendable rotation lets the turns add to any
                // rotation already applied.
                walls[1].DOBlendableRotateBy(walls[1].forward * -90, 0.8f, RotateMode.Fast).SetEase(Ease.OutBounce);
                // Only the third wall's completion restores car movement, after the same 0.8s as
                // the other two.
                walls[2].DOBlendableRotateBy(walls[2].forward * 90, 0.8f, RotateMode.Fast).SetEase(Ease.OutBounce)
                    .OnComplete(() =>
                    {
                        if (this != null)
                        {
                            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
                        }
                    });
            }
        }

        #region 初始化

        protected CtpWallBoxWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Transform wallParent = BaseView.FindObject("Walls", transform).transform;
            // Sized from the child count, so the array holds every child of Walls.
            walls = new Transform[wallParent.childCount];
            for (int i = 0; i < walls.Length; i++)
            {
                walls[i] = wallParent.GetChild(i);
            }

            camObj = BaseView.FindObject("CMvcam", transform);
            wallTriggers = BaseView.FindObject("WallTriggers", transform);
            _triggerObj.SetActive(false);
        }

        #endregion
    }
}
