/*
 * Builds the mixed-practice section. Init fixes the display order of twelve unit types and sizes
 * the row for them. LoadItem loads the shared tile prefab once and creates one TrUnitItemWidget
 * per type under the 综合 training type, keeping each in _unitItems. AutoClick forwards to the first
 * tile whose unit type name contains the given text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrUnitPartWidget : TrPartBaseWidget
    {
        private List<TrUnitItemWidget> _unitItems;
        
        protected TrUnitPartWidget(Transform transform) : base(transform)
        {
            
        }

        public override void Init()
        {
            base.Init();

            // Array order sets the tile order in the grid.
            RoomStageTrainType[] stageTrainTypes = new RoomStageTrainType[]
            {
                RoomStageTrainType.烤串,RoomStageTrainType.打地精,RoomStageTrainType.射击,
                RoomStageTrainType.找食物,RoomStageTrainType.钓鱼,RoomStageTrainType.救小滴答,
                RoomStageTrainType.跳沙地,RoomStageTrainType.爬梯踩怪,RoomStageTrainType.躲避小熊,
                RoomStageTrainType.冰淇淋机,RoomStageTrainType.极速飞车,RoomStageTrainType.海底抓鱼
            };
            
            // Width comes from the array length before the async load, so it holds even if the
            // prefab load returns null.
            width = SetContentWidth(stageTrainTypes.Length);
            _unitItems = new List<TrUnitItemWidget>();
            LoadItem(stageTrainTypes);
        }
        
        private async void LoadItem(RoomStageTrainType[] stageTrainTypes)
        {
            var prefabRes  = await AppCore.Res.LoadAsync<GameObject>("trainmodule.seg/prefab/trcontentitem.prefab",Token);
            // Tiles are created only if the widget survived the await; otherwise _unitItems stays
            // empty and AutoClick finds nothing.
            if (IsDisposed)
            {
                return;
            }
            if (prefabRes != null)
            {
                for (int i = 0; i < stageTrainTypes.Length; i++)
                {
                    var obj = GameObject.Instantiate(prefabRes.Result, contentTran);
                    var unitWidget = AddWidget<TrUnitItemWidget>(obj.transform);
                    unitWidget.Init(stageTrainTypes[i], SpriteRoomTrainingType.综合);
                    _unitItems.Add(unitWidget);
                }
            }
        }

        public void AutoClick(string downItemName)
        {
            for (int i = 0; i < _unitItems.Count; i++)
            {
                // This is a substring match on the enum name, so a shorter name can match a longer
                // one. The first hit in array order wins.
                if (_unitItems[i].UnitType.ToString().Contains(downItemName))
                {
                    _unitItems[i].AutoClick();
                    break;
                }
            }
        }
    }
}
