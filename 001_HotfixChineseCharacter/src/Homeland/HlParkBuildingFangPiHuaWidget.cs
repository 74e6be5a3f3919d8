/*
 * Sets up a park building with two child flower widgets. SetNormalState creates the flower widgets
 * before running the base setup. SetIsCanInteractive forwards the interactive flag to each flower
 * as its click permission, so the building and its flowers switch together.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkBuildingFangPiHuaWidget : HlParkBuildingBaseWidget
    {
        private HlParkFangPiHuaWidget[] _flowerWidget;

        protected HlParkBuildingFangPiHuaWidget(Transform transform) : base(transform)
        { }

        public override async UniTask InitFurniture(ParkAreaType parkAreaType, bool isLock, bool isNewGet = false)
        {
            await base.InitFurniture(parkAreaType, isLock, isNewGet).SuppressCancellationThrow();
            SetInteractiveState(gameObject);
        }
        
        public override async UniTask SetNormalState()
        {
            // The two-slot array is rebuilt each time SetNormalState runs, one slot for each of
            // the nodes 放屁花0 and 放屁花1.
            _flowerWidget = new HlParkFangPiHuaWidget[2];
            _flowerWidget[0] = AddWidget<HlParkFangPiHuaWidget>(BaseView.FindObject("放屁花0", transform).transform);
            _flowerWidget[1] = AddWidget<HlParkFangPiHuaWidget>(BaseView.FindObject("放屁花1", transform).transform);
            await base.SetNormalState().SuppressCancellationThrow();
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // Before SetNormalState has run the array is null, so only the base state changes.
            if (_flowerWidget != null)
            {
                for (var i = 0; i < _flowerWidget.Length; i++)
                {
                    _flowerWidget[i].SetIsCanClick(isCanInteractive);
                }
            }
        }
    }
}
