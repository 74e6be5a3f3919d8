/*
 * Opens an electric house when the car steps on its button, and follows the car with a virtual
 * camera until the car leaves. TriggerEnterPerform locks car movement, presses the button and
 * activates the camera. Half a second later it plays the opening animation, hooks an exit trigger
 * on areaObj and an enter trigger on the house, and makes the camera follow the car from its
 * current offset. FinishAnim shows the mesh and unlocks movement when the animation ends, and
 * either trigger then stops the camera follow. _isOpen records that the trigger handlers were
 * hooked, so they are unhooked only when they exist.
 */
using System;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using Babybus.Uno;
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using App.Main;

namespace Hotfix.VehicleWorld
{
    [FinderGenerator]
    public class StepButtonElectricHouseWidget : StepButtonWidget
    {

        #region Generated Content
        public const string AB = "vehicleworld/prefab/contraptions/stepbuttonelectrichouse.prefab";

        public UnityEngine.GameObject camObj = null;
        public UnityEngine.GameObject areaObj = null;
        
        private UnityEngine.GameObject _meshObj;

        protected override void InitFinder()
        {
            base.InitFinder();

            // Searches under _buttonTrans, so the base InitFinder call above must already have set
            // it.
            _buttonPressTrans = BaseView.FindObject("宝莎拉蒂-山村-电流房01", this._buttonTrans).transform;
            _meshObj = BaseView.FindObject("mesh", this.transform);
            _houseAnim = BaseView.FindObject("宝莎拉蒂@电流房_NOani_0", this.transform).GetComponent<Animator>();
            this.camObj = BaseView.FindObject("CMvcam", this.transform);
            this.areaObj = BaseView.FindObject("Area", this.transform);
        }
        #endregion

        private Animator _houseAnim;

        protected StepButtonElectricHouseWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The mesh stays hidden until FinishAnim runs.
            _meshObj.SetActive(false);
            _isOpen = false;
        }
        
        protected override void InitButtonY()
        {
            // Overrides the base button heights; _buttonY.x is the local Y used for the pressed
            // state.
            _buttonY.x = -0.095f;
            _buttonY.y = 0;
        }
        
        private Cinemachine.CinemachineVirtualCamera _vcam;
        private bool _isOpen;

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);

            Facade.SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, false);
            
            BtnPress();
            
            Facade.SendNotification(CamerasCmds.SET_CAM_BLEND_TIME, .5f);
            camObj.SetActive(true);
            _vcam = camObj.GetComponent<CinemachineVirtualCamera>();
            SArea sArea = SGlobal.CurrentScene.GetArea("MapArea");

            // The 0.5 s delay matches the camera blend set above, so the house opens after the
            // cut.
            sArea.Time.AddTimeout(sArea, () =>
            {

                // The end event is registered before the trigger fires, so FinishAnim runs when
                // this play of the animation ends.
                _houseAnim.AddAnimationEndEvent("电流房_探索_打开", FinishAnim);
                _houseAnim.SetTrigger("play");
                _isOpen = true;
                areaObj.HandleOnTriggerExitEvent(OutOfArea);
                _houseAnim.gameObject.HandleOnTriggerEnterEvent(UptoPlatform);

                // The follow offset is the camera's current displacement from the car, so setting
                // Follow does not jump the camera. For example, a camera at (0,5,-8) and a car at
                // (0,0,0) give an offset of (0,5,-8).
                Vector3 v = _vcam.transform.position - enterTrans.position;
                _vcam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = v;
                _vcam.Follow = enterTrans;
            }, 0.5f);

            // Disabling the trigger makes the button one-shot.
            _triggerObj.SetActive(false);
        }

        private void FinishAnim()
        {
            _meshObj.SetActive(true);

            Facade.SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, true);
        }

        private void UptoPlatform(object obj)
        {
            if ((obj as Collider).gameObject.name.Equals("Car"))
            {
                StopCameraFollow();
            }
        }

        private void OutOfArea(object obj)
        {
            if ((obj as Collider).gameObject.name.Equals("Car"))
            {
                StopCameraFollow();
            }
        }

        /// <summary>
        /// Releases the camera follow and blends back over 0.8 s.
        /// </summary>
        private void StopCameraFollow()
        {
            _vcam.Follow = null;
            Facade.SendNotification(CamerasCmds.SET_CAM_BLEND_TIME, 0.8f);
            camObj.SetActive(false);
            // The handlers exist only after the delayed open has run; once they are unhooked,
            // areaObj is disabled so its trigger stops firing.
            if (_isOpen)
            {
                areaObj.UnHandleOnTriggerExitEvent(OutOfArea);
                _houseAnim.gameObject.UnHandleOnTriggerEnterEvent(UptoPlatform);
                areaObj.SetActive(false);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unhooks only if the delayed open hooked the handlers.
            if (_isOpen)
            {
                areaObj.UnHandleOnTriggerExitEvent(OutOfArea);
                _houseAnim.gameObject.UnHandleOnTriggerEnterEvent(UptoPlatform);
            }
        }
    }
}
