/*
 * Sets up and drives one park furniture object in the homeland scene. InitFurniture reads the
 * tool's acquisition type from TableDataProxy and picks one of three outcomes: a flower-priced
 * locked state with a price tag tinted white or grey, a hidden object, or the normal visible
 * state. Pointer down/up handlers, registered through SetInteractiveState, drive an
 * HlParkInputControl named after toolName and tween the object back to its original scale on
 * release. A tag object can speak its name while a coroutine jiggles each tag child in turn.
 * SetToolName must run before InitFurniture and any input, because it sets toolName and creates
 * _inputControl.
 */
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 遥控-公园家具基础Widget  所有家具逻辑封装再此文件
    /// </summary>
    public class HlParkBuildingBaseWidget : BaseWidget
    {
        /// <summary>
        /// Set from transform.name by SetToolName; used as the key for table lookups, the input
        /// control name and the voice lines.
        /// </summary>
        public string toolName;
        /// <summary>
        /// Filled in InitFurniture; it picks the init branch and limits the flower checks to 小红花解锁
        /// tools.
        /// </summary>
        protected ToolGetType _toolGetType;
        protected bool _isNewGet;
        /// <summary>
        /// Set true by PlayFlowerEnough and cleared by ReduceFlowerCallBack; while it is true,
        /// CheckFlowerIsEnough leaves the tint unchanged.
        /// </summary>
        protected bool _isShowingFlowerUnlock;
        /// <summary>
        /// Not assigned in this class; every tag method returns early while it is null.
        /// </summary>
        protected GameObject _tag;
        /// <summary>
        /// Found lazily by GetMissionTipPos and cached after the first lookup.
        /// </summary>
        protected Transform _misstionTipPoint;
        /// <summary>
        /// Activated and deactivated together with the interactive flag in SetIsCanInteractive.
        /// </summary>
        protected GameObject _normalCheckObj;
        /// <summary>
        /// Starts locked until InitFurniture assigns the real state.
        /// </summary>
        protected bool _isLock = true;
        /// <summary>
        /// Screen position of the last pointer down, compared against later positions by
        /// CheckIsIgnoreClick.
        /// </summary>
        protected Vector3 _downPos;
        protected ParkAreaType _parkAreaType;
        /// <summary>
        /// Captured in InitFurniture; pointer up and forced end tween back to this scale.
        /// </summary>
        protected Vector3 _oriScale;
        protected List<string> _newShowUnlockTool;
        protected List<string> _unlockTool;
        /// <summary>
        /// Both this flag and _isCanClick must be true for CheckIsCanInteractive to pass.
        /// </summary>
        protected bool _isCanInteractive = false;
        protected bool _isCanClick = false;
        protected bool _isClicking = false;//首个手指在模型上按下状态
        /// <summary>
        /// The exact handler objects are kept so RemoveInteractiveState can unregister them; both
        /// are null when nothing is registered.
        /// </summary>
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;
        /// <summary>
        /// Created on demand by SetFlowerState; the flower price checks read its price, so
        /// SetFlowerState must have run first.
        /// </summary>
        protected HLFlowerTagBaseWight _flowerTagBaseWight;
        /// <summary>
        /// Not assigned in this class; only exposed through CheckBoxCollider.
        /// </summary>
        protected BoxCollider _checkBoxCollider;//检查碰撞箱

        protected HlParkBuildingBaseWidget(Transform transform) : base(transform)
        {
        }

        // 家具当前状态信息
        public bool IsLock { get { return _isLock; } }
        public bool IsNewGet { get { return _isNewGet; } }

        private HlParkProxy _parkProxy;
        /// <summary>
        /// Resolved by name from the facade on first access and then cached.
        /// </summary>
        public HlParkProxy ParkProxy
        {
            get
            {
                if (_parkProxy == null)
                {
                    _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
                }
                return _parkProxy;
            }
        }

        private GameProxy _gameProxy;
        /// <summary>
        /// Same lazy, cached lookup as ParkProxy, for the GameProxy.
        /// </summary>
        public GameProxy HlGameProxy
        {
            get
            {
                if (_gameProxy == null)
                {
                    _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                }
                return _gameProxy;
            }
        }

        public ParkAreaType ParkAreaType { get { return _parkAreaType; } }//工具区域
        public BoxCollider CheckBoxCollider { get { return _checkBoxCollider; } }//碰撞检查轮廓


        protected HlParkInputControl _inputControl;
        /// <summary>
        /// Only the force-end callback is registered, and the other input callbacks are null, so
        /// the input control can cancel a press through ForceEndInputCallback.
        /// </summary>
        public void SetToolName() { toolName = transform.name; _inputControl = new HlParkInputControl(); _inputControl.SetInputCallback(toolName, null, null, null, ForceEndInputCallback); }
        protected int _hasGetChangeTool = 0;//0  未获取 1获取为旧  2最新解锁配置
        public int HasGetChangeTool { get { return _hasGetChangeTool; } }
        /// <summary>
        /// Reads compareName's membership in the two lists. Not in changeUnlockTool gives 0, in
        /// both lists gives 2, and only in changeUnlockTool gives 1. For example, with
        /// changeUnlockTool {A, B} and newChangeUnlockTool {B}: B gives 2, A gives 1, C gives 0.
        /// </summary>
        public virtual void SetChangeToolData(List<string> newChangeUnlockTool, List<string> changeUnlockTool, string compareName = "")
        {
            // 旧
            if (changeUnlockTool.Contains(compareName))
            {
                // 新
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
        /// Invoked by the input control when input is cut off. It does the same work as ClickUp, so
        /// a press can never be left half-scaled.
        /// </summary>
        protected virtual void ForceEndInputCallback()
        {
            _inputControl.EndInput();
            _isClicking = false;
            // Stops any running press tween on the transform first, so it cannot override the
            // restore tween.
            transform.DOKill();//取消点击的动作
            // 0.25f / 2 is a 0.125 second linear restore; SetLink ends the tween together with the
            // GameObject.
            transform.DOScale(_oriScale, 0.25f / 2).SetEase(Ease.Linear).SetLink(gameObject);
        }
        #region 家具核心逻辑函数

        /// <summary>
        /// 公园物体初始化入口（根据解锁状态）
        /// </summary>
        public virtual async UniTask InitFurniture(ParkAreaType parkAreaType, bool isLock, bool isNewGet = false)
        {
            // Taken before any state change, so every later restore goes back to the scale the
            // object had at init.
            _oriScale = transform.localScale;
            _parkAreaType = parkAreaType;
            _toolGetType = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ParkToolGetType(toolName);
            _isLock = isLock;
            _isNewGet = isNewGet;
            XPI.Log.Info($"初始化家具：{toolName}{_toolGetType}  _isNewGet:{_isNewGet}  _isLock:{_isLock}");
            // Only the 小红花解锁 and 默认解锁 branches can change _isLock; the other branches only decide
            // visibility.
            switch (_toolGetType)
            {
                case ToolGetType.小红花解锁:
                    // A tool the table marks as repeat-unlockable is forced back to locked,
                    // whatever the isLock argument says.
                    if (AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ParkToolIsUnlockRepeat(toolName))
                    {
                        _isLock = true;
                    }
                    // Tests the field, which may have been overridden just above, while the other
                    // branches test the isLock argument.
                    if (_isLock)//是否锁定
                    {
                        XPI.Log.Info($"{toolName}为小红花解锁 设定未解锁状态");
                        // SuppressCancellationThrow turns a cancelled state setup into a result
                        // instead of an exception, so init still finishes.
                        await SetFlowerState(GetFurniturePrice()).SuppressCancellationThrow();
                    }
                    else
                    {
                        await SetNormalState().SuppressCancellationThrow();
                    }
                    break;
                case ToolGetType.礼物盒解锁:
                    //破损的公园物件及中国结
                    if (isLock)
                    {
                        XPI.Log.Info($"{toolName}为礼物盒解锁 设定未解锁状态");
                        // A locked gift-box item stays inactive.
                        gameObject.SetActive(false);
                    }
                    else if (isNewGet)
                    {
                        // A newly obtained item also starts inactive, and this method does not
                        // reactivate it; SetNewState can.
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        await SetNormalState().SuppressCancellationThrow();
                    }
                    break;
                case ToolGetType.测试解锁://测试解锁
                    if (isLock)//是否锁定
                    {
                        XPI.Log.Info($"{toolName}为测试解锁 直接隐藏");
                        gameObject.SetActive(false);
                    }
                    else if (isNewGet)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        await SetNormalState().SuppressCancellationThrow();
                    }
                    break;
                case ToolGetType.默认解锁:
                    // A default-unlock tool is always treated as unlocked, whatever the argument
                    // says.
                    _isLock = false;
                    await SetNormalState().SuppressCancellationThrow();
                    break;
                // All other types follow the same pattern as 测试解锁: locked or new stays hidden,
                // otherwise normal.
                default://解锁家具只负责生成时判断
                    if (isLock)//是否锁定
                    {
                        XPI.Log.Info($"{toolName}为挑战塔解锁 直接隐藏");
                        gameObject.SetActive(false);
                    }
                    else if (isNewGet)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        await SetNormalState().SuppressCancellationThrow();
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes a running tag-voice coroutine so it cannot keep animating children after
        /// disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_tagVoiceCoroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_tagVoiceCoroutineID);
                _tagVoiceCoroutineID = null;
            }
        }
        /// <summary>
        /// 获取任务气泡显示点位
        /// </summary>
        public Vector3 GetMissionTipPos()
        {
            if (_misstionTipPoint == null)
            {
                // Looks up the child by its name once; later calls reuse the cached transform.
                _misstionTipPoint = BaseView.FindObject("任务提示点位", transform).transform;
            }
            return _misstionTipPoint.position;
        }
        /// <summary>
        /// 注册交互回调
        /// </summary>
        public void SetInteractiveState(GameObject interactiveObj)
        {
            // Creates new handler objects on every call, and only the latest pair is kept, so call
            // RemoveInteractiveState before registering again.
            _clickDownData = new UGUIEventHandleData(UGUIEventName.OnPointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.OnPointerUp, ClickUp);
            interactiveObj.HandleUGUIEvent(_clickDownData);
            interactiveObj.HandleUGUIEvent(_clickUpData);
        }
        /// <summary>
        /// 移除交互回调
        /// </summary>
        public void RemoveInteractiveState(GameObject interactiveObj)
        {
            // Returns early when nothing is registered or the object is gone; because the fields
            // are cleared afterwards, a repeated call also returns here.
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
        /// Fails when either flag is off. When the park already has its maximum number of inputs,
        /// it passes only if this widget's input name is among the tracked inputs.
        /// </summary>
        protected bool CheckIsCanInteractive()
        {
            if (!_isCanClick || !_isCanInteractive)
            {
                XPI.Log.Info($"{transform.name}  _isCanClick{_isCanClick} _isCanInteractive：{_isCanInteractive}  ", Color.magenta);
                return false;
            }

            //当前场景输入超过两个手指
            if (ParkProxy.CheckIsMaxInput())
            {
                //判断当前输入是否是对象
                if (!ParkProxy.CheckIsContainTargetInput(_inputControl.InputName))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 通过小红花解锁的  允许可以交互情况下  点击设计（同颜色树）
        /// </summary>
        public void SetIsCanClick(bool isCanClick) { _isCanClick = isCanClick; }
        /// <summary>
        /// 交互回调
        /// </summary>
        protected virtual void ClickDown(PointerEventData data)
        {
            // Stored so that a release or move can be measured against it.
            _downPos = data.position;
            // Passes the press position and transform to the input control, which is keyed by
            // toolName.
            _inputControl.StartInput(transform, true, _downPos);
            _isClicking = true;
        }
        /// <summary>
        /// Ends input and restores scale exactly as the forced end does.
        /// </summary>
        protected virtual void ClickUp(PointerEventData data)
        {
            _inputControl.EndInput();
            _isClicking = false;
            transform.DOKill();//取消点击的动作
            transform.DOScale(_oriScale, 0.25f / 2).SetEase(Ease.Linear).SetLink(gameObject);
        }
        #region 小红花解锁逻辑

        //花朵解锁
        protected void CheckFlowerUnlock(bool isPlayNotEnoughVoice = true)
        {

            // Only flower-unlock tools take part in the flower purchase check.
            if (_toolGetType != ToolGetType.小红花解锁) return;
            // The price comes from the tag widget, so this needs SetFlowerState to have created
            // it.
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_flowerTagBaseWight.price))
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
        /// <summary>
        /// Shakes the price bar and has HomelandProxy play the not-enough-flowers prompt.
        /// </summary>
        protected virtual void PlayFlowerNotEnough(bool isPlayNotEnoughVoice)
        {
            _flowerTagBaseWight.ShakeFlowerBar();
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadFlowerNotEnoughTool(true);
        }
        /// <summary>
        /// 校验是否忽略点击
        /// </summary>
        /// <param name="currentPos"></param>
        /// <returns></returns>
        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            // The threshold is 30 units of screen distance. A press at (100,100) and release at
            // (120,120) is about 28.3 apart and counts as a click; (100,140) is 40 apart and is
            // ignored.
            if (Vector3.Distance(currentPos, _downPos) > 30f)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取家具花价格
        /// </summary>
        /// <returns></returns>
        protected int GetFurniturePrice()
        {
            // Reads the flower price for this tool from the table data.
            return AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ParkToolGetPrice(toolName);
        }
        #endregion
        /// <summary>
        /// 数据信息缓存
        /// </summary>
        /// <param name="unlockTool"></param>
        public virtual void SetUnlockToolData(List<string> newShowUnlickTool, List<string> unlockTool)
        {
            _newShowUnlockTool = newShowUnlickTool;
            _unlockTool = unlockTool;
        }
        /// <summary>
        /// 显示操作和效果
        /// </summary>
        public async virtual UniTask SetNormalState()
        {
            // Awaiting an already completed task keeps the async signature that subclass overrides
            // use; the dispose check then prevents touching a destroyed object.
            await UniTask.CompletedTask.SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            gameObject.SetActive(true);
        }
        /// <summary>
        /// 领取改变
        /// </summary>
        public async virtual UniTask SetTowerGiftState()
        {
            await UniTask.CompletedTask.SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            // The base version only hides the object.
            gameObject.SetActive(false);
        }
        public async virtual UniTask SetFlowerState(int price)//花朵锁定状态
        {
            await UniTask.CompletedTask.SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            // The tag widget is built once. Later calls reuse it and do not apply a new price
            // argument.
            if (_flowerTagBaseWight == null)
            {
                var priceBarObj = BaseView.FindObject("道具价格标签", transform).transform;
                TMP_Text priceText = BaseView.FindObject("道具价格标签/Text (TMP)", transform).GetComponent<TMP_Text>();
                _flowerTagBaseWight = AddWidget<HLFlowerTagBaseWight>(priceBarObj);
                _flowerTagBaseWight.InitFlowerBar(priceBarObj, priceText, price);
                // Hooks the spend callback so ReduceFlowerCallBack can clear the unlock-showing
                // flag.
                _flowerTagBaseWight.reduceCallBack = ReduceFlowerCallBack;
            }

            _flowerTagBaseWight.ShowFlowerBarWithoutScale();
            // Shows the bar first, then applies the tint for the current flower count.
            CheckFlowerIsEnough();
        }
        /// <summary>
        /// 消耗花朵执行回调
        /// </summary>
        protected virtual void ReduceFlowerCallBack()
        {
            _isShowingFlowerUnlock = false;
        }
        //当前状态: 1→花可以解锁  2 →显示的是灰色的
        protected int _currentState = 0;
        /// <summary>
        /// 当前锁定状态
        /// </summary>
        public int CurrentFlowerLockState { get { return _currentState; } }
        /// <summary>
        /// _currentState caches the last tint (1 white, 2 grey), so repeated calls skip reapplying
        /// the same color; its initial 0 means the first call always applies one.
        /// </summary>
        public virtual void CheckFlowerIsEnough()
        {
            if (_isShowingFlowerUnlock)
            {
                return;
            }
            if (_isLock && _toolGetType == ToolGetType.小红花解锁)
            {
                if (HlGameProxy.HlCheckFlowerIsEnough(_flowerTagBaseWight.price))
                {
                    if (_currentState == 1) return;
                    _currentState = 1;
                    SetNormalColor();
                }
                else
                {
                    if (_currentState == 2) return;
                    _currentState = 2;
                    SetGreyColor();
                }
            }
        }
        /// <summary>
        /// 恢复正常颜色
        /// </summary>
        public virtual void SetNormalColor()
        {
            ChangeColor(Color.white);
        }
        /// <summary>
        /// 设置为灰色
        /// </summary>
        public virtual void SetGreyColor()
        {
            // Grey is 0.6 on each RGB channel with full alpha.
            ChangeColor(new Color(0.6f, 0.6f, 0.6f, 1));//灰色
        }
        /// <summary>
        /// 颜色修改
        /// </summary>
        /// <param name="color"></param>
        protected virtual void ChangeColor(Color color)
        {
            // A MaterialPropertyBlock overrides "_Color" per renderer without changing the shared
            // material.
            MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
            propertyBlock.SetColor("_Color", color);
            //卡和价格标签
            if (_tag != null)
            {
                // While a tag exists, every MeshRenderer under the child named "标签" is recolored,
                // found by name on each call.
                MeshRenderer[] meshRenderers = BaseView.FindObject("标签", transform).GetComponentsInChildren<MeshRenderer>();
                foreach (var meshRenderer in meshRenderers)
                {
                    meshRenderer.SetPropertyBlock(propertyBlock);
                }
            }
            //获取方式状态下 价格成为文字
            MeshRenderer priceTagImag = BaseView.FindObject("道具价格标签", transform).GetComponent<MeshRenderer>();
            // The price tag renderer is recolored on every call, whether or not a tag exists.
            priceTagImag.SetPropertyBlock(propertyBlock);
        }
        /// <summary>
        /// 取消可交互状态
        /// </summary>
        protected void SetUnInteractive()
        {
            // Only widgets that built a flower tag are affected; the collider is destroyed
            // immediately, then the pointer handlers are removed.
            if (_flowerTagBaseWight != null)
            {
                UnityEngine.Object.DestroyImmediate(gameObject.GetComponent<BoxCollider>());//先删除碰撞体 再移除事件
                RemoveInteractiveState(gameObject);
            }
        }
        #endregion
        #region 道具标签相关

        public void AddTagInteractive()
        {
            if (_tag == null) return;
            // Clicking the tag goes through OnClickTagCallback to ReadTag.
            _tag.OnClick(() => { OnClickTagCallback(); });
        }
        private void OnClickTagCallback()
        {
            ReadTag();
        }
        /// <summary>
        /// 播放标签名
        /// </summary>
        /// <returns></returns>
        protected bool ReadTag()
        {
            // Ignores a new request while the previous voice animation runs and reports false.
            if (_isInTagVoice)
            {
                return false;
            }
            // The returned voice length paces the per-character animation.
            float voiceTime = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolTagName(toolName, HlBuildingType.公园, false);//家具中包含
            string tagStr = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetToolTagName(toolName, HlBuildingType.公园, false);//家具中包含
            XPI.Log.Info("读标签名：" + toolName + "  读取表格名：" + tagStr);
            _isInTagVoice = true;
            // The coroutine runs on the current scene, and its ID is kept so OnDispose can remove
            // it.
            _tagVoiceCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayTagVoice(voiceTime, tagStr.Length));
            return true;
        }
        private ILRSCoroutine.CoroutineID _tagVoiceCoroutineID;
        private bool _isInTagVoice;
        private TransformSimpleAnimation[] _transformSimpleAnimation;
        /// <summary>
        /// Builds one animation wrapper per tag child on the first run, then plays them in order at
        /// equal intervals. For example, voiceTime 1.5 with a 3-character tag gives an interval of
        /// 0.5 s, so the children jiggle at 0, 0.5 and 1.0 s, and the busy flag clears after 1.5 s.
        /// </summary>
        private IEnumerator PlayTagVoice(float voiceTime, int tagLength)
        {
            if (_transformSimpleAnimation == null)
            {
                _transformSimpleAnimation = new TransformSimpleAnimation[tagLength];
                for (int i = 0; i < tagLength; i++)
                {
                    // Child i of the tag matches character i of the tag string, so the tag needs
                    // at least tagLength children.
                    _transformSimpleAnimation[i] = AddWidget(new TransformSimpleAnimation(_tag.transform.GetChild(i)));
                }
            }

            float interval = voiceTime / tagLength;
            for (int i = 0; i < tagLength; i++)
            {
                _transformSimpleAnimation[i].Play(SimpleAnimationType.果冻效果, null);
                yield return Coro.Wait(interval);
            }
            _isInTagVoice = false;
        }
        public virtual void ShowTag()
        {
            if (_tag == null)
            {
                return;
            }
            _tag.SetActive(true);
        }
        public virtual void HideTag()
        {
            if (_tag == null)
            {
                return;
            }
            _tag.SetActive(false);
        }
        /// <summary>
        /// The base version only logs the placement.
        /// </summary>
        public virtual void PutSprite(HlParkSpriteWidget sprite, int posState)
        {
            XPI.Log.Info(toolName + " 放置精灵了" + sprite.transform.name + "！");
        }
        /// <summary>
        /// 强制移除精灵  
        /// </summary>
        /// <param name="spriteParentName"></param>
        public virtual void ForceRemvoeSprite(string spriteParentName)
        {
        }

        /// <summary>
        /// 拖动精灵时 恢复状态
        /// </summary>
        /// <param name="spriteParentName"></param>
        public virtual void RevertSpriteByDrag(string spriteParentName)
        {
        }
        /// <summary>
        /// Also shows or hides the check object to match the flag.
        /// </summary>
        public virtual void SetIsCanInteractive(bool isCanInteractive)
        {
            XPI.Log.Info($"{toolName} 设置是否可交互:{isCanInteractive}");
            _isCanInteractive = isCanInteractive;
            if (_normalCheckObj != null)
            {
                _normalCheckObj.SetActive(isCanInteractive);
            }
        }
        /// <summary>
        /// The effect slot index returned by ParkProxy is captured, so the 1.5 second scene timeout
        /// hides that same effect.
        /// </summary>
        protected void ShowNewEffect(Vector3 pos, float localScale)
        {
            int index = ParkProxy.ShowNewUnlockEffect(pos, localScale);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                ParkProxy.HideNewUnlockEffect(index);
            }, 1.5f, true);
        }
        /// <summary>
        /// Clears obstacles around the object's own position; the base version returns 0.
        /// </summary>
        public virtual float ShowNew()
        {
            CheckPutPosIsExsitObstacle(transform.position);
            return 0;
        }
        /// <summary>
        /// 半径范围内的障碍物移除
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="radius"></param>
        public virtual void CheckPutPosIsExsitObstacle(Vector3 pos, float radius = 0.8f)
        {
            // The sphere uses radius 0.8 by default.
            Collider[] cols = Physics.OverlapSphere(pos, radius);
            if (cols == null || cols.Length < 1)
            {
                return;
            }
            // Walks the hits backwards while obstacles are deactivated and queued for destruction.
            for (int i = cols.Length - 1; i >= 0; i--)
            {
                // Skips a collider whose transform is this widget's own.
                if (!cols[i].transform.Equals(transform))
                {
                    XPI.Log.Info($"=={transform.name}半径为{radius}内的物体：{cols[i].transform.name}=====", Color.red);
                    // Only objects whose name contains "Obstacle" are removed: hidden at once,
                    // dropped from the fishing widget's items, then destroyed after one second.
                    if (cols[i].transform.name.Contains("Obstacle"))
                    {
                        cols[i].gameObject.SetActive(false);
                        ParkProxy.normalFishingWidget.RemoveFishingItem(cols[i].gameObject);
                        UnityEngine.Object.Destroy(cols[i].gameObject.gameObject, 1);
                    }
                }
            }
        }
        #endregion

        protected void SetNewState()
        {
            // SetNormalState is started without awaiting it, and the next line activates the
            // object right away rather than after the async work.
            SetNormalState();
            gameObject.SetActive(true);
        }
        protected void ReadToolName()
        {
            // Plays the voice line for this tool's name under the park building type.
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolName(toolName, HlBuildingType.公园, false);
        }
    }
}
