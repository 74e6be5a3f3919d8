/*
 * Lets the car fall off the map only from marked areas. The fall-off root's children are read by
 * position: child 0 holds can-fall areas, child 1 holds fall triggers and child 2 holds extra
 * walkable objects, and index i in each group belongs together. Entering can-fall area i turns on
 * fall trigger i and walkable object i, and leaving turns them off. When the car touches an active
 * fall trigger, the pair turns off and mapcmds_car_fall_off is sent. A car-landed notice turns
 * every pair off again, and CarProxy.isCarFalling blocks new activations while a fall is under
 * way.
 */
using static Hotfix.AppCore;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class FallOffBlock : BlockMediator
    {
        public new const string NAME = "FallOffBlock";

        /// <summary>
        /// Fetched lazily in InitFallOff, so the trigger callbacks depend on that call having run.
        /// </summary>
        CarProxy _carProxy;

        Transform _fallBlockTrans;

        ColliderWidget[] _canFallAreas;

        ColliderWidget[] _fallTriggers;

        GameObject[] _addWalkableArea;

        public FallOffBlock() : base(NAME, null)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> datas = new List<string>();
            datas.Add("mapcmds_fall_off_area_instantiated");
            datas.Add("mapcmds_car_landed");
            return datas;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "mapcmds_fall_off_area_instantiated":
                    InitFallOff(args[0] as Transform);
                    break;
                case "mapcmds_car_landed":
                    // Disables all pairs at once, whichever area the car fell from.
                    for (int i = 0; i < _fallTriggers.Length; i++)
                    {
                        _fallTriggers[i].gameObject.SetActive(false);
                        _addWalkableArea[i].SetActive(false);
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// A null root leaves every array unset. Child 2 must have at least as many children as
        /// child 1, and child 0 no more than child 1, because the same index is used across all
        /// three groups.
        /// </summary>
        public void InitFallOff(Transform fallBlockTrans)
        {
            _fallBlockTrans = fallBlockTrans;
            if (null != _fallBlockTrans)
            {
                if (_carProxy == null)
                {
                    _carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
                }

                Transform fallTriggerParent = _fallBlockTrans.GetChild(1);
                Transform walkableNavParent = _fallBlockTrans.GetChild(2);
                _fallTriggers = new ColliderWidget[fallTriggerParent.childCount];
                _addWalkableArea = new GameObject[fallTriggerParent.childCount];
                for (int i = 0; i < _fallTriggers.Length; i++)
                {
                    _fallTriggers[i] = AddWidget<ColliderWidget>(fallTriggerParent.GetChild(i));
                    _fallTriggers[i].SetTriggerEventCallBack(EnterFallTrigger, null);
                    // Triggers and walkable objects start inactive, and only entering a can-fall
                    // area enables them.
                    _fallTriggers[i].gameObject.SetActive(false);
                    _addWalkableArea[i] = walkableNavParent.GetChild(i).gameObject;
                    _addWalkableArea[i].SetActive(false);
                }

                Transform canFallAreaParent = _fallBlockTrans.GetChild(0);
                _canFallAreas = new ColliderWidget[canFallAreaParent.childCount];
                for (int i = 0; i < _canFallAreas.Length; i++)
                {
                    _canFallAreas[i] = AddWidget<ColliderWidget>(canFallAreaParent.GetChild(i));
                    _canFallAreas[i].SetTriggerEventCallBack(EnterCanFallArea, ExitCanFallArea);
                }
            }
        }

        /// <summary>
        /// Finds the area's index by reference comparison and enables the matching pair. Nothing
        /// happens for objects not named Car or while the car is already falling.
        /// </summary>
        void EnterCanFallArea(object enterObj, ColliderWidget area)
        {
            if (_carProxy.isCarFalling)
            {
                return;
            }

            if ((enterObj as Collider).gameObject.name.Equals("Car"))
            {
                for (int i = 0; i < _canFallAreas.Length; i++)
                {
                    if (_canFallAreas[i] == area)
                    {
                        _fallTriggers[i].gameObject.SetActive(true);
                        _addWalkableArea[i].SetActive(true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Has no isCarFalling check, so the car leaving an area clears its pair even in the middle
        /// of a fall.
        /// </summary>
        void ExitCanFallArea(object enterObj, ColliderWidget area)
        {
            if ((enterObj as Collider).gameObject.name.Equals("Car"))
            {
                for (int i = 0; i < _canFallAreas.Length; i++)
                {
                    if (_canFallAreas[i] == area)
                    {
                        _fallTriggers[i].gameObject.SetActive(false);
                        _addWalkableArea[i].SetActive(false);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Disabling the trigger first means a repeated contact no longer fires it. For the car,
        /// the matching walkable object is also turned off and the fall notice goes out. An object
        /// on layer 16 clears the same pair without sending any notice.
        /// </summary>
        void EnterFallTrigger(object enterObj, ColliderWidget trigger)
        {
            if (_carProxy.isCarFalling)
            {
                return;
            }

            Collider enter = enterObj as Collider;
            if (enter.gameObject.name.Equals("Car"))
            {
                trigger.gameObject.SetActive(false);
                for (int j = 0; j < _fallTriggers.Length; j++)
                {
                    if (_fallTriggers[j] == trigger)
                    {
                        _addWalkableArea[j].SetActive(false);
                        break;
                    }
                }

                SendNotification("mapcmds_car_fall_off");
            }
            else if (enter.gameObject.layer == 16)
            {
                trigger.gameObject.SetActive(false);
                for (int j = 0; j < _fallTriggers.Length; j++)
                {
                    if (_fallTriggers[j] == trigger)
                    {
                        _addWalkableArea[j].SetActive(false);
                        break;
                    }
                }
            }
        }
    }
}
