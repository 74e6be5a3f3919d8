/*
 * Reveals a hidden cave once. Initialize shows the curtain and keeps the walkable object off. The
 * first trigger entry presses the button, hides the curtain, enables the walkable object and
 * disables the trigger, so the reveal cannot repeat.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using Babybus.Uno;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    [FinderGenerator]
    public class StepButtonHideCaveWidget : StepButtonWidget
    {

        #region Generated Content
        public const string AB = "vehicleworld/prefab/contraptions/stepbuttonhidecave.prefab";
        public UnityEngine.GameObject curtain = null;
        public UnityEngine.GameObject walkable = null;

        protected override void InitFinder()
        {
            base.InitFinder();
            this.curtain = BaseView.FindObject("Curtain", this.transform);
            this.walkable = BaseView.FindObject("Walkable", this.transform);
        }
        #endregion

        protected StepButtonHideCaveWidget(Transform transform) : base(transform)
        {
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            BtnPress();
            curtain.SetActive(false);
            walkable.SetActive(true);
            _triggerObj.SetActive(false);
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            // Sets the closed state at start, whatever state the prefab was saved in.
            curtain.SetActive(true);
            walkable.SetActive(false);
        }
    }
}
