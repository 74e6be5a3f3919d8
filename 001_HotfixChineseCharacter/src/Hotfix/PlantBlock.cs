/*
 * Attaches a PlantWidget to every plant under the parent the map instantiates, spreading the work
 * over time. It then presses or restores a plant when a transform named "Car" enters or leaves it.
 * _plants is created in OnRegistered and filled only by InitPlants.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using DG.Tweening;
using Babybus.Uno;
using UnityEngine;
using System.Collections;
using ILRuntime.Redstone;

namespace Hotfix
{
    public class PlantBlock : BlockMediator
    {
        public const string NAME = "PlantBlock";
        
        private List<PlantWidget> _plants;

        public PlantBlock() : base(NAME)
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
            var list = new List<string>();
            list.Add(MapCmds.PLANT_INSTANTIATED);
            list.Add(PlantCmds.ENTER_PLANT);
            list.Add(PlantCmds.EXIT_PLANT);
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case MapCmds.PLANT_INSTANTIATED:
                    var a = SGlobal.CurrentScene.GetArea("MapArea");
                    // args[0] is the plants' parent transform. The setup runs as a coroutine on
                    // the map area, so it spans several frames.
                    a.Coroutine.Add(a,InitPlants(args[0] as Transform));
                    break;
                case PlantCmds.ENTER_PLANT:
                    // Only a transform named exactly "Car" counts. args[1] must be the PlantWidget
                    // that was entered or exited.
                    if ((args[0] as Transform).name.Equals("Car"))
                    {
                        (args[1] as PlantWidget).GetPressed();
                    }
                    break;
                case PlantCmds.EXIT_PLANT:
                    if ((args[0] as Transform).name.Equals("Car"))
                    {
                        (args[1] as PlantWidget).Recovery();
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _plants = new List<PlantWidget>();
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Expects two levels: each child of the parent is a group, and each grandchild is a plant.
        /// It waits 0.1 s after each plant and 1 s after each group. For example, 2 groups of 3
        /// plants give 6 widgets over about 2.6 s.
        /// </summary>
        private IEnumerator InitPlants(Transform plantsParent)
        {
            for (int i = 0; i < plantsParent.childCount; i++)
            {
                var plantP = plantsParent.GetChild(i);
                for (int j = 0; j < plantP.childCount; j++)
                {
                    _plants.Add(this.AddWidget<PlantWidget>(plantP.GetChild(j)));
                    yield return Coro.Wait(.1f);
                }
                yield return Coro.Wait(1);
            }
        }
    }
}
