/*
 * Builds and runs the fridge furniture in the homeland house. After base initialization, the
 * widget registers itself on HouseProxy. On the first entry into the normal state it creates a
 * drag panel and fills its two-row grid with tool widgets: holiday-only items first, then every
 * eligible fridge-area tool from the table, each with its prefab loaded and instantiated into a
 * cell. Gift-box tools flagged as newly shown are queued with a panel scroll position, and ShowNew
 * opens the doors and reveals them one by one. A guide sequence locks everything except the first
 * tool until CompleteGuide runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;
using TMPro;
using DG.Tweening;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseFridgeWidget : HlHouseFurnitureBaseWidget
    {
        private Transform _normalUpDoor;
        private Transform _normalDownDoor;
        /// <summary>
        /// Set to true only by ShowNew when it starts opening the doors; nothing in this class sets
        /// it back to false.
        /// </summary>
        private bool _isFridgeOpen;
        
        private HlHouseFurnitureDragPanelWidget _dragPanel;
        private List<HlHouseFridgeToolWidget> _tools;
        /// <summary>
        /// Indexes into _tools of gift-box tools waiting to be revealed. It is created together
        /// with _toolPositionDic only when the first such tool is added, so a non-null list always
        /// holds at least one entry.
        /// </summary>
        private List<int> _newShowIndex;
        /// <summary>
        /// Maps the same _tools index to the drag panel position that ShowNewool scrolls to before
        /// revealing that tool.
        /// </summary>
        protected Dictionary<int, float> _toolPositionDic;

        private bool _isInGuide;
        
        public bool IsFridgeOpen
        {
            get => _isFridgeOpen;
        }
        
        public override async UniTask InitFurniture(List<string> newShowUnlockTool , List<string> unlockTool)
        {
            // A cancelled base init does not throw here, so the IsDisposed check is what stops a
            // torn-down widget from registering itself as HouseProxy.fridgeWidget.
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            HouseProxy.fridgeWidget = this;
            _tag = BaseView.FindObject("标签", transform);
            AddTagInteractive();
            _checkBoxCollider = BaseView.FindObject("正常/检测区/厨房_家具_冰箱检测区", transform).GetComponent<BoxCollider>();
        }
        
        public override async UniTask SetNormalState()
        {
            if (IsNeedInitNormal())
            {
                _normalCheckObj = BaseView.FindObject("正常/检测区", transform);
                var cabinetNormalGo = BaseView.FindObject("正常/汉字主版本-精灵之家-厨房-冰箱", transform).transform;
                // The two doors are taken by child order, 0 and 1, of the fridge model, so
                // reordering those children would change which door ShowNew moves up.
                _normalUpDoor = cabinetNormalGo.GetChild(0);
                _normalDownDoor = cabinetNormalGo.GetChild(1);
                _dragPanel = AddWidget<HlHouseFurnitureDragPanelWidget>(BaseView.FindObject("正常/DragPanel", transform).transform);
                _dragPanel.InitDragPanelData(-2.72f, 4, 
                    BaseView.FindObject("正常/按钮/上", transform).transform, 
                    BaseView.FindObject("正常/按钮/下", transform).transform);
                BaseView.FindObject("正常/按钮", transform).SetActive(true);
                // Uses the default isFastInit, so prefabs load synchronously. The tool list is
                // filled before the base normal-state logic runs.
                await InitTools();
            }

            await base.SetNormalState().SuppressCancellationThrow();
        }

        private void SetToolPriceIsShow(bool isShow)
        {
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].SetToolPriceIsShow(isShow);
            }
        }
        
        public bool IsInGuide
        {
            get => _isInGuide;
        }
        
        /// <summary>
        /// The guide runs in this order: PrepareFridgeGuide, then StartGuideState, then
        /// SetGuideToolIsCanDrag. SetIsCanInteractive(false) here also locks every tool and the
        /// drag panel through the override below.
        /// </summary>
        public void PrepareFridgeGuide()
        {
            _isInGuide = true;
            SetPanelOriPos();
            SetIsCanInteractive(false);
            _dragPanel.SetIsCanDrag(false);
        }
        
        public Vector3 StartGuideState()
        {
            _normalCheckObj.SetActive(true);
            // Tool 0 is the first tool InitTools placed. In the holiday branch, while the fridge
            // guide is not yet done, that tool is the watermelon. CompleteGuide is passed to it as
            // the finishing callback.
            return _tools[0].SetGuideState(CompleteGuide);
        }

        public void SetGuideToolIsCanDrag()
        {
            _tools[0].SetIsCanDrag(true);
            _tools[0].SetIsCanInteractive(true);
        }
        
        public void CompleteGuide()
        {
            _isInGuide = false;
            // Only clears the flag and locks tool 0. The other tools and the panel stay locked
            // until SetIsCanInteractive is called again.
            _tools[0].SetIsCanInteractive(false);
        }
        

        private async UniTask InitTools(bool isFastInit = true)
        {
            var allTools = Hotfix.Table.Finder.All<HlSpriteHouseTool>();
            _tools = new List<HlHouseFridgeToolWidget>();
            IRes<GameObject> priceTagRes = null;
            IRes<GameObject> res = null;
            // row and col walk the drag panel grid. Each column child holds two cells, filled in
            // the order row 0 then row 1 before col advances. toolIterator counts the tools
            // actually placed.
            int row = 0, col = 0;
            int toolIterator = 0;
            bool isCanAddWatermelon = false;
            // The holiday items are placed before the table loop, so they take the leading cells
            // of the grid.
            if (HouseProxy.CurrentHolidayType == HolidayType.端午节)
            {
                bool hasPutFridgeGuide = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlHasPutFridgeGuide();
                // The watermelon is added only while HlHasPutFridgeGuide reports false. In that
                // case the table loop below skips the table's watermelon entry, so it is not
                // placed twice.
                isCanAddWatermelon = !hasPutFridgeGuide;

                List<string> list = new List<string>();
                if (isCanAddWatermelon)
                {
                    list.Add(FridgeFoodType.厨房_冰箱_西瓜.ToString());
                }
                list.Add(HlToolDes.厨房_冰箱_端午限定_牛肉粽子.ToString());
                list.Add(HlToolDes.厨房_冰箱_端午限定_辣椒粽子.ToString());
                list.Add(HlToolDes.厨房_冰箱_端午限定_豆沙粽子.ToString());
                list.Add(HlToolDes.厨房_冰箱_端午限定_冰淇淋粽子.ToString());
                
                for (int j = 0; j < list.Count; j++)
                {
                    _tools.Add(AddWidget<HlHouseFridgeToolWidget>(_dragPanel.transform.GetChild(col).GetChild(row)));
                    if (isFastInit)
                    {
                        res = AppCore.Res.Load<GameObject>(GetToolPrefabPath(list[j]), ReleasePolicy.OnView);
                    }
                    else
                    {
                        res = await AppCore.Res.LoadAsync<GameObject>(GetToolPrefabPath(list[j]), Token, ReleasePolicy.OnView);
                    }
                    // A failed load or disposal stops the whole method, so the button,
                    // column-hiding and spacing steps at the end do not run.
                    if (!res.IsLoaded || IsDisposed)
                    {
                        return;
                    }
                    var obj = res.Result;
                    Object.Instantiate(obj, _tools[_tools.Count - 1].transform);
                    // Holiday items are given a price of 0, the default-unlocked type, and no new
                    // state or label. The last flag is true for IDs containing "端午限定".
                    _tools[_tools.Count - 1].InitToolData(list[j], ToolGetType.默认解锁, 0, false,
                        false, list[j].Contains("端午限定"));
                    // For example, five holiday items land at (col 0, row 0), (0, 1), (1, 0), (1,
                    // 1) and (2, 0), which leaves col 2, row 1 for the next tool.
                    if (row == 0)
                    {
                        row++;//row + 1
                    }
                    else
                    {
                        row = 0;
                        col++; //col + 1
                    }

                    toolIterator++;
                }
            }
            
            for (int i = 0; i < allTools.Count; i++)
            {
                bool isNewlyUnlocked = true;
                bool showLabel = false;
                ToolGetType toolGetType;
                // Skips the table entry whose ID equals this furniture's own toolName.
                if (allTools[i].ID == toolName)
                {
                    continue;
                }
                if (allTools[i].FurnitureArea != HouseFurnitureAreaType.冰箱区.ToString())
                {
                    continue;
                }
                res = null;

                // Tools with this get type are logged as errors and never placed.
                if (allTools[i].ToolGetType == (int)ToolGetType.挑战塔解锁)
                {
                    Log.Error(allTools[i].ID + " 道具获取类型为挑战塔解锁 检查！");
                    continue;
                }

                if (isCanAddWatermelon)
                {
                    if (allTools[i].ID == FridgeFoodType.厨房_冰箱_西瓜.ToString())
                    {
                        continue;
                    }    
                }
                // A gift-box tool appears only if it is listed in _unlockTool. Those also listed
                // in _newShowUnlockTool get a label and are queued for the reveal further down.
                if (allTools[i].ToolGetType == (int)ToolGetType.礼物盒解锁)
                {
                    toolGetType = ToolGetType.礼物盒解锁;
                    if (_unlockTool.Exists(x => x == allTools[i].ID))
                    {
                        _tools.Add(AddWidget<HlHouseFridgeToolWidget>(_dragPanel.transform.GetChild(col).GetChild(row)));
                        isNewlyUnlocked = false;
                        if (_newShowUnlockTool.Exists(x => x == allTools[i].ID))
                        {
                            showLabel = true;
                        }
                        else
                        {
                            showLabel = false;
                        }
                        if (isFastInit)
                        {
                            res = AppCore.Res.Load<GameObject>(GetToolPrefabPath(allTools[i].ID), ReleasePolicy.OnView);
                        }
                        else
                        {
                            res = await AppCore.Res.LoadAsync<GameObject>(GetToolPrefabPath(allTools[i].ID), Token, ReleasePolicy.OnView);
                        }
                        if (!res.IsLoaded || IsDisposed)
                        {
                            return;
                        }
                        Object.Instantiate(res.Result, _tools[_tools.Count - 1].transform);
                        toolIterator++;
                    }
                    else
                    {
                        // A locked gift-box tool takes no cell, so the grid stays packed without
                        // gaps.
                        isNewlyUnlocked = true;
                        continue;
                    }
                }
                else if (allTools[i].ToolGetType == (int)ToolGetType.小红花解锁)
                {
                    // Flower-unlock tools keep isNewlyUnlocked at its initial true and also get a
                    // price tag.
                    _tools.Add(AddWidget<HlHouseFridgeToolWidget>(_dragPanel.transform.GetChild(col).GetChild(row)));
                    toolGetType = ToolGetType.小红花解锁;
                    // The price-tag prefab is loaded once and reused for every flower tool,
                    // instantiated under each tool's first child.
                    if (priceTagRes == null)
                    {
                        if (isFastInit)
                        {
                            priceTagRes = AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/二级价格标签.prefab", ReleasePolicy.OnView);
                        }
                        else
                        {
                            priceTagRes = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/二级价格标签.prefab", Token, ReleasePolicy.OnView);
                        }
                        if (!priceTagRes.IsLoaded || IsDisposed)
                        {
                            return;
                        }
                    }
                    Object.Instantiate(priceTagRes.Result, _tools[_tools.Count - 1].transform.GetChild(0));

                    if (isFastInit)
                    {
                        res = AppCore.Res.Load<GameObject>(GetToolPrefabPath(allTools[i].ID), ReleasePolicy.OnView);
                    }
                    else
                    {
                        res = await AppCore.Res.LoadAsync<GameObject>(GetToolPrefabPath(allTools[i].ID), Token, ReleasePolicy.OnView);
                    }
                    if (!res.IsLoaded || IsDisposed)
                    {
                        return;
                    }
                    Object.Instantiate(res.Result, _tools[_tools.Count - 1].transform);
                    toolIterator++;
                } 
                else
                {
                    _tools.Add(AddWidget<HlHouseFridgeToolWidget>(_dragPanel.transform.GetChild(col).GetChild(row)));
                    // Any other get type is treated as default-unlocked, never new and unlabelled.
                    toolGetType = ToolGetType.默认解锁;
                    isNewlyUnlocked = false;
                    showLabel = false;
                    if (isFastInit)
                    {
                        res = AppCore.Res.Load<GameObject>(GetToolPrefabPath(allTools[i].ID), ReleasePolicy.OnView);
                    }
                    else
                    {
                        res = await AppCore.Res.LoadAsync<GameObject>(GetToolPrefabPath(allTools[i].ID), Token, ReleasePolicy.OnView);
                    }
                    if (!res.IsLoaded || IsDisposed)
                    {
                        return;
                    }
                    Object.Instantiate(res.Result, _tools[_tools.Count - 1].transform);
                    toolIterator++;
                }

                if (res != null)
                {
                    _tools[_tools.Count - 1].InitToolData(allTools[i].ID, 
                        toolGetType, 
                        allTools[i].Price, 
                        isNewlyUnlocked,
                        showLabel,
                        false);
                }
                
                
                
                // The scroll target comes from the tool's column: a tool in col 3 gets -2.72 + 0.4
                // * 3 = -1.52.
                if (showLabel && toolGetType == ToolGetType.礼物盒解锁)
                {
                    if (_newShowIndex == null)
                    {
                        _newShowIndex = new List<int>();
                        _toolPositionDic = new Dictionary<int, float>();
                    }
                    _newShowIndex.Add(_tools.Count - 1);
                    _toolPositionDic.Add(_tools.Count - 1, -2.72f + 0.4f * col);
                }

                // The cell advance runs after the skip checks, so skipped entries never consume a
                // cell.
                if (row == 0)
                {
                    row++;//row + 1
                }
                else
                {
                    row = 0;
                    col++; //col + 1
                }
                
            }
            
            // With nothing queued, the panel buttons are shown now. Otherwise ShowNewool shows
            // them after the reveal finishes.
            if (_newShowIndex == null || _newShowIndex.Count == 0)
            {
                _dragPanel.ShowButton();
            }
            
            var hideLevelCount = 0;
            SetToolIsCanDrag(true);
            // From the current column onward, any column whose first two children are still named
            // "左" and "右" is hidden and counted for the drag panel.
            for (int i = col; i < _dragPanel.transform.childCount; i++)
            {
                if (_dragPanel.transform.GetChild(i).GetChild(0).name == "左" && _dragPanel.transform.GetChild(i).GetChild(1).name == "右")
                {
                     _dragPanel.transform.GetChild(i).gameObject.SetActive(false);
                     hideLevelCount++;
                }
            }

            // Column spacing depends on the number of placed tools: up to 12 gives 0.49, 13–14
            // gives 0.45, 15–16 gives 0.47, 17–18 gives 0.45, and above 18 the default 0.45 stays.
            // For example, 15 tools give 0.47.
            var colInterval = 0.45f;
            if (toolIterator <= 12)
            {
                colInterval = 0.49f; 
            }
            else if (toolIterator <= 14)
            {
                colInterval = 0.45f;
            }
            else if (toolIterator <= 16)
            {
                colInterval = 0.47f;
            }
            else if (toolIterator <= 18)
            {
                colInterval = 0.45f;
            }
            
            _dragPanel.SetHideLevelCount(hideLevelCount, colInterval);
        }

        /// <summary>
        /// Every tool prefab is expected in this one folder, under a file named exactly after the
        /// tool ID.
        /// </summary>
        public string GetToolPrefabPath(string toolName)
        {
            return $"homelandspritehouse.seg/prefab/厨房/{toolName}.prefab";
        }
        
        public void SetToolIsCanDrag(bool isCanDrag)
        {
            if (_tools == null)
            {
                return;
            }
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].SetIsCanDrag(isCanDrag);
            }
        }
        
        /// <summary>
        /// Besides the tools, this also toggles dragging of the drag panel.
        /// </summary>
        public void SetToolIsCanInteractive(bool isCan)
        {
            if (_tools == null)
            {
                return;
            }
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].SetIsCanInteractive(isCan);
            }
            _dragPanel.SetIsCanDrag(isCan);
        }

        /// <summary>
        /// Each tool is checked against its own Price. Before InitTools has run there is nothing to
        /// check.
        /// </summary>
        public override void CheckFlowerIsEnough()
        {  
            if (_tools == null)
            {
                return;
            }
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].CheckFlowerIsEnough(_tools[i].Price);
            }
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            SetToolIsCanInteractive(isCanInteractive);
        }

        /// <summary>
        /// Returns 0 when nothing is queued, and otherwise an estimated duration of 0.25 plus 0.7
        /// per queued tool; two tools give 1.65 seconds. Each reveal step in ShowNewool actually
        /// waits 0.125 + 0.1 + 0.5 = 0.725 seconds.
        /// </summary>
        public override float ShowNew()
        {
            base.ShowNew();
            if (_newShowIndex == null)
            {
                return 0f;
            }

            _isFridgeOpen = true;
            // Both doors move over 0.125 seconds, and SetLink ties each tween's lifetime to its
            // door object. The reveal coroutine is started only when the lower door's tween
            // completes.
            var upDoorTween = _normalUpDoor.DOLocalMoveY(0.7f, 0.5f / 4);
            upDoorTween.SetLink(_normalUpDoor.gameObject);

            var downDoorTween = _normalDownDoor.DOLocalMoveY(-0.7f, 0.5f / 4)
                .OnComplete(() =>
                {
                    ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene, ShowNewool());
                });
            downDoorTween.SetLink(_normalDownDoor.gameObject);
            return 0.25f + _newShowIndex.Count * 0.7f;
        }

        /// <summary>
        /// Goes through the queued indexes in the order InitTools found them: scroll the panel to
        /// the stored position, play the effect, wait 0.1 seconds, show the tool, then wait 0.5
        /// seconds. Afterwards it shows the buttons and turns panel dragging back on.
        /// </summary>
        private IEnumerator ShowNewool()
        {
            for (int i = 0; i < _newShowIndex.Count; i++)
            {
                yield return _dragPanel.SetCurrentPanelPos(_toolPositionDic[_newShowIndex[i]], 0.5f/4).Wait();
                _tools[_newShowIndex[i]].ShowNewEffect();
                yield return 0.1f.Wait();
                _tools[_newShowIndex[i]].ShowNew();
                yield return 0.5f.Wait();
            }
            _dragPanel.CheckShowButton();
            _dragPanel.ShowButton();
            _dragPanel.SetIsCanDrag(true);
        }

        /// <summary>
        /// Resets the drag panel to its original position; PrepareFridgeGuide calls it before
        /// locking interaction.
        /// </summary>
        public void SetPanelOriPos()
        {
            _dragPanel.SetOriPos(false);
        }

        protected HlHouseFridgeWidget(Transform transform) : base(transform)
        {
        }
    }
}
