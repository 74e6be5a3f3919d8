/*
 * Base for supermarket furniture. Init hooks clicks on the "家具" child, builds one tool widget per
 * "道具" child, works out each tool's locked or new state from the two unlock lists, registers with
 * the proxy, then applies the furniture's own unlock type from table data. Locked tool names are
 * pushed to the proxy with AddLockToolName and removed by ShowNew or SetNormalColor. ShowNew
 * reveals the furniture and returns the length of the staggered tool reveal, which
 * ShowNewEffectOneByOne runs without blocking. Subclasses supply the grey look, the click handling
 * and the flower-unlock steps.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.Audio;
using UnityEngine.EventSystems;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketFurnitureBaseWidget : BaseWidget
    {
        private GameObject _showNewEffect;
        /// <summary>
        /// Defaults to true. When false, _tools stays null, and the null-checked loops skip tools.
        /// </summary>
        protected bool _isNeedInitTools = true;
        protected HLFlowerTagBaseWight _flowerTagBaseWight; //小红花Tag
        protected bool _isShowingFlowerUnlock; //在计算小红花解锁中

        protected HlSuperMarketProxy _superMarketProxy;
        protected Transform _toolParent; //装载道具的点
        protected GameObject _handleGo;
        protected UGUIEventHandleData _clickDownData;
        protected UGUIEventHandleData _clickUpData;


        protected BoxCollider _selfBoxCol;
        protected List<HlSuperMarketMultiToolBaseWidget> _tools;

        private List<string> _newShowUnlockTool;
        private List<string> _unlockTool;
        protected string _furnitureName;
        protected Material _normalMat;

        /// <summary>
        /// Derived in CheckSelfLockState as _isLock or _isNew. SetInteractive uses it to decide
        /// whether the furniture's own collider is on.
        /// </summary>
        protected bool _isLockOrNew; //这个是道具锁定或者是道具新的 默认false 不亮灰 也不存在官主持交互
        protected bool _isLock;

        protected bool _isNew;

        protected ToolGetType _type;
        /// <summary>
        /// Defaults to false, and then CheckSelfLockState returns false at once. A subclass must
        /// set it before Init for furniture-level locking to apply.
        /// </summary>
        protected bool _isNeedCheckSelf;
        public Transform _spritePos;

        protected GameProxy _gameProxy;


        protected HlSuperMarketFurnitureBaseWidget(Transform trans) : base(trans)
        {
        }

        public virtual void Init(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // Used as the table-data key and matched against both unlock lists.
            _furnitureName = "超市_" + transform.name;
            _newShowUnlockTool = newShowUnlockTool;
            _unlockTool = unlockTool;
            _superMarketProxy = Facade.GetProxy<HlSuperMarketProxy>(HlSuperMarketProxy.NAME);
            _gameProxy = Facade.GetProxy<GameProxy>(GameProxy.NAME);

            _handleGo = BaseView.FindObject("家具", transform);
            _selfBoxCol = _handleGo.GetComponent<BoxCollider>();

            // The fridge furniture gets handlers even without a BoxCollider.
            if (null != _selfBoxCol || _furnitureName.Contains("冷鲜_家具_冰箱"))
            {
                _clickDownData =
                    new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
                _clickUpData =
                    new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
                _handleGo.HandleUGUIEvent(_clickDownData);
                _handleGo.HandleUGUIEvent(_clickUpData);
            }


            _spritePos = BaseView.FindObject("精灵站的位置", transform).transform;

            _toolParent = BaseView.FindObject("道具", transform).transform;

            if (_isNeedInitTools)
            {
                _tools = new List<HlSuperMarketMultiToolBaseWidget>();
                for (int i = 0; i < _toolParent.childCount; i++)
                {
                    // One widget per direct child, in child order, each initialised before it is
                    // stored.
                    var tool = AddWidget<HlSuperMarketMultiToolBaseWidget>(_toolParent.GetChild(i));
                    tool.Init();
                    _tools.Add(tool);
                }

                // Needs both _tools and the unlock lists, so it runs after they are set.
                SetToolsState();
            }

            // Registered before the unlock type is read, so the proxy gets locked furniture too.
            _superMarketProxy.AddMissionFurniture(this);

            if (_furnitureName != null)
            {
                _type = Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME)
                    .SuperMarketToolGetType(_furnitureName);
                switch (_type)
                {
                    case ToolGetType.默认解锁:
                        break;
                    case ToolGetType.小红花解锁:
                        // Locked or new furniture marks all its tools as locked and turns grey.
                        // Otherwise its collider is switched off, so the furniture itself stops
                        // taking clicks.
                        if (CheckSelfLockState())
                        {
                            if (_tools != null)
                            {
                                for (int i = 0; i < _tools.Count; i++)
                                {
                                    _superMarketProxy.AddLockToolName(_tools[i].toolName);
                                }
                            }

                            SetGreyColor();
                        }
                        else if (null != _selfBoxCol)
                        {
                            _selfBoxCol.enabled = false;
                        }

                        break;
                    case ToolGetType.礼物盒解锁:
                        if (CheckSelfLockState())
                        {
                            if (_tools != null)
                            {
                                for (int i = 0; i < _tools.Count; i++)
                                {
                                    _superMarketProxy.AddLockToolName(_tools[i].toolName);
                                }
                            }

                            // Hides the whole parent object. ShowNew reactivates it when the
                            // furniture is listed as new or has an unlocked tool.
                            transform.parent.gameObject.SetActive(false);
                        }

                        break;
                }
            }
        }

        protected bool CheckIsCanInteractive()
        {
            // _isCanClick is never assigned in this class, so it stays false unless a subclass
            // sets it.
            if (_isCanClick != true)
            {
                Log.Info($"{transform.name}  _isCanClick{_isCanClick} ", Color.magenta);
                return false;
            }

            return true;
        }


        #region 道具状态相关

        protected bool _isClickDown;
        protected bool _isCanClick; //这个是道具设定的当前是可交互的状态

        protected virtual void ClickDown(PointerEventData data)
        {
            _downPos = data.position;
            _isClickDown = true;
        }

        protected Vector3 _downPos;

        protected virtual void ClickUp(PointerEventData data)
        {
            _isClickDown = false;
        }


        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            // Treats the press as a drag. Example: down at (100,100) and up at (100,140) are 40
            // apart, which is more than 30, so the click is ignored.
            if (Vector3.Distance(currentPos, _downPos) > 30f)
            {
                return true;
            }

            return false;
        }


        //这个道具是否是激活状态
        private bool IsToolActive()
        {
            if (_tools != null)
            {
                for (int i = 0; i < _tools.Count; i++)
                {
                    if (!_tools[i].isLock)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public float ShowNew(List<string> newShowTool)
        {
            // Locked furniture reveals nothing and reports no time.
            if (_isLock)
            {
                return 0f;
            }

            float time = 0f;


            if (newShowTool.Contains(_furnitureName) || IsToolActive())
            {
                transform.parent.gameObject.SetActive(true);
            }


            for (int i = 0; _tools != null && i < _tools.Count; i++)
            {
                if (!_tools[i].isLock)
                {
                    if (_tools[i].isNew)
                    {
                        _superMarketProxy.RemoveLockToolName(_tools[i].toolName);
                        // Adds 0.5 s per unlocked new tool, matching the delay between reveals.
                        // Example: three new tools give 1.5 s.
                        time += 0.5f;
                    }
                }
            }

            // Not awaited, so callers use the returned time instead of waiting for the effects.
            ShowNewEffectOneByOne();

            return time;
        }

        private async void ShowNewEffectOneByOne()
        {
            for (int i = 0; _tools != null && i < _tools.Count; i++)
            {
                if (_tools[i].isLock || !_tools[i].isNew)
                {
                    continue;
                }

                _tools[i].ShowNew();
                // SuppressCancellationThrow lets a cancel through _token end the wait without an
                // exception. The IsDisposed check then stops the loop.
                await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, _token).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }
        }

        #endregion

        public virtual bool CheckIsToolIn(string toolName)
        {
            for (int i = 0; i < _tools.Count; i++)
            {
                if (_tools[i].toolName == toolName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only 礼物盒解锁 tools get a state here. The other types keep whatever the tool widget starts
        /// with.
        /// </summary>
        protected virtual void SetToolsState()
        {
            for (int i = 0; i < _tools.Count; i++)
            {
                var type = Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME)
                    .SuperMarketToolGetType(_tools[i].toolName);

                switch (type)
                {
                    case ToolGetType.礼物盒解锁:
                        // An empty unlock list locks and hides every gift-box tool, without adding
                        // their names to the proxy.
                        if (_unlockTool.Count == 0)
                        {
                            _tools[i].isLock = true;
                            _tools[i].isNew = false;

                            _tools[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            bool islock = false;
                            bool isNew = false;
                            if (!_unlockTool.Exists(x => x == _tools[i].toolName))
                            {
                                islock = true;
                                _superMarketProxy.AddLockToolName(_tools[i].toolName);
                            }
                            else if (_newShowUnlockTool.Exists(x => x == _tools[i].toolName))
                            {
                                Log.Info("是新解锁的道具：" + _tools[i].toolName);
                                isNew = true;
                            }

                            _tools[i].isLock = islock;
                            _tools[i].isNew = isNew;

                            // Locked tools and new tools both start hidden. New ones are revealed
                            // later through ShowNew.
                            if (islock || isNew)
                            {
                                _tools[i].gameObject.SetActive(false);
                            }
                            else
                            {
                                _tools[i].gameObject.SetActive(true);
                            }
                        }


                        break;
                    case ToolGetType.默认解锁:
                        break;
                    case ToolGetType.小红花解锁:
                        break;
                }
            }
        }


        //检查自身状态
        // _isLockOrNew 默认false    - 不亮灰
        // _isLock                   - 亮灰
        // _isNew                    - 出现
        protected bool CheckSelfLockState()
        {
            if (!_isNeedCheckSelf)
            {
                return false;
            }

            // An empty unlock list counts everything as locked, whatever the name.
            if (_unlockTool.Count == 0)
            {
                _isLockOrNew = true;
                _isLock = true;
                _isNew = false;
                Log.Info("解锁道具为空", Color.green);
                return true;
            }

            // A name counts as new only if it is also in the unlock list. _isLock and _isNew are
            // only ever set to true here.
            if (!_unlockTool.Exists(x => x == _furnitureName))
            {
                _isLock = true;
            }
            else if (_newShowUnlockTool.Exists(x => x == _furnitureName))
            {
                Log.Info("是新解锁的家具：" + _furnitureName);
                _isNew = true;
            }

            _isLockOrNew = _isLock || _isNew;
            return _isLockOrNew;
        }

        protected virtual void SetGreyColor()
        {
        }

        protected virtual void SetNormalColor()
        {
            // _isNew is left untouched, and every tool name is released from the proxy's lock
            // list.
            _isLockOrNew = false;
            _isLock = false;
            if (_tools != null)
            {
                for (int i = 0; i < _tools.Count; i++)
                {
                    _superMarketProxy.RemoveLockToolName(_tools[i].toolName);
                }
            }
        }

        protected void CheckFlowerUnlock(bool isPlayNotEnoughVoice = true)
        {
            // Blocks re-entry while a flower unlock plays. PlayFlowerEnough sets the flag and
            // ReduceFlowerCallBack clears it.
            if (_isShowingFlowerUnlock)
            {
                return;
            }

            // _flowerTagBaseWight is never assigned in this class, so a subclass must set it
            // before this runs.
            if (Facade.GetProxy<GameProxy>(GameProxy.NAME).HlCheckFlowerIsEnough(_flowerTagBaseWight.price))
            {
                PlayFlowerEnough();
            }
            else
            {
                PlayFlowerNotEnough(isPlayNotEnoughVoice);
            }
        }

        protected virtual void PlayFlowerEnough()
        {
            _isShowingFlowerUnlock = true;
        }

        protected virtual void PlayFlowerNotEnough(bool isPlayNotEnoughVoice)
        {
            _flowerTagBaseWight.ShakeFlowerBar();
            Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).ReadFlowerNotEnoughTool(true);
        }

        //改变小红花的移除状态
        protected virtual void ReduceFlowerCallBack()
        {
            _isShowingFlowerUnlock = false;
        }

        public void SetInteractive(bool isInteractive)
        {
            // The flag goes to each tool's _tempTool first.
            if (_tools != null && _tools.Count > 0)
            {
                for (int i = 0; i < _tools.Count; i++)
                {
                    _tools[i]._tempTool.SetIsCanInteractive(isInteractive);
                }
            }

            if (null != _selfBoxCol)
            {
                // Turning interaction off always disables the collider and returns early.
                if (!isInteractive)
                {
                    _selfBoxCol.enabled = false;
                    return;
                }
                // When enabled, the collider is on only for locked or new furniture, so unlocked
                // furniture stays off.
                _selfBoxCol.enabled = _isLockOrNew;
            }
        }

        /// <summary>
        /// Returns the first tool whose name matches, or null when none matches or there are no
        /// tools.
        /// </summary>
        public HlSuperMarketMultiToolBaseWidget GetTool(string toolName)
        {
            if (_tools != null && _tools.Count > 0)
            {
                for (int i = 0; i < _tools.Count; i++)
                {
                    if (_tools[i].toolName == toolName)
                    {
                        return _tools[i];
                    }
                }
            }

            return null;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unregisters the pointer handlers only when the "家具" object was found.
            if (null != _handleGo)
            {
                _handleGo.UnHandleUGUIEvent(_clickDownData);
                _handleGo.UnHandleUGUIEvent(_clickUpData);
            }
        }
    }
}
