/*
 * Lowers a gate once when the car presses its button. The coroutine runs on the MapArea area. It
 * disables the trigger, locks car movement and cuts to a virtual camera. After the 1.2 s blend it
 * shakes the camera and drops the gate to local y -8.35 over 2 s. It then removes the blocking
 * object, blends back and finally unlocks movement.
 */
using System.Collections;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using Babybus.Uno;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    [FinderGenerator]
    public class StepButtonLiftGateWidget : StepButtonWidget
    {

        #region Generated Content
        public const string AB = "vehicleworld/prefab/contraptions/stepbuttonliftgate.prefab";

        public UnityEngine.GameObject gate = null;
        public UnityEngine.GameObject block = null;
        public UnityEngine.GameObject vcam = null;

        protected override void InitFinder()
        {
            base.InitFinder();

            this.gate = BaseView.FindObject("Gate", this.transform);
            this.block = BaseView.FindObject("Block", this.transform);
            this.vcam = BaseView.FindObject("CMvcam", this.transform);
        }
        #endregion

        protected StepButtonLiftGateWidget(Transform transform) : base(transform)
        {
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            BtnPress();
            SArea sArea = SGlobal.CurrentScene.GetArea("MapArea");
            sArea.Coroutine.Add(sArea, PlayGateDown());
        }

        private IEnumerator PlayGateDown()
        {
            _triggerObj.SetActive(false);
            // Movement stays locked for the whole sequence, 1.3 + 2 + 1.3 = 4.6 s of waits.
            Facade.SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, false);
            Facade.SendNotification(CamerasCmds.SET_CAM_BLEND_TIME, 1.2f);
            vcam.SetActive(true);
            
            yield return Coro.Wait(1.3f);
            Facade.SendNotification(CamerasCmds.SHAKE_CAMERA,2f,1f,1.5f);
            // SetLink kills the tween if the gate object is destroyed.
            gate.transform.DOLocalMoveY(-8.35f, 2f).SetEase(Ease.Linear).SetLink(gate);
            
            // The block is removed only after the 2 s drop completes.
            yield return Coro.Wait(2);
            
            block.SetActive(false);
            Facade.SendNotification(CamerasCmds.SET_CAM_BLEND_TIME, 1.2f);
            vcam.SetActive(false);

            yield return Coro.Wait(1.3f);
            Facade.SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, true);
        }
        
        
        
        
    }
}
