/*
 * Widget for the display stage that adds no behaviour of its own. It exposes its prefab path as AB
 * and otherwise relies on DIYAreaBaseWidget's initialisation.
 */
using DG.Tweening;
using Cinemachine;
using UnityEngine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using XPI;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class DIYDisplayAreaWidget : DIYAreaBaseWidget
    {

        public const string AB = "vehicleworld/prefab/diyworkshop/display/diydisplayarea.prefab";
        protected DIYDisplayAreaWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

    }
}
