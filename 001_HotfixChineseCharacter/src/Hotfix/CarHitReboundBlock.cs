/*
 * Turns every direct child of a notified target into a trigger that asks the car to rebound. The
 * instantiated notice hands over a parent Transform, and each direct child gets a ColliderWidget;
 * entering one with an object named exactly Car sends the rebound notice.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix
{
    public class CarHitReboundBlock : BlockMediator
    {
        public const string NAME = "CarHitReboundBlock";

		public CarHitReboundBlock() : base(NAME) { }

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
            var tempList = new List<string>();
            tempList.Add("mapcmds_car_hit_rebound_target_instantiated");
            return tempList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "mapcmds_car_hit_rebound_target_instantiated":

                    UpdateHitTarget(args[0] as Transform);

                    break;

                default:

                    break;
            }
        }

        protected override void OnRegistered()
        {
        
        }

        protected override void OnRemoved()
        {

        }

        void UpdateHitTarget(Transform p)
        {
            for (int i = 0; i < p.childCount; i++)
            {
                // Only direct children are wrapped, and no second callback is given.
                var agent = AddWidget<ColliderWidget>(p.GetChild(i));
                agent.SetTriggerEventCallBack(EnterTrigger, null);
            }
        }

        /// <summary>
        /// 进入碰撞碰撞区域
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        void EnterTrigger(object arg1, ColliderWidget arg2)
        {
            // The first argument is cast to Collider and its GameObject name is compared
            // case-sensitively, so renaming the car object stops the rebound.
            if ((arg1 as Collider).gameObject.name.Equals("Car"))
            {
                SendNotification("movecarcmds_car_rebound");
            }
        }
    }

}
