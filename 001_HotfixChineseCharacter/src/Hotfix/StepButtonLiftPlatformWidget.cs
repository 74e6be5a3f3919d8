/*
 * Runs a step button that sits on a lift platform. Each time the car drives onto the button, the
 * platform toggles: it tweens down to local Y -4 or back up to 0. Initialize moves the button and
 * its trigger under the platform so they travel with it. During a move the car is parented to the
 * platform, its movement is limited and CMCam is switched. The After callbacks then restore
 * movement, request a nav mesh update and release the button if the car has left. Gold children of
 * GoldParent hop into view after the platform lowers and are hidden again on reset.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;


namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 电梯平台升降按钮
    /// </summary>
    public class StepButtonLiftPlatformWidget : StepButtonWidget
    {
        /// <summary>电梯平台升/降在进行移动</summary>
        private bool _isPlatformMoving = false;

        /// <summary>电梯平台是否降下状态</summary>
        private bool _isPlatformDown = false;

        /// <summary>电梯平台是否有车辆在上面</summary>
        private bool _isCarIn= false;

        /// <summary>
        /// Trigger collider on _triggerObj. Its radius is widened while the car is inside and
        /// restored from _oriCollRadius on exit.
        /// </summary>
        private SphereCollider _collider;
        private float _oriCollRadius;

        /// <summary>预制体资源路径</summary>
        public const string AB = "vehicleworld/prefab/contraptions/stepbuttonliftplatform.prefab";

        #region Life Cycles

        /// <summary>
        /// Uses _liftPlatform and _buttonTrans, which InitFinder finds.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Parenting the button to the platform makes it follow the platform's Y tween. The
            // trigger object is then parented to the button so it follows as well.
            _buttonTrans.SetParent(_liftPlatform);

            _isPlatformDown = false;

            _triggerObj.transform.SetParent(_buttonTrans);
   
            _collider = _triggerObj.GetComponent<SphereCollider>();
            _oriCollRadius = _collider.radius;
        }

        public override void InitIdleStatus()
        {
            base.InitIdleStatus();

            // Adds the direct children of GoldParent to goldPointList for ShowGolds and HideGolds.
            goldPointList.AddRange(Utility.GetChildrenTransforms(_goldParent));
        }

        public override void ResetConstraption()
        {
            base.ResetConstraption();

            HideGolds();
        }

        /// <summary>
        /// Each entry while the button is up presses it and reverses the platform: down if it is
        /// up, up if it is down. While the button stays pressed, further entries change only the
        /// flag and the collider radius.
        /// </summary>
        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);

            _isCarIn = true;
            // Radius 1.1 replaces the prefab radius while the car is in; TriggerExitPerform puts
            // _oriCollRadius back.
            _collider.radius = 1.1f;

            if (!_isPressed)
            {
                BtnPress();

                if (_isPlatformDown)
                {
                    PlatformUp();
                }
                else
                {
                    PlatformDown();
                }
            }
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);

            _isCarIn = false;
            _collider.radius = _oriCollRadius;
            // While the platform moves, the button stays down. AfterPlatformDown or
            // AfterPlatformUp releases it if the car is no longer in, so no new move can start
            // mid-tween.
            if (!_isPlatformMoving)
            {
                BtnUp();
            }
        }

        #endregion

        /// <summary>电梯平台下降</summary>
        private void PlatformDown()
        {
            _isPlatformMoving = true;

            // The car is parented to the platform before the tween so it rides down with it. Its
            // movement stays limited until the delayed step in AfterPlatformDown.
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", _liftPlatform);
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0.5f);
            CMCam.SetActive(true);
            // SetLink ties the tween to the platform object's lifetime. The completion callback
            // checks this against null before AfterPlatformDown runs.
            _liftPlatform.DOLocalMoveY(-4f, 0.6f).SetLink(_liftPlatform.gameObject).SetEase(Ease.InSine).OnComplete(() =>
            {
                if (this == null)
                {
                    return;
                }

                AfterPlatformDown();
            });
        }

        /// <summary>电梯平台上升</summary>
        private void PlatformUp()
        {
            _isPlatformMoving = true;

            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", _liftPlatform);
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0.6f);
            // CMCam is turned off on the way up, the reverse of PlatformDown.
            CMCam.SetActive(false);
            _liftPlatform.DOLocalMoveY(0, 0.6f).SetLink(_liftPlatform.gameObject).SetEase(Ease.InSine).OnComplete(() =>
            {
                if (this == null)
                {
                    return;
                }

                AfterPlatformUp();
            });
        }

        /// <summary>
        /// 显示金币
        /// </summary>
        private void ShowGolds()
        {
            for (int i = 0; i < goldPointList.Count; i++)
            {
                // DOKill(true) completes any running jump first. Each coin then hops 0.8 high once
                // over 0.4 seconds and lands where it started.
                goldPointList[i].DOKill(true);
                goldPointList[i].DOJump(goldPointList[i].position, 0.8f, 1, 0.4f);
                goldPointList[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 隐藏金币
        /// </summary>
        private void HideGolds()
        {
            for (int i = 0; i < goldPointList.Count; i++)
            {
                goldPointList[i].DOKill(true);
                goldPointList[i].gameObject.SetActive(false);
            }
        }

        private void AfterPlatformDown()
        {
            _isPlatformMoving = false;
            _isPlatformDown = true;

            if (!_isCarIn)
            {
               BtnUp();
            }

            ShowGolds();

            // After 0.5 seconds on the MapArea timer, the car is unparented, a nav mesh update is
            // requested and movement is allowed again. AfterPlatformUp does the same steps with no
            // delay.
            SArea area = SGlobal.CurrentScene.GetArea("MapArea");
            area.Time.AddTimeout(area, () =>
            {
                AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
                AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
            }, 0.5f);
        }

        private void AfterPlatformUp()
        {
            _isPlatformMoving = false;
            _isPlatformDown = false;

            if (!_isCarIn)
            {
                BtnUp();
            }

            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
            AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
        }

        #region API

        /// <summary>电梯平台</summary>
        private Transform _liftPlatform = null;

        /// <summary>金币的父亲节点</summary>
        private Transform _goldParent = null;

        /// <summary>平台降下时启用的相机</summary>
        public GameObject CMCam { get; private set; } = null;

        #endregion

        #region BindUIComponents

        /// <summary>绑定结构体</summary>
        /// <param name="transform">eg:transform = BaseData.trans</param>
        protected StepButtonLiftPlatformWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();

            _liftPlatform = BaseView.FindObject("LiftPlatform", transform).transform;
            CMCam = BaseView.FindObject("CMCam", transform);
            _goldParent = BaseView.FindObject("GoldParent", transform).transform;
        }
    }
}
