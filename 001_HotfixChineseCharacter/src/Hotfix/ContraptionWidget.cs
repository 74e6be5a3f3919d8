/*
 * Base widget for map contraptions: the game object's TriggerObj child, its OffMeshLink and the
 * resource proxy are looked up in InitFinder. When a trigger object was found, Initialize hooks
 * its enter and exit events and then calls the InitIdleStatus hook. Raw trigger events are not
 * acted on here but passed on through the facade with this widget and the collider's transform.
 * The virtual TriggerEnterPerform and TriggerExitPerform, which subclasses extend, send the car
 * enter and exit notifications. OnDispose removes the same hooks and then calls DisposeHandleEvnet
 * so subclasses can release their own handlers.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using UnityEngine;
using UnityEngine.AI;
using Object = UnityEngine.Object;

namespace Hotfix.VehicleWorld
{
    public class ContraptionWidget : BaseWidget
    {
        protected ResManagerProxy _resProxy;
        protected OffMeshLink _offMeshLink;
        public Transform propParent;
        public Transform obstacleParent;
        /// <summary>
        /// Filled by other code. Nothing in this class reads or writes it beyond creating the empty
        /// list.
        /// </summary>
        public List<Transform> goldPointList = new List<Transform>();

        /// <summary>
        /// Prefab asset path of the base contraption. Each subclass declares its own AB constant,
        /// which hides this one.
        /// </summary>
        public const string AB = "vehicleworld/prefab/contraptions/contraption.prefab";

        protected GameObject _triggerObj;
        public List<ElementWidget> bindingPosWidget = new List<ElementWidget>();

        protected override void Initialize()
        {
            // The trigger object is optional. Without it, no trigger events reach this widget.
            if (null != _triggerObj)
            {
                _triggerObj.HandleOnTriggerEnterEvent(OnTriggerEnter);
                _triggerObj.HandleOnTriggerExitEvent(OnTriggerExit);
            }

            // Runs after the hooks are set, so a subclass's idle setup can rely on trigger events
            // already being wired.
            InitIdleStatus();
        }

        public OffMeshLink GetOffMeshLink()
        {
            return _offMeshLink;
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Same null check as Initialize, so only hooks that were actually added get removed.
            if (null != _triggerObj)
            {
                _triggerObj.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
                _triggerObj.UnHandleOnTriggerExitEvent(OnTriggerExit);
            }

            // Called after the base dispose and the trigger unhooking, for subclasses' own
            // cleanup.
            DisposeHandleEvnet();
        }

        public virtual void ResetConstraption()
        {
        }

        public virtual void InitIdleStatus()
        {
        }



        /// <summary>
        /// true activates the whole game object, false deactivates it together with all its
        /// children and triggers.
        /// </summary>
        public virtual void SetContraptionShowStatus(bool isIncludingObj)
        {
            if (isIncludingObj)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public virtual void DisposeHandleEvnet()
        {
        }

        public virtual void TriggerEnterPerform(Transform enterTrans)
        {
            // Carries the trigger object, not the entering transform. Subclasses call this first
            // and then add their own behaviour.
            Facade.SendNotification("mapcontraptioncmds_car_enter_contraption", _triggerObj);
        }

        public virtual void TriggerExitPerform(Transform exitTrans)
        {
            Facade.SendNotification("mapcontraptioncmds_car_exit_contraption", _triggerObj);
        }

        protected void OnTriggerEnter(object obj)
        {
            // The event payload is cast directly. A payload that is not a Collider throws
            // InvalidCastException.
            Collider coll = (Collider) obj;
            Facade.SendNotification("mapcontraptioncmds_trigger_enter", this, coll.transform);
        }

        protected void OnTriggerExit(object obj)
        {
            Collider coll = (Collider) obj;
            Facade.SendNotification("mapcontraptioncmds_trigger_exit", this, coll.transform);            
        }
        

        public virtual void ResetEnterMap()
        {
            
        }

        /// <summary>
        /// Protected constructor. Widgets are built around an existing transform by derived types.
        /// </summary>
        protected ContraptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Path is relative to this widget's transform.
            _triggerObj = BaseView.FindObject("Common/TriggerObj", transform);
            _offMeshLink = transform.GetComponent<OffMeshLink>();
            _resProxy = Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
        }
    }
}
