/*
 * Base view for find-rabbit scenes. After the base lookup, it resolves the drag plane, cake,
 * tornado path and interaction root by fixed paths under the view transform.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingFindRabbitBaseView : UnitTestingBaseView
    {
        public GameObject DragPlane { get; private set; }
        public GameObject InteractiveParent { get; private set; }
        /// <summary>
        /// Cake and TornadoPath have protected setters, so a derived view can replace them.
        /// </summary>
        public GameObject Cake { get; protected set; }
        public Transform TornadoPath { get; protected set; }

        protected override void InitFinder()
        {
            base.InitFinder();
            DragPlane = BaseView.FindObject("MainCamera/DragPlane", transform);
            Cake = BaseView.FindObject("找兔子场景/蛋糕", transform);
            TornadoPath = BaseView.FindObject("龙卷风路径", transform).transform;
            InteractiveParent = BaseView.FindObject("场景交互", transform);
        }
    }
}
