/*
 * Base widget for one piece of furniture in a house scene. It decides whether the piece is locked,
 * newly obtained or usable, and shows it to match. Initialize names the widget after its game
 * object and creates its input control. InitFurniture then reads the unlock type and the two
 * unlock lists and picks a visual state: hidden, normal, or a flower price tag that is tinted grey
 * when the player cannot afford it. Pointer down and up events, registered by SetInteractiveState,
 * drive the input control and a scale tween back to the scale cached in InitFurniture. Clicking
 * the tag plays a per-character jelly animation timed to the tag's voice, then checks the flower
 * unlock. Subclasses override the state, flower and sprite hooks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TMPro;
using XPI;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using Babybus.Evo.Gestures;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Holds the lock, new-get, interaction and colour flags shared by init, input and
    /// flower-unlock code. InitFurniture must run before the click, tween and flower paths, because
    /// it caches _oriScale and the unlock lists they rely on.
    /// </summary>
    public class HlHouseFurnitureBaseWidget : BaseWidget
    {
        /// <summary>
        /// 部件类型
        /// </summary>
        public HlHouseProxy.ToolType toolType;

        /// <summary>
        /// 部件名
        /// </summary>
        public string toolName;

        /// <summary>
        /// 道具是否锁定(礼物盒解锁/小红花解锁/特殊解锁)
        /// </summary>
        protected bool _isLock = true;

        /// <summary>
        /// 道具获取类型
        /// </summary>
        protected ToolGetType _toolGetType;

        /// <summary>
        /// 是否处于新获得状态
        /// </summary>
        protected bool _isNewGet;

        /// <summary>
        /// 是否是节日家具
        /// </summary>
        protected bool _isHolidayTool;

        /// <summary>
        /// 是否显示花花解锁中
        /// </summary>
        protected bool _isShowingFlowerUnlock;

        /// <summary>
        /// 道具标签
        /// </summary>
        protected GameObject _tag;

        /// <summary>
        /// 解锁特效显示点
        /// </summary>
        protected Transform _misstionTipPoint;

        /// <summary>
        /// 默认态 模型 可交互对象
        /// </summary>
        protected GameObject _normalCheckObj;

        /// <summary>
        /// 按下的位置
        /// </summary>
        protected Vector3 _downPos;

        /// <summary>
        /// 道具的初始化状态
        /// </summary>
        protected Transform _normalState;

        /// <summary>
        /// 道具的初始化缩放状态
        /// </summary>
        protected Vector3 _oriScale;

        /// <summary>
        /// 存储已经点过解锁的道具
        /// </summary>
        protected List<string> _newShowUnlockTool;

        /// <summary>
        /// 存储已经解锁的道具
        /// </summary>
        protected List<string> _unlockTool;

        /// <summary>
        /// 可交互的状态(外部来判断)
        /// </summary>
        protected bool _isCanInteractive = false;

        /// <summary>
        /// 是否可以点击，目的是区分是否是当前唯一，其他为false的（不可点击）
        /// </summary>
        protected bool _isCanClick = false;

        /// <summary>
        /// 是否处于按压状态
        /// </summary>
        protected bool opb;

        /// <summary>
        /// 按下手势事件处理类
        /// </summary>
        private UGUIEventHandleData _clickDownData;

        /// <summary>
        /// 抬起手势事件处理类
        /// </summary>
        private UGUIEventHandleData _clickUpData;

        /// <summary>
        /// 道具解锁所需花花数
        /// </summary>
        private int _price;

        /// <summary>
        /// 道具的花花标签
        /// </summary>
        protected HLFlowerTagBaseWight _flowerTagBaseWight;

        /// <summary>
        /// 道具的碰撞体
        /// </summary>
        protected BoxCollider _checkBoxCollider;

        /// <summary>
        /// 道具是否锁定
        /// </summary>
        public bool IsLock => _isLock;

        /// <summary>
        /// 是否处于新获得状态
        /// </summary>
        public bool IsNewGet => _isNewGet;

        /// <summary>
        /// 获取家具所需要的花花数量
        /// </summary>
        public float Price => _price;

        /// <summary>
        /// 获取家具碰撞体
        /// </summary>
        public BoxCollider CheckBoxCollider => _checkBoxCollider;

        /// <summary>
        /// 精灵之家数据代理
        /// </summary>
        private HlHouseProxy _houseProxy;

        /// <summary>
        /// 精灵之家数据代理
        /// </summary>
        public HlHouseProxy HouseProxy => _houseProxy ??= AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");

        /// <summary>
        /// 游戏数据代理
        /// </summary>
        private GameProxy _gameProxy;

        /// <summary>
        /// 游戏数据代理
        /// </summary>
        public GameProxy HlGameProxy => _gameProxy ??= AppCore.Facade.GetProxy<GameProxy>("GameProxy");

        /// <summary>
        /// 精灵之家输入管理类
        /// </summary>
        protected HlHouseInputControl _inputControl;

        /// <summary>
        /// 自动获得道具状态
        /// </summary>
        protected int _hasGetChangeTool = 0;

        /// <summary>
        /// 当前颜色状态
        /// </summary>
        protected int _currentState = -1;

        /// <summary>
        /// 是否正在播放标签声音
        /// </summary>
        private bool _isInTagVoice;

        /// <summary>
        /// 点击标签的协程ID
        /// </summary>
        private ILRSCoroutine.CoroutineID _tagVoiceCoroutineID;

        /// <summary>
        /// 标签动画
        /// </summary>
        private TransformSimpleAnimation[] _transformSimpleAnimation;

        /// <summary>
        /// 构造.
        /// </summary>
        protected HlHouseFurnitureBaseWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 初始化.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Must run after base initialization. It sets toolName and _inputControl, which
            // InitFurniture, CheckLockState and all input handling use.
            SetToolName();
        }

        /// <summary>
        /// 根据游戏物体名设置道具名
        /// </summary>
        private void SetToolName()
        {
            // The object name becomes the key for table lookups, the unlock lists and the input
            // control, so renaming the GameObject in the scene changes which data this furniture
            // reads.
            toolName = transform.name;

            _inputControl = new HlHouseInputControl();
            // Only the force-end callback is supplied; the other three input callbacks are left
            // null for this base class.
            _inputControl.SetInputCallback(toolName, null, null, null, ForceEndInputCallback);
        }

        /// <summary>
        /// 根据游戏物体名设置道具名
        /// </summary>
        public void ResetToolName(string tName)
        {
            toolName = tName;
            // Keeps the input control's name equal to toolName. CheckIsCanInteractive compares
            // that input name against the proxy's active inputs.
            _inputControl.ResetInputName(toolName);
        }

        /// <summary>
        /// 自动获得道具状态
        /// </summary>
        public int HasGetChangeTool => _hasGetChangeTool;

        /// <summary>
        /// 设置自动获得道具数据
        /// </summary>
        public virtual void SetChangeToolData(List<string> newChangeUnlockTool, List<string> changeUnlockTool, string compareName = "")
        {
            // Produces a three-way code: 0 if compareName is not in changeUnlockTool, 1 if it is
            // unlocked but not in the new list, 2 if it is in both. For example, with compareName
            // "A", changeUnlockTool ["A"] and newChangeUnlockTool [] the result is 1. With the
            // default empty compareName, the result is non-zero only if a list holds an empty
            // string.
            if (changeUnlockTool.Contains(compareName))
            {
                if (newChangeUnlockTool.Contains(compareName))
                {
                    _hasGetChangeTool = 2;
                }
                else
                {
                    _hasGetChangeTool = 1;
                }
            }
            else
            {
                _hasGetChangeTool = 0;
            }
        }

        /// <summary>
        /// 强制结束可交互操作回调
        /// </summary>
        protected virtual void ForceEndInputCallback()
        {
            // Does the same as ClickUp but without pointer data, so the input control can cancel a
            // press from outside.
            _inputControl.EndInput();
            opb = false;
            // Killing running tweens first stops an earlier scale tween from fighting the restore
            // tween. SetLink ties the new tween's life to this gameObject.
            transform.DOKill();
            transform.DOScale(_oriScale, 0.125f).SetEase(Ease.OutQuad).SetLink(gameObject);
        }

        /// <summary>
        /// 初始化道具
        /// </summary>
        /// <param name="newShowUnlockTool">存储已经点过解锁的道具</param>
        /// <param name="unlockTool">存储已经解锁的道具</param>
        public virtual async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // The scale is cached here, so ClickUp and ForceEndInputCallback restore to the scale
            // the object had at init time. If either runs before this line, it tweens to a zero
            // vector.
            _oriScale = transform.localScale;
            if (_isHolidayTool)
            {
                // The holiday branch always resolves to the default-unlock type, so holiday
                // furniture is never locked.
                _toolGetType = GetHolidayToolGetType();
            }
            else
            {
                _toolGetType = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").HouseToolGetType(toolName);
            }

            // Both lists are kept by reference, not copied. CheckLockState reads them, so changes
            // made elsewhere to these lists are seen on later checks.
            _newShowUnlockTool = newShowUnlockTool;
            _unlockTool = unlockTool;

            switch (_toolGetType)
            {
                case ToolGetType.小红花解锁:
                {
                    // When the table marks this tool as repeat-unlockable, it stays locked even if
                    // it is already in the unlocked list. The flower price tag is then shown every
                    // time.
                    if (AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                        .ToolIsUnlockRepeat(toolName))
                    {
                        _isLock = true;
                    }
                    else
                    {
                        CheckLockState();
                    }

                    if (_isLock)
                    {
                        // The price is read from the table only on the locked path. Unlocked
                        // flower furniture keeps _price at 0.
                        GetFurniturePrice();
                        Log.Info($"{toolName}为小红花解锁 设定小红花解锁未解锁状态,价格：{_price}");
                        await SetFlowerState(_price);
                    }
                    else
                    {
                        await SetNormalState();
                    }
                }
                    break;

                case ToolGetType.礼物盒解锁:
                {
                    CheckLockState();
                    if (_isLock)
                    {
                        // A locked gift-box item and a newly obtained one both go to the hidden
                        // gift state. Only an unlocked item the player has already seen shows
                        // normally.
                        Log.Info($"{toolName}为礼物盒解锁 设定小红花解锁未解锁状态");
                        await SetGiftState();
                    }
                    else if (_isNewGet)
                    {
                        await SetGiftState();
                    }
                    else
                    {
                        await SetNormalState();
                    }
                }
                    break;

                // The test, transition and default branches share the same rule: hidden while
                // locked or newly obtained, otherwise normal.
                case ToolGetType.测试解锁:
                {
                    CheckLockState();
                    if (_isLock)
                    {
                        Log.Info($"{toolName}为测试解锁 直接隐藏");
                        await SetTowerState();
                    }
                    else if (_isNewGet)
                    {
                        await SetTowerState();
                    }
                    else
                    {
                        await SetNormalState();
                    }
                }
                    break;

                case ToolGetType.幼小衔接:
                {
                    CheckLockState();
                    if (_isLock)
                    {
                        Log.Info($"{toolName}为幼小衔接解锁 直接隐藏");
                        await SetTowerState();
                    }
                    else if (_isNewGet)
                    {
                        await SetTowerState();
                    }
                    else
                    {
                        await SetNormalState();
                    }
                }
                    break;

                case ToolGetType.默认解锁:
                {
                    // Default-unlock furniture ignores both lists and never gets the new-get flag.
                    _isLock = false;
                    await SetNormalState();
                }
                    break;

                default:
                {
                    CheckLockState();
                    if (_isLock)
                    {
                        Log.Info($"{toolName}为挑战塔解锁 直接隐藏");
                        await SetTowerState();
                    }
                    else if (_isNewGet)
                    {
                        await SetTowerState();
                    }
                    else
                    {
                        await SetNormalState();
                    }
                }
                    break;
            }

            Log.Info(
                $"初始化家具：{toolName}：{_toolGetType}  _isNewGet:{_isNewGet}  _isLock:{_isLock}");
        }

        /// <summary>
        /// 获取节日家具类型
        /// </summary>
        protected ToolGetType GetHolidayToolGetType()
        {
            return ToolGetType.默认解锁;
        }

        /// <summary>
        /// 通过数据判断是否是锁定状态
        /// </summary>
        private void CheckLockState()
        {
            // Can only clear the lock, never set it. _isLock starts true, so a tool missing from
            // the unlocked list stays locked, and an earlier unlock is not undone by a later call.
            if (_unlockTool.Exists(x => x == toolName))
            {
                _isLock = false;
            }

            // The new-get flag is only set for unlocked tools in the "already clicked" list, and
            // nothing in this class clears it again.
            if (!_isLock && _newShowUnlockTool.Exists(x => x == toolName))
            {
                _isNewGet = true;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops any tag-voice animation coroutine still running, so it does not touch widgets
            // after disposal.
            if (_tagVoiceCoroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_tagVoiceCoroutineID);
                _tagVoiceCoroutineID = null;
            }
        }

        /// <summary>
        /// 获取任务铃铛的点位
        /// </summary>
        /// <returns></returns>
        public Vector3 GetMissionTipPos()
        {
            if (_misstionTipPoint == null)
            {
                // The point is looked up by child name on first use and cached. A missing child
                // makes FindObject's result null here.
                _misstionTipPoint = FindObject("任务提示点位", transform).transform;
            }

            return _misstionTipPoint.position;
        }

        /// <summary>
        /// 设置可交互状态
        /// </summary>
        public void SetInteractiveState(GameObject interactiveObj)
        {
            // Registers fresh pointer-down and pointer-up handlers on the given object. Calling it
            // twice without RemoveInteractiveState overwrites the stored handlers, so only the
            // latest pair can be unregistered later.
            _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
            interactiveObj.HandleUGUIEvent(_clickDownData);
            interactiveObj.HandleUGUIEvent(_clickUpData);
        }

        /// <summary>
        /// 解除可交互状态
        /// </summary>
        public void RemoveInteractiveState(GameObject interactiveObj)
        {
            // Nothing is registered, or there is no target, so it returns early. Because of this,
            // calling it twice in a row is harmless.
            if (_clickDownData == null || interactiveObj == null)
            {
                return;
            }

            interactiveObj.UnHandleUGUIEvent(_clickDownData);
            interactiveObj.UnHandleUGUIEvent(_clickUpData);
            _clickDownData = null;
            _clickUpData = null;
        }

        /// <summary>
        /// 检查当前是否可交互
        /// </summary>
        protected bool CheckIsCanInteractive()
        {
            // Both flags must be true. _isCanClick marks this as the only clickable item, and
            // _isCanInteractive is the external permission.
            if (!_isCanClick || !_isCanInteractive)
            {
                Log.Info($"{transform.name}  _isCanClick{_isCanClick} _isCanInteractive：{_isCanInteractive}  ", Color.magenta);
                return false;
            }

            // When the proxy already holds its maximum number of inputs, a press is only allowed
            // if this widget's input is one of them.
            if (HouseProxy.CheckIsMaxInput() && !HouseProxy.CheckIsContainTargetInput(_inputControl.InputName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 设置是否可点击(家具与模型区分)
        /// </summary>
        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        /// <summary>
        /// 点击按下方法
        /// </summary>
        protected virtual void ClickDown(PointerEventData data)
        {
            // The screen position of the press is stored so CheckIsIgnoreClick can later measure
            // drag distance from it.
            _downPos = data.position;

            _inputControl.StartInput(transform, true, _downPos);
            opb = true;
        }

        /// <summary>
        /// 点击抬起方法
        /// </summary>
        protected virtual void ClickUp(PointerEventData data)
        {
            // Ends input and tweens back to the cached original scale over 0.125 s, which undoes
            // any press scaling a subclass applied.
            _inputControl.EndInput();
            opb = false;
            transform.DOKill();
            transform.DOScale(_oriScale, 0.125f).SetEase(Ease.OutQuad).SetLink(gameObject);
        }

        /// <summary>
        /// 检测花花状态
        /// </summary>
        protected void CheckFlowerUnlock(bool isPlayNotEnoughVoice = true)
        {
            // Runs only for locked flower-unlock furniture and not while an unlock is already
            // showing. PlayFlowerEnough sets the showing flag and ReduceFlowerCallBack clears it.
            if (_toolGetType != ToolGetType.小红花解锁 || !_isLock || _isShowingFlowerUnlock)
            {
                return;
            }

            // Affordability is checked against the price held by the tag widget, which was set
            // when SetFlowerState first created it. That needs SetFlowerState to have run, or
            // _flowerTagBaseWight is null.
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy")
                .HlCheckFlowerIsEnough(_flowerTagBaseWight.price))
            {
                PlayFlowerEnough();
            }
            else
            {
                PlayFlowerNotEnough(isPlayNotEnoughVoice);
            }
        }

        /// <summary>
        /// 解锁判定：花花足够
        /// </summary>
        protected virtual void PlayFlowerEnough()
        {
            // The base only sets the guard flag; subclasses add the unlock presentation. The flag
            // stays set until ReduceFlowerCallBack runs.
            _isShowingFlowerUnlock = true;
        }

        /// <summary>
        /// 解锁判定：花花不足
        /// </summary>
        protected virtual void PlayFlowerNotEnough(bool isPlayNotEnoughVoice)
        {
            // The voice flag parameter is not used in the base version; it shakes the bar and
            // reads the not-enough prompt in every case.
            _flowerTagBaseWight.ShakeFlowerBar();
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadFlowerNotEnoughTool(true);
        }

        /// <summary>
        /// 判断是否是长按操作
        /// </summary>
        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            // A move of more than 30 units from the press point counts as a drag. For example,
            // down at (100,100) and current at (120,125) gives about 32.0, so the click is
            // ignored; exactly 30 still counts as a click.
            if (Vector3.Distance(currentPos, _downPos) > 30)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取当前可解锁道具的花花数量
        /// </summary>
        private void GetFurniturePrice()
        {
            _price = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGetPrice(toolName);
        }

        /// <summary>
        /// 重置家具花花数量
        /// </summary>
        protected void ResetFurniturePrice()
        {
            // Sets the cached price to zero. The tag widget keeps its own price, which
            // CheckFlowerUnlock and CheckFlowerIsEnough use.
            _price = 0;
        }

        /// <summary>
        /// 获取节点对象
        /// </summary>
        protected bool IsNeedInitNormal()
        {
            // The first call caches child 0 as the normal-state node, activates the object and
            // returns true. Later calls return false, so subclasses can run one-time setup.
            if (_normalState == null)
            {
                _normalState = transform.GetChild(0);
                gameObject.SetActive(true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设置为正常状态
        /// </summary>
        public virtual async UniTask SetNormalState()
        {
            await UniTask.CompletedTask;
            // Before IsNeedInitNormal has cached the node this does nothing, and in the base class
            // nothing else shows the furniture.
            if (!IsDisposed && _normalState != null)
            {
                _normalState.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 设置为礼物盒解锁状态
        /// </summary>
        protected virtual async UniTask SetGiftState()
        {
            await UniTask.CompletedTask;
            // Hides the whole object, including its colliders and tag.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置为特殊解锁状态
        /// </summary>
        protected virtual async UniTask SetTowerState()
        {
            await UniTask.CompletedTask;
            // Tower, transition, test and default-locked furniture all use this, so they are
            // hidden while locked or newly obtained.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置为特殊解锁状态
        /// </summary>
        protected virtual async UniTask SetUnitTestState()
        {
            await UniTask.CompletedTask;
            // Same hiding behaviour as the gift and tower states; InitFurniture does not route any
            // type here.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置为花花解锁状态
        /// </summary>
        protected virtual async UniTask SetFlowerState(int price)
        {
            await UniTask.CompletedTask;
            // The await completes at once, so this check runs right after disposal too and keeps
            // it from touching destroyed children.
            if (IsDisposed)
            {
                return;
            }

            try
            {
                // The tag widget is built only once. The price passed in is used only on this
                // first build; later calls keep the tag's original price.
                if (_flowerTagBaseWight == null)
                {
                    Transform priceTag = FindObject("道具价格标签", transform).transform;
                    TMP_Text priceNumberText = FindObject("道具价格标签/Text (TMP)", transform).GetComponent<TMP_Text>();

                    _flowerTagBaseWight = AddWidget<HLFlowerTagBaseWight>(priceTag);
                    _flowerTagBaseWight.InitFlowerBar(priceTag, priceNumberText, price);
                    // When the tag finishes deducting flowers, it clears _isShowingFlowerUnlock
                    // through this callback, which lets the next unlock check run.
                    _flowerTagBaseWight.reduceCallBack = ReduceFlowerCallBack;
                }

                _flowerTagBaseWight.ShowFlowerBarWithoutScale();
                // Sets the initial tint as soon as the tag is shown, white if affordable and grey
                // if not.
                CheckFlowerIsEnough();
            }
            catch (Exception e)
            {
                // A missing price-tag child or text throws here; it is logged rather than passed
                // on, so InitFurniture still finishes.
                Log.Exception(e);
            }
        }

        /// <summary>
        /// 扣除花花回调
        /// </summary>
        protected virtual void ReduceFlowerCallBack()
        {
            _isShowingFlowerUnlock = false;
        }

        /// <summary>
        /// 检查花花是否足够
        /// </summary>
        public virtual void CheckFlowerIsEnough()
        {
            // While an unlock is showing, the colour is left as it is.
            if (_isShowingFlowerUnlock) return;
            if (_isLock && _toolGetType == ToolGetType.小红花解锁)
            {
                if (HlGameProxy.HlCheckFlowerIsEnough(_flowerTagBaseWight.price))
                {
                    // _currentState caches the applied tint: -1 means none yet, 1 white, 2 grey.
                    // The material is rewritten only when the affordability result changes.
                    if (_currentState == 1)
                    {
                        return;
                    }

                    // The colour is applied before _currentState is updated, so SetNormalColor's
                    // own guard still sees the old state and does not block it.
                    SetNormalColor();
                    _currentState = 1;
                }
                else
                {
                    if (_currentState == 2)
                    {
                        return;
                    }

                    SetGreyColor();
                    _currentState = 2;
                }
            }
        }

        /// <summary>
        /// 家具解锁时 恢复颜色
        /// </summary>
        protected virtual void SetNormalColor()
        {
            if (_currentState == 1)
            {
                return;
            }

            ChangeColor(Color.white);
        }

        /// <summary>
        /// 花花不足时 置灰颜色
        /// </summary>
        protected virtual void SetGreyColor()
        {
            // Unlocked furniture is never greyed, even if this is called directly.
            if (_currentState == 2 || !_isLock)
            {
                return;
            }

            // 0.6 on each of red, green and blue darkens the material to 60 % brightness while
            // keeping it fully opaque.
            ChangeColor(new Color(0.6f, 0.6f, 0.6f, 1));
        }

        /// <summary>
        /// 变更颜色
        /// </summary>
        protected virtual void ChangeColor(Color color)
        {
            // A property block overrides the colour per renderer without creating a material
            // instance. Setting it replaces any block already on those renderers.
            MaterialPropertyBlock _block = new MaterialPropertyBlock();
            _block.SetColor("_Color", color);

            // 修改物体颜色(标签和家具部分)
            if (_tag != null)
            {
                // The tag renderers are found again by child name on every colour change; this
                // only happens if a subclass has set _tag.
                MeshRenderer[] childObjectStr = (FindObject("标签", transform).GetComponentsInChildren<MeshRenderer>());
                foreach (var renderer in childObjectStr)
                {
                    renderer.SetPropertyBlock(_block);
                }
            }

            // The price-tag renderer is tinted every time, so a missing price-tag child fails
            // here.
            var priceTagRenderer = FindObject("道具价格标签", transform).GetComponent<MeshRenderer>();
            priceTagRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// 设置为不可交互 移除碰撞体
        /// </summary>
        protected void SetUnInteractive()
        {
            // Runs only once the flower tag exists. The collider is destroyed at once so the same
            // frame's raycasts no longer hit it, and the pointer handlers are unregistered.
            if (_flowerTagBaseWight != null)
            {
                GameObject.DestroyImmediate(gameObject.GetComponent<BoxCollider>());
                RemoveInteractiveState(gameObject);
            }
        }

        /// <summary>
        /// 为标签添加点击事件
        /// </summary>
        protected void AddTagInteractive()
        {
            if (_tag == null) return;
            // Needs _tag set by a subclass first; otherwise no tag click is wired.
            _tag.OnClick(OnClickTagCallback);
        }

        /// <summary>
        /// 标签点击回调
        /// </summary>
        private void OnClickTagCallback()
        {
            // 读取标签成功
            if (ReadTag())
            {
                // The flower check runs only when a new tag reading actually started, not while a
                // reading is already playing.
                CheckFlowerUnlock();
            }
        }

        /// <summary>
        /// 读取标签
        /// </summary>
        protected bool ReadTag()
        {
            // 正在读取或者读取时进行交互被屏蔽了，直接返回
            if (_isInTagVoice || !_isCanInteractive)
            {
                // While a reading is playing, a second click is rejected. The flag is cleared only
                // at the end of PlayTagVoice.
                return false;
            }

            // 读取标签
            var voiceTime =
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                    .ReadToolTagName(toolName, HlBuildingType.精灵之家 , _isHolidayTool);

            string tagName = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                .GetToolTagName(toolName, HlBuildingType.精灵之家 , _isHolidayTool);

            Log.Info("读标签名：" + toolName + "  读取表格名：" + tagName);

            _isInTagVoice = true;
            // The coroutine id is kept so OnDispose can stop it. The tag name's character count
            // sets how many tag children animate.
            _tagVoiceCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,
                PlayTagVoice(voiceTime, tagName.Length));
            return true;
        }

        /// <summary>
        /// 播放标签语音
        /// </summary>
        private IEnumerator PlayTagVoice(float voiceTime, int tagLength)
        {
            if (_transformSimpleAnimation == null)
            {
                // The animation widgets are created on the first reading only, one per character
                // from the tag's first children, and reused afterwards. A later reading with a
                // longer name would index past the array.
                _transformSimpleAnimation = new TransformSimpleAnimation[tagLength];
                for (int i = 0; i < tagLength; i++)
                {
                    _transformSimpleAnimation[i] = AddWidget<TransformSimpleAnimation>(
                        new TransformSimpleAnimation(_tag.transform.GetChild(i)));
                }
            }

            // 根据语音播放时间，对字体进行动态时间处理
            float fontTimePerWord = voiceTime / tagLength;
            // Each character plays its jelly effect and then waits an equal share of the voice
            // time. For example, 1.5 s over 3 characters gives 0.5 s each. With a length of 0 the
            // loop does not run and the flag clears at once.
            for (int i = 0; i < tagLength; i++)
            {
                _transformSimpleAnimation[i].Play(SimpleAnimationType.果冻效果);
                yield return Coro.Wait(fontTimePerWord);
            }

            _isInTagVoice = false;
        }

        /// <summary>
        /// 检查动画效果
        /// </summary>
        private void CheckTransAnimation()
        {
        }

        /// <summary>
        /// 显示标签
        /// </summary>
        protected virtual void ShowTag()
        {
            if (_tag == null)
            {
                return;
            }

            // Does nothing unless a subclass has assigned _tag.
            _tag.SetActive(true);
        }

        /// <summary>
        /// 隐藏标签
        /// </summary>
        protected virtual void HideTag()
        {
            if (_tag == null)
            {
                return;
            }

            // Does nothing unless a subclass has assigned _tag.
            _tag.SetActive(false);
        }

        /// <summary>
        /// 放置精灵
        /// </summary>
        public virtual void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            // The base version only logs the placement; the position state is for overrides.
            Log.Info($"{toolName} 放置精灵了{sprite.transform.name}！");
        }

        /// <summary>
        /// 检测当前家具是否应该弹出解锁（父类特指小红花解锁）
        /// </summary>
        public void CheckFurnitureIsCanUnlock()
        {
            // Unlocked furniture returns early. Locked furniture goes on to CheckFlowerUnlock,
            // which only acts for flower-unlock types.
            if (!_isLock)
            {
                return;
            }

            CheckFlowerUnlock();
        }

        /// <summary>
        /// 强制移除附近的精灵
        /// </summary>
        public virtual void ForceRemoveSprite(string spriteParentName)
        {
        }

        /// <summary>
        /// 让附近的精灵恢复点击状态
        /// </summary>
        public virtual void RevertSpriteByDrag(string spriteParentName)
        {
        }

        /// <summary>
        /// 设置是否可交互
        /// </summary>
        public virtual void SetIsCanInteractive(bool isCanInteractive)
        {
            // Also shows or hides the default-state interactive object, so pointer hits follow the
            // permission flag.
            _isCanInteractive = isCanInteractive;
            if (_normalCheckObj != null)
            {
                _normalCheckObj.SetActive(isCanInteractive);
            }
        }

        /// <summary>
        /// 播放幼小衔接/测试塔出现特效
        /// </summary>
        protected void ShowNewEffect(Vector3 pos, float localScale = 2f)
        {
            // The proxy returns -1 when it has no effect to show, and then no hide timer is
            // scheduled.
            var index = HouseProxy.ShowNewUnlockEffect(pos, localScale);
            // 可能没有这个粒子 返回了-1
            if (index == -1)
            {
                return;
            }

            // The effect is hidden by index after 1.5 s through the scene's timer.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                () => { HouseProxy.HideNewUnlockEffect(index); }, 1.5f);
        }

        /// <summary>
        /// 新解锁家具模型、标签出现动画
        /// </summary>
        public virtual float ShowNew()
        {
            return 0;
        }

        /// <summary>
        /// 设置物体状态
        /// </summary>
        protected void SetNewState()
        {
            // Starts SetNormalState without awaiting it, then activates the whole object, which
            // may have been hidden by a gift or tower state.
            SetNormalState();
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 读取道具名
        /// </summary>
        /// <returns></returns>
        public float ReadToolName()
        {
            // Plays the tool's name reading and returns the float the proxy gives back.
            return AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                .ReadToolName(toolName, HlBuildingType.精灵之家);
        }

        /// <summary>
        /// 仅供引导使用的道具位置
        /// </summary>
        public virtual Vector3 GetFurniturePos()
        {
            // Base furniture reports its own transform position; subclasses can override it to
            // point elsewhere.
            return transform.position;
        }
    }
}
