/*
 * Builds and runs the bathroom cleaning-supplies cabinet. It sets up a scrolling drag panel of
 * shelf slots and fills those slots with tool widgets, one for each matching table entry, each
 * loaded from a prefab. It also plays a reveal sequence for newly shown gift-box tools.
 * InitBathCabinetData must run first, because InitTools and the state methods use the drag panel
 * and unlock lists it stores. InitTools records which tool indices need a reveal and each one's
 * panel position, and ShowNew replays those as a coroutine before calling the stored end callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 浴室--清洁用品柜
    /// </summary>
    public class HlHouseBathCabinetWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Created in InitBathCabinetData; its children are the shelf rows, each holding a left and
        /// a right slot, plus one trailing non-row child.
        /// </summary>
        private HlHouseFurnitureDragPanelWidget _dragPanel;
        /// <summary>
        /// Tool widgets in placement order; _newShowIndex and _toolPositionDic key on these
        /// indices. The list stays null until InitTools runs.
        /// </summary>
        private List<HlHouseBathCabinetToolWidget> _tools;
        /// <summary>
        /// Indices into _tools of gift-box tools to reveal. It stays null when there are none, and
        /// ShowNew and GetNewShowTime treat that as nothing to show.
        /// </summary>
        private List<int> _newShowIndex;
        /// <summary>
        /// Maps a tool index to a drag panel position of -0.32 plus 0.5 per row; for example, a
        /// tool in row 2 maps to 0.68.
        /// </summary>
        protected Dictionary<int, float> _toolPositionDic;
        private bool _isToolInited;
        private bool _hasWashGuide;
        private Action<string, string> _registerAutoCallback;
        private Action<string> _removeAutoCallback;
        /// <summary>
        /// True while the drag panel's auto-show runs; the panel's completion callback clears it.
        /// </summary>
        private bool _isInAutoShow;
        /// <summary>
        /// Invoked at the end of the reveal coroutine, or at once from ShowNew when there is
        /// nothing to reveal.
        /// </summary>
        private Action _showEndCallBack;
        
        /// <summary>
        /// Stores the unlock lists and outward callbacks, then creates the drag panel with bounds
        /// -0.32 and 2.79 and its up and down buttons. -0.32 is also the base that InitTools uses
        /// for reveal positions.
        /// </summary>
        public void InitBathCabinetData(List<string> newShowUnlockTool, List<string> unlockTool, Action<string,string> registerAutoCallback,Action<string> removeAutoCallback)
        {
            this._newShowUnlockTool = newShowUnlockTool;
            this._unlockTool = unlockTool;
            this._registerAutoCallback = registerAutoCallback;
            this._removeAutoCallback = removeAutoCallback;
            
            XPI.Log.Info("初始化清洁用品柜");
            
            _dragPanel = AddWidget<HlHouseFurnitureDragPanelWidget>(BaseView.FindObject("正常/DragPanel", transform).transform);
            _dragPanel.InitDragPanelData(-0.32f, 2.79f,
                BaseView.FindObject("正常/按钮/上", transform).transform,
                BaseView.FindObject("正常/按钮/下", transform).transform);

            BaseView.FindObject("正常/按钮", transform).SetActive(true);
        }

        /// <summary>
        /// Handed to each tool in InitToolData. A missing outward callback is skipped through the
        /// null-conditional call.
        /// </summary>
        private void RegisterAutoCallback(string tName,string spriteName)
        {
            _registerAutoCallback?.Invoke(tName, spriteName);
        }

        private void RemoveAutoCallback(string tName)
        {
            _removeAutoCallback?.Invoke(tName);
        }

        /// <summary>
        /// For each name, stops auto-wash on the first tool whose toolName matches; names with no
        /// match do nothing. _tools must already be filled by InitTools.
        /// </summary>
        public void ForceRemoveAuto(List<string> toolNames)
        {
            for (int i = 0; i < toolNames.Count; i++)
            {
                for (int j = 0; j < _tools.Count; j++)
                {
                    if (toolNames[i] == _tools[j].toolName)
                    {
                        _tools[j].ForceStopAutoWashTool();
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Greys out the cabinet mesh and every drag panel child with one shared
        /// MaterialPropertyBlock of colour 0.62. The blocks override per renderer, so the shared
        /// materials are not changed.
        /// </summary>
        protected override async UniTask SetFlowerState(int price)
        {
            await UniTask.CompletedTask.SuppressCancellationThrow();
            // The completed-task await adds no delay; the disposal check stops work on a widget
            // already torn down.
            if (IsDisposed)
                return;

            //设置颜色
            var materialPropertyBlock = new MaterialPropertyBlock();
            materialPropertyBlock.SetColor("_Color", new Color(0.62f, 0.62f, 0.62f, 1f));
            var renderer = BaseView.FindObject("正常/汉字主版本-精灵之家-洗澡区-清洁用品柜", transform).GetComponent<MeshRenderer>();
            renderer.SetPropertyBlock(materialPropertyBlock);
            // Each direct child of the drag panel is expected to carry a MeshRenderer, since the
            // result of GetComponent is used without a check.
            for (int i = 0; i < _dragPanel.transform.childCount; i++)
            {
                var renderer2 = _dragPanel.transform.GetChild(i).GetComponent<MeshRenderer>();
                renderer2.SetPropertyBlock(materialPropertyBlock);
            }

            BaseView.FindObject("正常", transform).gameObject.SetActive(true);
        }

        public async override UniTask SetNormalState()
        {
            // Buttons are shown only when IsNeedInitNormal allows it, but dragging is enabled on
            // every call.
            if (IsNeedInitNormal())
            {
                _dragPanel.ShowButton();
            }
            _dragPanel.SetIsCanDrag(true);
            await base.SetNormalState().SuppressCancellationThrow();
        }
        
        /// <summary>
        /// isFastInit picks synchronous loads; otherwise each load is awaited with Token. The flag
        /// is set before any await, so a second call returns at once even while the first is still
        /// loading, and an early return after a failed load leaves it set.
        /// </summary>
        public async UniTask InitTools(bool isFastInit = true,bool isBathTubLock = false,bool isNewGet = false)
        {
            if(_isToolInited)
                return;
            
            _isToolInited = true;
            
            // Kept so that ShowNew can pass the same flags back when it calls InitTools.
            _isLock = isBathTubLock;
            _isNewGet = isNewGet;
            
            // Only entries whose ID contains 沐浴用品 are placed; all others are skipped without using
            // a slot.
            var allTools = Finder.All<HlSpriteHouseTool>();
            
            _tools = new List<HlHouseBathCabinetToolWidget>();
            // Loaded lazily on the first red-flower tool and reused for every later one.
            IRes<GameObject> priceTagRes = null;
            
            // Next free slot: row indexes drag panel children, and column 0 is the left slot, 1
            // the right.
            int column = 0;
            int row = 0;
            // Carries over between iterations; each placing case sets it before InitToolData reads
            // it.
            ToolGetType toolGetType = ToolGetType.默认解锁;
            
            for (int i = 0; i < allTools.Count; i++)
            {
                bool isNeedUnlock = true;
                bool isShowUnlockTip = false;
                
                if(!allTools[i].ID.Contains("沐浴用品"))
                    continue;
                //加载道具IRes<GameObject>
                IRes<GameObject> prefab = null;
                switch (allTools[i].ToolGetType)
                {
                    // Red-flower tools get a slot, a price tag under the slot's first child, and
                    // the tool prefab; isNeedUnlock stays true.
                    case (int)ToolGetType.小红花解锁:
                        // Slots are taken from the drag panel by row, then column. Each
                        // row child is expected to have at least two children.
                        _tools.Add(AddWidget<HlHouseBathCabinetToolWidget>(_dragPanel.transform.GetChild(row).GetChild(column)));
                        toolGetType = ToolGetType.小红花解锁;
                        if (priceTagRes == null)
                        {
                            if (isFastInit)
                            {
                                priceTagRes = AppCore.Res.Load<GameObject>(
                                    "homelandspritehouse.seg/prefab/二级价格标签.prefab",
                                    ReleasePolicy.None);
                            }
                            else
                            {
                                priceTagRes = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/二级价格标签.prefab",Token,ReleasePolicy.None);
                            }
                            // A failed load or disposal ends the whole method, so later tools are
                            // not placed and unused rows are not hidden.
                            if (priceTagRes.IsLoaded is false || IsDisposed)
                                return;
                        }
                        GameObject.Instantiate(priceTagRes.Result, _tools[^1].transform.GetChild(0));
                        if (isFastInit)
                        {
                            prefab = AppCore.Res.Load<GameObject>(GetToolPrefabPath(allTools[i].ID),
                                ReleasePolicy.None);
                        }
                        else
                        {
                            prefab = await AppCore.Res.LoadAsync<GameObject>(GetToolPrefabPath(allTools[i].ID),Token,ReleasePolicy.None);
                        }
                        if (prefab.IsLoaded is false || IsDisposed)
                            return;
                        GameObject.Instantiate(prefab.Result, _tools[^1].transform);
                        break;
                    // A gift-box tool not in _unlockTool breaks out with prefab still null, so no
                    // widget is created and no slot is used.
                    case (int)ToolGetType.礼物盒解锁:
                        toolGetType = ToolGetType.礼物盒解锁;
                        if (_unlockTool.Exists(x => x == allTools[i].ID) is false)
                        {
                            isNeedUnlock = true;
                            break;
                        }
                        _tools.Add(AddWidget<HlHouseBathCabinetToolWidget>(_dragPanel.transform.GetChild(row).GetChild(column)));
                        isNeedUnlock = false;
                        // The unlock tip shows only for IDs also listed in _newShowUnlockTool.
                        isShowUnlockTip = _newShowUnlockTool.Exists(x => x == allTools[i].ID);
                        if (isFastInit)
                        {
                            prefab = AppCore.Res.Load<GameObject>(GetToolPrefabPath(allTools[i].ID),
                                ReleasePolicy.None);
                        }
                        else
                        {
                            prefab = await AppCore.Res.LoadAsync<GameObject>(GetToolPrefabPath(allTools[i].ID),Token,ReleasePolicy.None);
                        }
                        if (prefab.IsLoaded is false || IsDisposed)
                            return;
                        GameObject.Instantiate(prefab.Result, _tools[^1].transform);
                        break;
                    case (int)ToolGetType.挑战塔解锁:
                        XPI.Log.Error(allTools[i].ID+" 道具获取类型为挑战塔解锁 检查！");
                        _tools.RemoveAt(_tools.Count-1);
                        continue;
                    // Any other type counts as unlocked by default, with no tip.
                    default:
                        _tools.Add(AddWidget<HlHouseBathCabinetToolWidget>(_dragPanel.transform.GetChild(row).GetChild(column)));
                        toolGetType = ToolGetType.默认解锁;
                        isNeedUnlock = false;
                        isShowUnlockTip = false;
                        if (isFastInit)
                        {
                            prefab = AppCore.Res.Load<GameObject>(GetToolPrefabPath(allTools[i].ID),
                                ReleasePolicy.None);
                        }
                        else
                        {
                            prefab = await AppCore.Res.LoadAsync<GameObject>(GetToolPrefabPath(allTools[i].ID),Token,ReleasePolicy.None);
                        }
                        if (prefab.IsLoaded is false || IsDisposed)
                            return;
                        GameObject.Instantiate(prefab.Result, _tools[^1].transform);
                        break;
                }
            
                // prefab is non-null only when this iteration added a widget, so only then is the
                // last widget initialised and the slot advanced.
                if (prefab != null)
                {
                    // The tip is suppressed when the bath tub is locked or the item is newly got.
                    if (_isLock || _isNewGet)
                    {
                         isShowUnlockTip = false;
                    }
                    
                    _tools[^1].InitToolData(allTools[i].ID, toolGetType, allTools[i].Price, isNeedUnlock,isShowUnlockTip,BeginDragCallback,RegisterAutoCallback,RemoveAutoCallback);
                    // Only gift-box tools with a tip are queued for the reveal. For example, such
                    // a tool in row 3 gets position -0.32 + 1.5 = 1.18.
                    if (isShowUnlockTip && toolGetType == ToolGetType.礼物盒解锁)
                    {
                        if (_newShowIndex == null)
                        {
                            _newShowIndex = new List<int>();
                            _toolPositionDic = new Dictionary<int, float>();
                        }
                        _newShowIndex.Add(_tools.Count-1);
                        _toolPositionDic.Add(_tools.Count-1,-0.32f+0.5f*row);
                    }

                    // The layout fills left then right. For example, five placed tools fill rows 0
                    // and 1 and the left slot of row 2, which leaves row at 2.
                    if (column == 0)
                    {
                        column += 1;
                    }
                    else
                    {
                        column = 0;
                        row += 1;
                    }
                }
            }

            // Number of rows hidden, which the drag panel uses to limit how far it scrolls.
            var count = 0;
            // Scanning starts at the first unused row and stops before the last child. The last
            // child is not a tool row.
            for (int i = row + column; i < _dragPanel.transform.childCount-1; i++)
            {
                // A row is recognised by children named 左 and 右. The first hidden row's position
                // goes to the trailing child, so that child sits right after the last used row.
                if (_dragPanel.transform.GetChild(i).GetChild(0).name == "左" &&
                    _dragPanel.transform.GetChild(i).GetChild(1).name == "右")
                {
                    if (count == 0)
                    {
                        _dragPanel.transform.GetChild(_dragPanel.transform.childCount-1).position =
                            _dragPanel.transform.GetChild(i).position;
                    }
                    _dragPanel.transform.GetChild(i).gameObject.SetActive(false);
                    count += 1;
                }
            }
            
            // Passes the hidden-row count together with 0.6 to the panel.
            _dragPanel.SetHideLevelCount(count,0.6f);
        }
        
        /// <summary>
        /// Marks every tool as in auto-show; the panel's completion callback reverses this for all
        /// of them.
        /// </summary>
        public void AutoShowWashTool()
        {
            _isInAutoShow = true;
            
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].SetIsInAutoShow(true);
            }
            _dragPanel.AutoShowWashTool(()=>
            {
                _isInAutoShow = false;
                for (int i = 0; i < _tools.Count; i++)
                {
                    _tools[i].SetIsInAutoShow(false);
                }
            });
        }
        
        /// <summary>
        /// For example, tool ID X gives homelandspritehouse.seg/prefab/浴室/X.prefab.
        /// </summary>
        public string GetToolPrefabPath(string toolName)
        {
            string path = "homelandspritehouse.seg/prefab/浴室/" + toolName + ".prefab";
            return path;
        }

        public void SetToolIsCanDrag(bool isCanDrag)
        {
            // Before InitTools runs there are no tools, so the call does nothing.
            if(_tools == null)
                return;
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].SetIsCanDrag(isCanDrag);
            }
        }
        
        public void CheckFlowerIsEnough()
        {
            if(_tools == null)
                return;
            for (int i = 0; i < _tools.Count; i++)
            {
                // Each tool checks its own Price.
                _tools[i].CheckFlowerIsEnough(_tools[i].Price);
            }
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // Interactivity also toggles dragging on every tool.
            SetToolIsCanDrag(isCanInteractive);
        }

        public void SetShowNewCallback(Action showEndCallBack)
        {
            _showEndCallBack = showEndCallBack;
        }

        public float GetNewShowTime()
        {
            // Estimate of 0.7 per revealed tool; for example, three reveals give 2.1.
            if (_newShowIndex == null)
                return 0;
            return _newShowIndex.Count * 0.7f;
        }

        public override float ShowNew()
        {
            base.ShowNew();
            // With the default fast path no load awaits, so a first InitTools call fills _tools
            // and _newShowIndex before the null check below. If the tools were already set up, the
            // call returns at once.
            InitTools(isBathTubLock:_isLock,isNewGet:_isNewGet).Forget();
            if (_newShowIndex is null)
            {
                _dragPanel.CheckShowButton();
                _showEndCallBack?.Invoke();
                return 0;
            }

            // Runs the reveal on the current scene's coroutine runner; its duration is returned
            // for the caller to wait on.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ShowNewool());

            return _newShowIndex.Count * 0.7f;
        }

        /// <summary>
        /// For each queued tool it scrolls the panel to that tool over 0.125 and waits, plays the
        /// effect, waits 0.1, calls ShowNew, then waits 0.5. After the last tool it refreshes the
        /// buttons and fires the end callback.
        /// </summary>
        private System.Collections.IEnumerator ShowNewool()
        {
            for (int i = 0; i < _newShowIndex.Count; i++)
            {
                yield return Coro.Wait(_dragPanel.SetCurrentPanelPos(_toolPositionDic[_newShowIndex[i]],0.125f));
                _tools[_newShowIndex[i]].ShowNewEffect();
                yield return Coro.Wait(0.1f);
                _tools[_newShowIndex[i]].ShowNew();
                yield return Coro.Wait(0.5f);
            }
            _dragPanel.CheckShowButton();
            _showEndCallBack?.Invoke();
        }
        
        public Vector3 GetFirstToolPos()
        {
            // Requires at least one placed tool; index 0 is the first slot filled.
            return _tools[0].transform.position;
        }

        public void SetPanelOriPos()
        {
            _dragPanel.SetOriPos(true);
        }
        
        private void BeginDragCallback()
        {
            // Drag start is forwarded to the bath tub widget through HouseProxy.
            HouseProxy.bashTubWidget.BeginDragToolCallback();
        }

        protected HlHouseBathCabinetWidget(Transform transform) : base(transform)
        {
        }
    }
}
