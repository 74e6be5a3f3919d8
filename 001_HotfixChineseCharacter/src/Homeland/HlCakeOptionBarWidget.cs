using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Cake tool bar: one draggable item per row of HlToolTable, with each row's lock state based
    /// on flower count and unlock points.
    /// </summary>
    public class HlCakeOptionBarWidget : HlOptionBarBaseWidget
    {
        public new const string AB = AssetUtility.segHomelandCakeSprite + "/prefab/hlcakeoptionbar.prefab";

        private List<HlCakeOptionItemWidget> _currentItemLists;

        public Image Self_Image
        {
            get;
            private set;
        }

        public RectTransform Self_RectTransform
        {
            get;
            private set;
        }
        
        protected HlCakeOptionBarWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Image = transform.GetComponent<Image>();
            Self_RectTransform = transform.GetComponent<RectTransform>();
        }
        
        public override async UniTask InitItems()
        {
            // The list is created before the await, so the drag and flower checks see an empty
            // list rather than null while loading.
            _currentItemLists = new List<HlCakeOptionItemWidget>();

            var tool = await AppCore.Res.LoadAsync<GameObject>($"{AssetUtility.segHomelandCakeSprite}/prefab/hlcakeoptionitem.prefab");

            if (Destroyed || !tool.IsLoaded) return;

            for (int i = 0; i < Table.HlToolTable.Count; i++)
            {
                // Each item gets its level, the points needed to unlock it, the points already
                // stored for the cake shop, and the current flower count.
                var widget = AddItemPrefabToCakePosList(AddWidget<HlCakeOptionItemWidget>(UnityEngine.Object.Instantiate(tool.Result).transform),
                    Table.HlToolTable[i].Level, Table.HlToolTable[i].UnlockToolPoint,
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetToolUnlockPoint(HlBuildingType.蛋糕店, Table.HlToolTable[i].ID), GameDataUtils.HlGetFlowerCount()
                );

                widget.SetToolData(Table.HlToolTable[i].ID);
                // Index and table are copied into locals so each name callback looks up its own
                // row and not the last value of the loop.
                var index = i;
                var table = Table.HlToolTable;
                
                widget.SetItemName(GameDataUtils.HlGetToolShowName(table[index].ToolRes), delegate
                {
                   // Finds the list item with this row's ID; before the item is added to the list,
                   // Find returns null and this throws.
                   return table[index].ID== _currentItemLists.Find(x => table[index].ID==x.ToolData.ID).ToolData.ID;
                });
                
                // Icons load one at a time, and an item is added to the list only after its icon
                // is set.
                await widget.SetIconSprite($"{GameRes.segHomeland}/homelandcakespritemap/{table[index].ToolRes}");

                _currentItemLists.Add(widget);
            }
        }

        public override void ShowToolInScroll(Action action)
        {
            base.ShowToolInScroll(action);

            float _currentnNormalizedPosition = ScrollRect_ScrollRect.horizontalNormalizedPosition;
            // Scrolls the bar to its left end over 0.7 s and then runs the callback. SetLink kills
            // the tween with the bar's GameObject, and then the callback does not run.
            _currenTween = DOTween.To(() => _currentnNormalizedPosition, x =>
            {
                _currentnNormalizedPosition = x;
            }, 0, 0.7f)
            .OnUpdate(() =>
            {
                ScrollRect_ScrollRect.horizontalNormalizedPosition = _currentnNormalizedPosition;
            })
            .OnComplete(()=>
            {
                action?.Invoke();
            })
            .SetLink(gameObject);
        }

        protected override void SetAllIsCanDrag(bool isCanDrag)
        {
            base.SetAllIsCanDrag(isCanDrag);
            
            for (int i = 0; i < _currentItemLists.Count; i++)
            {
                _currentItemLists[i].SetIsCanDrag(isCanDrag);
            }
        }
        
        protected override void CheckIsFlowerEnough()
        {
            base.CheckIsFlowerEnough();
            
            for (int i = 0; i < _currentItemLists.Count; i++)
            {
                _currentItemLists[i].CheckIsFlowerEnough();
            }
        }
    }
}
