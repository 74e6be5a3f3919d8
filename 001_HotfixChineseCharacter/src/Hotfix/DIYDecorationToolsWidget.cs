/*
 * Holds the three drag tool widgets found under Brush, Decal and Stamp, and routes each drag phase
 * to the one matching the prop type. OnBeginDrag stores the type and index. OnDrag and OnEndDrag
 * read that stored type, so they act on the tool picked by the last OnBeginDrag. Types other than
 * the three handled cases are ignored in every phase.
 */
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class DIYDecorationToolsWidget: BaseWidget
    {
        #region Variables
     
        private ResManagerProxy _resProxy;
        private Camera _propCam;
        private MapItemProxy.AllPropType _propType;

        private int _propIndex;

        #endregion

        #region Properties
     
        public GameObject Brush { get; private set; }
        public DIYDecorationBrushWidget Brush_Widget { get; private set; }
        
        public GameObject Decal { get; private set; }
        public DIYDecorationDecalWidget Decal_Widget { get; private set; }
        
        public GameObject Stamp { get; private set; }
        public DIYDecorationStampWidget Stamp_Widget { get; private set; }

        #endregion

        #region Constants
        public const string AB = "vehicleworld/prefab/diyworkshop/decoration/diydecorationtools.prefab";
        #endregion

        #region Life_Cycle

        protected DIYDecorationToolsWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Brush = BaseView.FindObject("Brush", transform);
            // Each child widget is created on its own transform here. Initialize then runs
            // InitItem on each after base setup, in brush, stamp, decal order.
            Brush_Widget = this.AddWidget<DIYDecorationBrushWidget>(Brush.transform);
            Decal = BaseView.FindObject("Decal", transform);
            Decal_Widget = this.AddWidget<DIYDecorationDecalWidget>(Decal.transform);
            Stamp = BaseView.FindObject("Stamp", transform);
            Stamp_Widget = this.AddWidget<DIYDecorationStampWidget>(Stamp.transform);
        }
     
        protected override void Initialize()
        {
            base.Initialize();
            Brush_Widget.InitItem();
            Stamp_Widget.InitItem();
            Decal_Widget.InitItem();
        }

        #endregion

        /// <summary>
        /// 开始拖拽
        /// </summary>
        public void OnBeginDrag(MapItemProxy.AllPropType propType, int index, Vector2 screenPos, System.Action completeAction = null)
        {
            _propType = propType;
            _propIndex = index;
            switch (propType)
            {
                case MapItemProxy.AllPropType.刷子:
                    // Only the brush receives the completion action, assigned after BeginDrag has
                    // run with the index and screen position. The stamp and decal paths drop it.
                    Brush_Widget.BeginDrag(index, screenPos);
                    Brush_Widget.dragLoadComplete = completeAction;
                    break;
                case MapItemProxy.AllPropType.印章:
                    Stamp_Widget.BeginDrag(index, screenPos);
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    Decal_Widget.BeginDrag(index, screenPos);
                    break;
            }
        }

        /// <summary>
        /// 拖拽中
        /// </summary>
        public void OnDrag()
        {
            // Uses the type stored by OnBeginDrag; before any begin it holds the enum's default
            // value.
            switch (_propType)
            {
                case MapItemProxy.AllPropType.刷子:
                    Brush_Widget.Drag();
                    break;
                case MapItemProxy.AllPropType.印章:
                    Stamp_Widget.Drag();
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    Decal_Widget.Drag();
                    break;
            }
        }

        /// <summary>
        /// 结束拖拽
        /// </summary>
        public void OnEndDrag()
        {
            switch (_propType)
            {
                case MapItemProxy.AllPropType.刷子:
                    Brush_Widget.EndDrag();
                    break;
                case MapItemProxy.AllPropType.印章:
                    Stamp_Widget.EndDrag();
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    Decal_Widget.EndDrag();
                    break;
            }
        }
    }
}
