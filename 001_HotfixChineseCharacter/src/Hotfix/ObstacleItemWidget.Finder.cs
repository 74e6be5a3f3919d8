/*
 * Holds the widget's asset path constant and constructor. During finder setup it routes the root
 * object's trigger enter and exit events to this class's handlers and caches the box collider on
 * that object.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public partial class ObstacleItemWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/obstacle/obstacleitem.prefab";

        protected ObstacleItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {

            base.InitFinder();
            gameObject.HandleOnTriggerEnterEvent(OnOutSideTriggerEnter);
            gameObject.HandleOnTriggerExitEvent(OnOutSideTriggerExit);
            _checkAreaBox = gameObject.GetComponent<BoxCollider>();
        }
    }
}
