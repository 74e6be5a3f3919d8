/*
 * Runs a bathtub piece of furniture in the home scene. It builds the cleaning cabinet, the sprayer
 * and six small tool widgets, seats up to two sprites on fixed anchor points, tints its own copy
 * of the water material for each wash effect, and runs a one-time drag guide. InitFurniture must
 * run before SetNormalState or SetGiftState, because those use the cabinet and sprayer it creates.
 * SetNormalState fills the seat, fall-point and water fields that PutSprite, ChangeWater and the
 * guide read. The cabinet reports its auto tasks through two callbacks that keep a map from sprite
 * name to task names, and seating over a sprite or dragging one off hands that sprite's list back
 * to the cabinet.
 */
using System.Collections.Generic;
using XPI;
using XPI.Impl;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    //洗澡区浴缸
    public class HlHouseBathTubWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Widgets for children 0-2 of "正常/小道具". This stays null until InitTools runs, which is why
        /// CheckFlowerIsEnough and SetIsCanInteractive test it.
        /// </summary>
        private HlHouseBathInteractiveToolWidget[] _interactiveToolWidgets;
        /// <summary>
        /// Widgets for the children after the first three, created in the same InitTools loop.
        /// </summary>
        private HlHouseBathWashToolWidget[] _washToolWidgets;
        private HlHouseBathCabinetWidget _bathCabinetWidget;
        private HlHouseBathSprayerWidget _sprayerWidget;
        private HomelandProxy _homelandProxy;
        /// <summary>
        /// Set at the start of InitTools, so later SetNormalState calls only refresh the cabinet
        /// and re-enable dragging instead of building the tools again.
        /// </summary>
        private bool _hasInitTools = false;

        #region 自动落下相关
        /// <summary>
        /// The two seat detection objects, switched together by SetSitBoxcollider. This is null
        /// until the first normal-state setup.
        /// </summary>
        private GameObject[] _sitBoxcollider;
        /// <summary>
        /// Seat anchors indexed like posState in PutSprite. A seat is occupied when its anchor has
        /// a child, and that child's name is the sprite key used in _spriteAutoDic.
        /// </summary>
        private Transform[] _spriteSitParent;
        /// <summary>
        /// Per seat, the position a displaced sprite is sent to and where its tool tip is placed.
        /// </summary>
        private Transform[] _spriteFallPoint;
        /// <summary>
        /// Occupied seats. It goes up only when PutSprite fills an empty anchor and goes down when
        /// a drag removes a seated sprite.
        /// </summary>
        private int _currentSitCount = 0;
        private MeshRenderer _waterMeshRender;
        private Color _normalColor;
        /// <summary>
        /// Tint per wash effect, filled lazily by ChangeWater so each color is built once.
        /// </summary>
        private Dictionary<WashEffectType, Color> _washEffectDic;
        /// <summary>
        /// Read only in InitTools: true selects the path that starts the cabinet tools without
        /// awaiting, and that path clears it.
        /// </summary>
        private bool _isNewUnlock = false;
        private bool _hasWashGuide = false;

        /// <summary>
        /// Maps a sprite name to the cabinet auto-task names registered for it. It is created on
        /// the first registration, and a repeated task name is stored as a separate entry.
        /// </summary>
        private Dictionary<string, List<string>> _spriteAutoDic;
        #endregion

        protected HlHouseBathTubWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Creates and initializes the cabinet and sprayer before awaiting the base init, then
        /// stops if the widget was disposed meanwhile. Only an unlocked tub registers as
        /// tool-mission furniture and gets its seat check collider. The proxy's tub reference and
        /// _homelandProxy are set in both cases.
        /// </summary>
        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            _tag = FindObject("标签", transform);
            HouseProxy.PreLoadWashEffect();
            _bathCabinetWidget = AddWidget<HlHouseBathCabinetWidget>(FindObject("清洁用品柜", transform).transform);
            // These callbacks let the cabinet add and drop auto tasks per sprite in
            // _spriteAutoDic.
            _bathCabinetWidget.InitBathCabinetData(newShowUnlockTool, unlockTool, RegisterAutoCallback,RemoveAutoCallback);
            _sprayerWidget = AddWidget<HlHouseBathSprayerWidget>(FindObject("正常/花洒/花洒头", transform).transform);
            _sprayerWidget.InitSprayerData();
            // SuppressCancellationThrow turns cancellation into a result instead of an exception,
            // so the IsDisposed check that follows is what stops a torn-down widget.
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            if (IsDisposed) return;
            if (!_isLock)
            {
                AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").AddToolMissionFurniture(this);
                _checkBoxCollider = FindObject($"正常/检测区/坐检测区_洗澡区_家具_浴缸_0_无进度条", transform).GetComponent<BoxCollider>();
            }

            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").bashTubWidget = this;
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
        }

        /// <summary>
        /// Appends tName to spriteName's list, creating the map and the list when absent. For
        /// example, ("a","S1") then ("b","S1") leaves S1 → [a, b].
        /// </summary>
        private void RegisterAutoCallback(string tName,string spriteName)
        {
            if (_spriteAutoDic == null)
            {
                _spriteAutoDic = new Dictionary<string, List<string>>();
            }

            if (!_spriteAutoDic.ContainsKey(spriteName))
            {
                _spriteAutoDic.Add(spriteName, new List<string>());
            }
            _spriteAutoDic[spriteName].Add(tName);
        }

        /// <summary>
        /// Looks only at currently seated sprites, taking each anchor's first child. It removes the
        /// first matching tName from that sprite's list and returns on the first hit.
        /// </summary>
        private void RemoveAutoCallback(string tName)
        {
            bool hasFind = false;
            for (int i = 0; i < _spriteSitParent.Length; i++)
            {
                if (_spriteSitParent[i].childCount > 0)
                {
                    var name = _spriteSitParent[i].GetChild(0).transform.name;
                    if (_spriteAutoDic.ContainsKey(name))
                    {
                        for (int j = 0; j < _spriteAutoDic[name].Count; j++)
                        {
                            if (_spriteAutoDic[name][j] == tName)
                            {
                                hasFind = true;
                                _spriteAutoDic[name].RemoveAt(j);
                                break;
                            }
                        }

                        if (hasFind)
                        {
                            return;
                        }
                    }
                }
            }
            
            // Reached only when no seated sprite's list held tName, so nothing was removed.
            Log.Info("tName还有残留 检查一下",Color.red);
        }

        /// <summary>
        /// Passes spriteName's whole task list to the cabinet to force-stop. It does nothing when
        /// nothing was registered, and the map entry itself is not removed here.
        /// </summary>
        private void ForceRemoveAuto(string spriteName)
        {
            if (_spriteAutoDic == null || !_spriteAutoDic.ContainsKey(spriteName))
            {
                return;
            }
            _bathCabinetWidget.ForceRemoveAuto(_spriteAutoDic[spriteName]);
        }

        /// <summary>
        /// Press feedback only when interaction is allowed. DOKill stops a running scale tween so
        /// repeated presses don't stack, the scale goes to 1.1 × _oriScale over 0.125 s, and
        /// SetLink kills the tween if the object is destroyed.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            base.ClickDown(data);
            transform.DOKill();
            transform.DOScale(_oriScale * 1.1f, 0.125f).SetLink(gameObject);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
        }

        protected override void ClickUp(PointerEventData data)
        {
            // Returns early unless opb is set; otherwise it runs the base release and then
            // CheckIsIgnoreClick with the pointer position.
            if (!opb)
            {
                return;
            }
            base.ClickUp(data);
            CheckIsIgnoreClick(data.position);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveInteractiveState(gameObject);
        }

        /// <summary>
        /// The first setup, gated by IsNeedInitNormal, looks up the seats, fall points and water
        /// renderer and shows the sprayer. After the base normal state it either builds the tools
        /// on the first call or only refreshes them, then rechecks prices.
        /// </summary>
        public override async UniTask SetNormalState()
        {
            if (IsNeedInitNormal())
            {
                _tag.transform.localPosition = new Vector3(0.192f, 1.253f, -0.747f);
                _normalCheckObj = FindObject("正常/检测区", transform);
                AddTagInteractive();
                _sitBoxcollider = new GameObject[2];
                _sitBoxcollider[0] = FindObject("正常/检测区/坐检测区_洗澡区_家具_浴缸_0_无进度条", transform);
                _sitBoxcollider[1] = FindObject("正常/检测区/坐检测区_洗澡区_家具_浴缸_1_无进度条", transform);

                _sprayerWidget.transform.parent.gameObject.SetActive(true);
                _spriteSitParent = new Transform[2];
                _spriteSitParent[0] = FindObject("正常/洗澡区_家具_浴缸|精灵点位_0", transform).transform;
                _spriteSitParent[1] = FindObject("正常/洗澡区_家具_浴缸|精灵点位_1", transform).transform;

                _spriteFallPoint = new Transform[2];
                _spriteFallPoint[0] = FindObject("正常/洗澡区_家具_浴缸_落地点位_0", transform).transform;
                _spriteFallPoint[1] = FindObject("正常/洗澡区_家具_浴缸_落地点位_1", transform).transform;

                _waterMeshRender = FindObject("正常/汉字主版本-精灵之家-洗澡区-水", transform).GetComponent<MeshRenderer>();
                _waterMeshRender.gameObject.SetActive(true);

                // Replaces the shared material with a copy, so the color tweens in SetColor change
                // only this tub's water.
                _waterMeshRender.material = new Material(_waterMeshRender.material);
                _waterMeshRender.material.name = "NewWaterMaterial";
                _washEffectDic = new Dictionary<WashEffectType, Color>();
                // Base water tint that ResetWater tweens back to.
                _normalColor = new Color(0.396f, 0.910f, 0.992f);
            }
            await base.SetNormalState().SuppressCancellationThrow();
            if (IsDisposed) return;
            if (_hasInitTools)
            {
                SetIsToolCanDrag(true);
                await _bathCabinetWidget.SetNormalState().SuppressCancellationThrow();
            }
            else { 
                await InitTools().SuppressCancellationThrow(); 
            }
            if (IsDisposed) return;
            // Updates affordability on the cabinet and on every tool once they exist.
            CheckFlowerIsEnough();
        }

        /// <summary>
        /// Builds the tools in gift state only for an unlocked tub. Because InitTools sets
        /// _hasInitTools, a later SetNormalState takes the refresh path.
        /// </summary>
        protected override async UniTask SetGiftState()
        {
            await base.SetGiftState().SuppressCancellationThrow();
            if (!_isLock)
            {
                await InitTools().SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// Marks the tools as built, refreshes and initializes the cabinet tools, then creates the
        /// six small tool widgets in enum order.
        /// </summary>
        private async UniTask InitTools()
        {
            _hasInitTools = true;
            await _bathCabinetWidget.SetNormalState().SuppressCancellationThrow();
			TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            // The usual path awaits the cabinet tool init. The one-shot new-unlock path starts it
            // without awaiting, immediately auto-shows the wash tool and clears the flag.
            if (!_isNewUnlock)
            {
                await _bathCabinetWidget.InitTools(true, _isLock, _isNewGet).SuppressCancellationThrow();
                if (IsDisposed) return;
            }
            else
            {
                _isNewUnlock = false;
                _bathCabinetWidget.InitTools(true, _isLock, _isNewGet);
                _bathCabinetWidget.AutoShowWashTool();
            }
            _interactiveToolWidgets = new HlHouseBathInteractiveToolWidget[3];
            _washToolWidgets = new HlHouseBathWashToolWidget[3];
            // Walks the BathLittleToolType values from 洗澡区_反馈道具_飞机 to 洗澡区_洗澡道具_毛巾 in enum order, so
            // they must be contiguous. Indices 0-2 fill _interactiveToolWidgets and indices 3
            // onward fill _washToolWidgets, which also has three slots. Child i of "正常/小道具" must
            // be in the same order as the enum.
            for (int i = 0, toolType = (int)BathLittleToolType.洗澡区_反馈道具_飞机; toolType <= (int)BathLittleToolType.洗澡区_洗澡道具_毛巾; toolType++, i++)
            {
                // Tools whose get type maps to 幼小衔接 are hidden and not new. Tools in _unlockTool
                // are hidden and new only if also in _newShowUnlockTool, and all others are shown.
                // For example, a tool in both lists on a tub that was not just got gives isCanShow
                // false and isNew true.
                bool isCanShow;
                bool isNew = false;
                BathLittleToolType currentType = (BathLittleToolType)toolType;
                HlSpriteHouseTool hlSpriteHouseTool = tableDataProxy.ToolGetHouseTool(currentType.ToString());
                //幼小衔接道具只能通过礼物展示
                if(tableDataProxy.ChangeToolGetType(hlSpriteHouseTool.ToolGetType) == ToolGetType.幼小衔接) {
                    isCanShow = false;
                    isNew = false;
                }
				else if (_unlockTool.Exists(x => x == currentType.ToString()))
                {
                    //表示出现了新的道具解锁
                    isCanShow = false;
                    if (_newShowUnlockTool.Exists(x => x == currentType.ToString()))
                    {
                        isNew = true;
                    }
                    else
                    {
                        isNew = false;
                    }
                }
                else
                {
                    //没有在刚点出的有的情况下
                    isCanShow = true;
                }

                // A newly got tub plays its own new effect in ShowNew, so none of its tools is
                // marked new.
                if (_isNewGet)
                {
                    isNew = false;
                }
                if (i < 3)
                {
                    _interactiveToolWidgets[i] = AddWidget<HlHouseBathInteractiveToolWidget>(FindObject("正常/小道具", transform).transform.GetChild(i));
                    await _interactiveToolWidgets[i].InitToolData(currentType,
						tableDataProxy.ChangeToolGetType(hlSpriteHouseTool.ToolGetType), hlSpriteHouseTool.Price, isCanShow, isNew)
                        .SuppressCancellationThrow();
                }
                else
                {
                    _washToolWidgets[i - 3] = AddWidget<HlHouseBathWashToolWidget>(FindObject("正常/小道具", transform).transform.GetChild(i));
                    await _washToolWidgets[i - 3].InitToolData(currentType, 
						tableDataProxy.ChangeToolGetType(hlSpriteHouseTool.ToolGetType), hlSpriteHouseTool.Price, isCanShow, isNew)
                        .SuppressCancellationThrow();
                }
                // Each await can outlive the widget, so a disposed tub stops before creating the
                // next tool.
                if (IsDisposed) return;
            }
            // Dragging is turned on only after the loop, because SetIsToolCanDrag walks both tool
            // arrays.
            SetIsToolCanDrag(true);
        }

        /// <summary>
        /// Applies one drag flag to the cabinet, every small tool and the sprayer. Both tool arrays
        /// must already be filled by InitTools.
        /// </summary>
        public void SetIsToolCanDrag(bool isCan)
        {
            _bathCabinetWidget.SetToolIsCanDrag(isCan);
            for (int i = 0; i < _interactiveToolWidgets.Length; i++)
            {
                _interactiveToolWidgets[i].SetIsCanDrag(isCan);
            }
            for (int i = 0; i < _washToolWidgets.Length; i++)
            {
                _washToolWidgets[i].SetIsCanDrag(isCan);
            }
            _sprayerWidget.SetIsCanDrag(isCan);
        }

        /// <summary>
        /// The cabinet is always checked. The tool widgets are checked only once the arrays exist,
        /// each against its own Price.
        /// </summary>
        public override void CheckFlowerIsEnough()
        {
            _bathCabinetWidget.CheckFlowerIsEnough();
            if (_interactiveToolWidgets == null) { return; }
            for (int i = 0; i < _interactiveToolWidgets.Length; i++)
            {
                _interactiveToolWidgets[i].CheckFlowerIsEnough(_interactiveToolWidgets[i].Price);
            }
            for (int i = 0; i < _washToolWidgets.Length; i++)
            {
                _washToolWidgets[i].CheckFlowerIsEnough(_washToolWidgets[i].Price);
            }
        }


        /// <summary>
        /// posState picks seat 0 or 1. An empty seat raises the count; an occupied one has its
        /// occupant's auto tasks stopped and is force-reverted to that seat's fall point, leaving
        /// the count unchanged. The new sprite is then parented with a zero local transform.
        /// </summary>
        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01030.ogg", false);
            if (_spriteSitParent[posState].childCount == 0)
            {
                _currentSitCount++;
            }
            else
            {
                ForceRemoveAuto(_spriteSitParent[posState].GetChild(0).name);
                // The old occupant is still the anchor's child here, and its name identifies it
                // for the revert command.
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_force",
                    _spriteSitParent[posState].GetChild(0).name, _spriteFallPoint[posState].position, false); 
            }
            HouseProxy.SetToolTipPosByName(_spriteSitParent[posState].name, _spriteFallPoint[posState].position);
            sprite.transform.SetParent(_spriteSitParent[posState]);
            sprite.transform.localPosition = Vector3.zero;
            sprite.transform.localEulerAngles = Vector3.zero;
            sprite.transform.localScale = Vector3.one;
            sprite.UpdateMouthPos();
            // For example, with two empty seats, the first placement makes the count 1 and starts
            // AutoWash(1), while the second makes it 2 and does not.
            if (_currentSitCount == 1)
            {
                _sprayerWidget.AutoWash(1);
            }
            // When the guide starts, ReadToolName is skipped for this placement.
            if (sprite.MissionFurniture != null && sprite.MissionFurniture.toolName == FurnitureType.洗澡区_家具_浴缸.ToString() && CheckGuide())
            {
                return;
            }
            ReadToolName();
        }
        /// <summary>
        /// Finds the occupied seat whose anchor name matches, lowers the count, drops the sprite
        /// from the proxy's tub list and stops its auto tasks. At most one seat is handled, and
        /// with no match the count stays the same.
        /// </summary>
        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            for (int i = 0; i < _spriteSitParent.Length; i++)
            {
                if (_spriteSitParent[i].childCount != 0&&_spriteSitParent[i].name == spriteParentName)
                {
                    _currentSitCount--;
                    HouseProxy.RemoveCurrentBathTubSprite(_spriteSitParent[i].GetChild(0).name);
                    ForceRemoveAuto(_spriteSitParent[i].GetChild(0).name);
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles the interactive tools (not the wash tools), the cabinet and the sprayer. Seat
        /// colliders are switched only for an unlocked tub.
        /// </summary>
        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            if (_interactiveToolWidgets != null)
            {
                for (int i = 0; i < _interactiveToolWidgets.Length; i++)
                {
                    _interactiveToolWidgets[i].SetIsCanDrag(isCanInteractive);
                }
            }
            _bathCabinetWidget.SetIsCanInteractive(isCanInteractive);
            _sprayerWidget.SetIsCanDrag(isCanInteractive);
            if (!_isLock)
            {
                SetSitBoxcollider(isCanInteractive);
            }
        }

        private void SetSitBoxcollider(bool isShow)
        {
            // No-op before the first normal-state setup has created the seat objects.
            if (_sitBoxcollider == null) { return; }
            for (int i = 0; i < _sitBoxcollider.Length; i++)
            {
                _sitBoxcollider[i].SetActive(isShow);
            }
        }
        /// <summary>
        /// Runs the sprayer once with 1 only while the proxy's auto-spray flag is unset, marking it
        /// complete first so later calls do nothing.
        /// </summary>
        public void AutoSprrayWashInGuide()
        {
            if (!_homelandProxy.HasAutoSpray())
            {
                _homelandProxy.CompleteAutoSpray();
                _sprayerWidget.AutoWash(1);
            }
        }
        public void AutoSprrayWash(float time)
        {
            _sprayerWidget.AutoWash(time);
        }

        /// <summary>
        /// A newly got tub removes its own BoxCollider, plays its effect, schedules SetNewState
        /// after 0.1 s and returns a fixed 0.8. Otherwise it returns one new tool's show time plus
        /// the cabinet's; for example, a new interactive tool at 0.5 and the cabinet at 0.3 give
        /// 0.8.
        /// </summary>
        public override float ShowNew()
        {
            base.ShowNew();
            if (_isNewGet)
            {
                if (gameObject.GetComponent<BoxCollider>() != null)
                {
                    Object.Destroy(gameObject.GetComponent<BoxCollider>());
                }
                ShowNewEffect(transform.position, 2);
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { SetNewState(); }, 0.1f, true);
                return 0.8f;
            }
            float newShowTime = 0f;
            for (int i = 0; i < _interactiveToolWidgets.Length; i++)
            {
                if (_interactiveToolWidgets[i].IsNewGet)
                {
                    newShowTime += _interactiveToolWidgets[i].GetNewShowTime();
                    break;
                }
            }

            // A zero total means no interactive tool was new, so the wash tools are tried. At most
            // one tool's time is ever counted.
            if (newShowTime == 0f)
            {
                for (int i = 0; i < _washToolWidgets.Length; i++)
                {
                    if (_washToolWidgets[i].IsNewGet)
                    {
                        newShowTime += _washToolWidgets[i].GetNewShowTime();
                        break;
                    }
                }
            }

            // The callback is set before ShowNew so the cabinet can trigger ShowAllNew.
            _bathCabinetWidget.SetShowNewCallback(ShowAllNew);
            _bathCabinetWidget.ShowNew();
            return newShowTime + _bathCabinetWidget.GetNewShowTime();
        }
        /// <summary>
        /// Called back by the cabinet; it calls ShowNew on all six small tools, leaving each tool
        /// to act on its own new state.
        /// </summary>
        private void ShowAllNew()
        {
            for (int i = 0; i < _interactiveToolWidgets.Length; i++)
            {
                _interactiveToolWidgets[i].ShowNew();
            }
            for (int i = 0; i < _washToolWidgets.Length; i++)
            {
                _washToolWidgets[i].ShowNew();
            }
        }

        #region 水相关
        /// <summary>
        /// Maps the cabinet tool to a wash effect, caches that effect's color on first use and
        /// tweens the water to it in 0.3 s. Effect types not listed share the fallback tint, and
        /// the flag lets ResetWater know a restore is needed.
        /// </summary>
        public void ChangeWater(BathCabinetToolType toolType)
        {
            _isInChangeColor = true;
            WashEffectType washEffectType = HouseProxy.GenerateWashEffectType(toolType);
            if (!_washEffectDic.ContainsKey(washEffectType))
            {
                switch (washEffectType)
                {
                    case WashEffectType.泡沫特效红:
                        _washEffectDic.Add(washEffectType, new Color(1f, 0.439f, 0.482f));
                        break;
                    case WashEffectType.泡沫特效粉:
                        _washEffectDic.Add(washEffectType, new Color(1f, 0.588f, 0.8f));
                        break;
                    case WashEffectType.泡沫特效白:
                        _washEffectDic.Add(washEffectType, new Color(1f, 1f, 1));
                        break;
                    case WashEffectType.泡沫特效绿:
                        _washEffectDic.Add(washEffectType,new Color(0.475f,1f,0.733f));
                        break;
                    case WashEffectType.泡沫特效黄:
                        _washEffectDic.Add(washEffectType, new Color(1f, 0.996f, 0.345f));
                        break;
                    default:
                        _washEffectDic.Add(washEffectType, new Color(0.933f, 0.655f, 1f));
                        break;
                }
            }
            SetColor(_washEffectDic[washEffectType],0.3f,0);
        }
        /// <summary>
        /// Acts only after ChangeWater; it tweens back to _normalColor over 0.8 s after a 0.1 s
        /// delay.
        /// </summary>
        public void ResetWater()
        {
            if (!_isInChangeColor)
            {
                return;
            }
            _isInChangeColor = false;
            SetColor(_normalColor,0.8f,0.1f);
        }
        private void SetColor(Color color, float time = 0.3f,float delayTime = 0)
        {
            // Killing the material's tweens first means a new color replaces an unfinished one
            // instead of fighting it.
            _waterMeshRender.material.DOKill();
            _waterMeshRender.material.DOColor(color, "_MColor", time).SetDelay(delayTime).SetLink(_waterMeshRender.gameObject);
        }
        #endregion

        #region 引导相关
        private bool _isInChangeColor = false;
        /// <summary>
        /// True from CheckGuide until RemoveCheck. It blocks re-entry and tells RemoveCheck whether
        /// the per-frame handler is registered.
        /// </summary>
        private bool _isInCheckState = false;
        /// <summary>
        /// True while the drag guide UI and voice loop are up.
        /// </summary>
        private bool _hasShowGuide = false;
        private ILRSCoroutine.CoroutineID _loopGuideVoiceCor;
        /// <summary>
        /// Returns false if the guide is done or already pending. Otherwise it masks clicks, ends
        /// input, resets the cabinet panel, locks the camera and moves it toward the sprayer. It
        /// returns true at once, and the per-frame check, guide display and unmasking happen in the
        /// camera's completion callback.
        /// </summary>
        private bool CheckGuide()
        {
            if (_homelandProxy.HasTubWashGuide() || _isInCheckState)
            {
                return false;
            }
            _isInCheckState = true;
            AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
            HouseProxy.ForceEndAllInput();
            _bathCabinetWidget.SetPanelOriPos();
            HouseProxy.HouseCameraWidget.SetIsForceStopMoveCamera(true);
            HouseProxy.HouseCameraWidget.AutoMoveToTaregt(_sprayerWidget.transform.position.x, () =>
            {
                gameObject.HandleUpdateEvent(UpdateCheckGuide);
                // Touches already down when the guide appears set the baseline, so they don't
                // dismiss it.
                _tempCount = Input.touchCount;
                ShowGuide();
                AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
            }, 0.25f);
            return true;
        }
        private int _tempCount = 0;
        /// <summary>
        /// The baseline follows lifted fingers downward, and any touch above it or a camera drag
        /// hides the guide. For example, with one finger down the baseline is 1; lifting it makes
        /// it 0, and a new touch gives 1 &gt; 0, which hides the guide.
        /// </summary>
        private void UpdateCheckGuide()
        {
            if (Sys.Info.IsEditor)
            {
                UpdateCheckInEditor();
                return;
            }
            if (Input.touchCount < _tempCount)
            {
                _tempCount = Input.touchCount;
            }
            if (Input.touchCount > _tempCount||HouseProxy.IsDragCamera)
            {
                HideGuide();
            }
        }
        private void UpdateCheckInEditor()
        {
            // In the editor a left mouse press dismisses the guide, but only once it is shown.
            if (Input.GetMouseButtonDown(0) && _hasShowGuide)
            {
                HideGuide();
            }
        }
        /// <summary>
        /// Draws a drag hint from the cabinet's first tool to half a unit above a seat. Each point
        /// goes world → screen with the main camera, then screen → world with the UI camera. Seat 0
        /// is the target unless it is empty, then seat 1, and a looping voice prompt is started.
        /// </summary>
        private void ShowGuide()
        {
            if (_hasShowGuide) { return; }
            _hasShowGuide = true;
            AppCore.UI.Show(Main.UIs.WndGuide);
            Vector3 startPos = HouseProxy.mainCamera.WorldToScreenPoint(_bathCabinetWidget.GetFirstToolPos());
            startPos = AppCore.UI.UICamera.ScreenToWorldPoint(startPos);
            Vector3 endPos = _spriteSitParent[0].position + Vector3.up * 0.5f;
            if (_spriteSitParent[0].childCount == 0)
            {
                endPos = _spriteSitParent[1].position + Vector3.up * 0.5f;
            }
            endPos = HouseProxy.mainCamera.WorldToScreenPoint(endPos);
            endPos = AppCore.UI.UICamera.ScreenToWorldPoint(endPos);
            AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", startPos, endPos, 1f, false);
            _loopGuideVoiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopGuideVoiceCor("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01222.ogg"));
        }
        private void HideGuide()
        {
            // Unregistering the check and unlocking the camera always happen, even if the guide
            // never appeared.
            RemoveCheck();
            HouseProxy.HouseCameraWidget.SetIsForceStopMoveCamera(false);
            if (!_hasShowGuide) { return; }
            _hasShowGuide = false;
            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
            SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
        }
        private void RemoveCheck()
        {
            if (!_isInCheckState) { return; }
            _isInCheckState = false;
            gameObject.UnHandleUpdateEvent(UpdateCheckGuide);
        }
        /// <summary>
        /// Waits 0.2 s, then repeatedly plays the voice, waits its length plus 5 s, and loops until
        /// HideGuide removes the coroutine.
        /// </summary>
        private System.Collections.IEnumerator LoopGuideVoiceCor(string loopVoiceKey)
        {
            yield return Coro.Wait (0.2f);
            var isLoop = true;
            while (isLoop)
            {
                yield return Coro.Wait (Audio.Voice.Play(loopVoiceKey, false).Length);
                yield return Coro.Wait (5f);
            }
        }

        #region 道具引导
        /// <summary>
        /// The first tool drag marks the tub wash guide complete, after which CheckGuide returns
        /// false.
        /// </summary>
        public void BeginDragToolCallback()
        {
            if (!_homelandProxy.HasTubWashGuide())
            {
                _homelandProxy.CompleteTubWashGuide();
            }
        }
        #endregion
        #endregion
    }
}
