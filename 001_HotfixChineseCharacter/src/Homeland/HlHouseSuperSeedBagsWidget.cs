/*
 * Builds one super seed bag furniture piece and hands it to a draggable item widget. InitFurniture
 * looks up this bag's seed entry for its get type and price, then loads the matching prefab
 * asynchronously and instantiates it under this transform. It then wraps the prefab in an
 * HlHouseSuperSeedItemWidget and runs the base furniture setup. Only after that does it configure
 * the item with the tool name, lock and new-get flags.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using System.Collections.Generic;
using static XPI.Res;
using UnityEngine;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSuperSeedBagsWidget : HlHouseFurnitureBaseWidget
    {

        public HlHouseSuperSeedItemWidget superSeedItemWidget;
        HlHouseProxy.PlantingSeedType _seedType;
        ToolGetType _getType;
        int _price;

        protected HlHouseSuperSeedBagsWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 初始化工具箱
        /// </summary>
        /// <returns></returns>
        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // The seed-data entry for _seedType supplies both the get type and the price forwarded
            // to InitSeed.
            var data = HouseProxy.GetSeedData()[_seedType];
            _getType = (ToolGetType)data.ToolGetType;
            _price = data.Price;
            var result = await Res.LoadAsync<GameObject>(HouseProxy.seedPathDic[_seedType], Token);
            // The load is awaited, so the widget may have been disposed meanwhile; returning here
            // avoids instantiating under a torn-down transform.
            if (IsDisposed) return;
            // The instance is parented to this widget's transform, and its transform becomes the
            // root of the item widget.
            var tf = GameObject.Instantiate(result.Result, transform).transform;
            superSeedItemWidget = AddWidget<HlHouseSuperSeedItemWidget>(tf);
            //显示NEW的特性
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();

            //初始化种子袋
            await superSeedItemWidget.InitSeed(toolName, _seedType, _getType, _price, _isLock, _isNewGet).SuppressCancellationThrow();
        }
        public override float ShowNew()
        {
            base.ShowNew();
            // Plays the new-item effect at the bag's world position with a 2f parameter.
            ShowNewEffect(this.transform.position, 2f);

            // The timeout is owned by the current scene and fires 0.1 seconds later, so the NEW
            // icon is cleared shortly after the effect starts.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                SetNewState();//显示之后移除NEW的ICON
            }, 0.1F);

            // This override returns a fixed 0.6; the value is independent of the 0.1-second
            // timeout above.
            return 0.6f;
        }
    }



}
