/*
 * Holds the park scene's shared runtime state as a proxy that other code fetches by NAME: pooled
 * world-space popups and unlock effects, the set of active input controls and their touch
 * bindings, registries of mission, follow, eaten and kite-flying sprites, plus navmesh and
 * hierarchy lookup helpers. Input controls enter through AddInputControl, which binds a finger id
 * via the camera widget and recomputes the strongest camera limit area, and they leave through
 * RemoveInputControl or ForceEndAllInput, which undo the binding and recompute it again.
 * SetCurrentCameraWidget must be called before the input and edge-callback methods, because they
 * dereference _cameraWidget. Most lookups are linear scans over small lists keyed by name or id.
 */
using App.Main;
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static XPI.Res;
using ILRuntime.Redstone;
using XPI;


namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 公园代理类
    /// </summary>
    public class HlParkProxy : BaseProxy
    {

        public const string NAME = "HlParkProxy";
        public const int MAX_SPRITE_COUNT = 5;
        /// <summary>
        /// 精灵放置区域
        /// </summary>
        public const string SPRITE_AREA = "公园-精灵放置区";
        /// <summary>
        /// 整体限制检测不区间 
        /// </summary>
        public const string SPRITE_OUT_AREA = "整体位置检测区";

        /// <summary>
        /// Matched as a substring of an input control's InputName in CheckHasSpriteOnDrag, so any
        /// input whose name contains this text counts as a dragged sprite.
        /// </summary>
        public const string SPRITE_CHECK_NAME = "场景精灵检测";

        /// <summary>
        /// 坐 检测区间 
        /// </summary>
        public const string SIT_AREA = "坐检测区";
        /// <summary>
        /// 坐 检测区间 
        /// </summary>
        public const string SIT_AREA_NO_PROGRESS = "无进度条";

        /// <summary>
        /// 主相机 
        /// </summary>
        public Camera mainCamera;

        public HlParkBuildingBbqWidget buildingBbqWidget;
        public HlParkNormalFishingWidget normalFishingWidget;
        public HlParkNormalRubbishWidget normalRubbishWidget;

        /// <summary>
        /// Popup pool created on the first ShowToolPop call; entry 0 is the template that later
        /// entries are cloned from, and each entry's GameObject name is the key: the shown tool
        /// name while in use, or the spare name once hidden.
        /// </summary>
        private List<GameObject> _toolNamePop;
        /// <summary>
        /// 相机镜头
        /// </summary>
        public HlParkCameraWidget ParkCameraWidget => _cameraWidget;
        private HlParkCameraWidget _cameraWidget;

        /// <summary>
        /// Set only by UpdateDragCameraState; it is a separate flag from _isDragCamera, which is
        /// the one CheckIsMaxInput reads.
        /// </summary>
        public bool IsDragCamera { get; private set; }

        /// <summary>
        /// Edge callbacks keyed by input name; the editor branch of UpdateCameraEdgePos invokes
        /// every entry, while on device only the entry matching the given name is invoked.
        /// </summary>
        private Dictionary<string, Action<Vector3>> _sceneObjDragEdgeCallbackDic = new Dictionary<string, Action<Vector3>>();
        /// <summary>
        /// Furniture with a flower lock state, searched by toolName in CheckIsContainLockFurniture;
        /// AddLockFurniture keeps entries unique.
        /// </summary>
        private List<HlParkBuildingBaseWidget> _lockFlowerFurnitures = new List<HlParkBuildingBaseWidget>();
        /// <summary>
        /// Tool landing positions keyed by sit point name; SetToolTipPosByName keeps the first
        /// position stored for a name and ignores later ones.
        /// </summary>
        private Dictionary<string, Vector3> _toolFallPosDic = new Dictionary<string, Vector3>();
        /// <summary>
        /// Food items currently being dragged; GetTargetFoodData both finds and removes an entry,
        /// so each item can be claimed once.
        /// </summary>
        private List<ParkBbqFoodData> _dragingFoodDatas = new List<ParkBbqFoodData>();
        public bool hasOpenClickMask;
        public bool isInGuideClickFishShadow;
        public bool isInAnswerQuestion;
        public bool isOpenUiContainer;
        /// <summary>
        /// Maximum number of simultaneous input controls; CheckIsMaxInput lowers the limit by one
        /// while the camera is being dragged.
        /// </summary>
        private int _maxInput = 3;
        private List<HlParkInputControl> _inputControlLists = new List<HlParkInputControl>();

        /// <summary>
        /// 当前特殊 限制区间
        /// </summary>
        private LimitAreaType _currentLimitAreaType;
        /// <summary>
        /// 当前正在生成的任务精灵
        /// </summary>
        private List<HlParkSpriteWidget> _currentMissionSprites = new List<HlParkSpriteWidget>();

        /// <summary>
        /// 备用工具任务精灵队列
        /// </summary>
        public List<HlParkBuildingBaseWidget> stackToolMissionBuilding = new List<HlParkBuildingBaseWidget>();
        /// <summary>
        /// 场景精灵位置 
        /// </summary>
        public List<Transform> _sceneSpriteTrans = new List<Transform>();
        /// <summary>
        /// 被吃的精灵 
        /// </summary>
        List<string> _eatSprite = new List<string>();
        /// <summary>
        /// 当前跟随的精灵
        /// </summary>
        public HlParkSpriteWidget CurrentFollowSprite => _currentFollowSprite;

        /// <summary>
        /// 当前指引的精灵
        /// </summary>
        public HlParkSpriteWidget CurrentGuideSprite => _currentGuideSprite;

        /// <summary>
        /// 在放风筝的精灵
        /// </summary>
        List<string> _inKiteSprite = new List<string>();

        /// <summary>
        /// Written only by SetIsDragCameraInInputControl and cleared by ResetInput;
        /// UpdateDragCameraState sets the IsDragCamera property instead and does not change this
        /// flag.
        /// </summary>
        private bool _isDragCamera;

        private List<GameObject> _newUnlcokToolEffects;
        private GameObject _showTipPosEffect;

        /// <summary>
        /// Voice keys that are still playing, used by ReadSpriteMissionWord so the same line is not
        /// started twice at once; each key is removed by a timeout lasting as long as its clip.
        /// </summary>
        private List<string> _currentMissionVoiveKey;
        private ITimeHandler _currentMissionVoiveTimeHandle;
        public HlParkProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public void SetCurrentCameraWidget(HlParkCameraWidget cameraWidget)
        {
            _cameraWidget = cameraWidget;
        }

        /// <summary>
        /// Starting a camera drag drops the current follow sprite through RemoveCurrentFollowSprite
        /// with default arguments, which is the unconditional removal; ending a drag leaves
        /// everything as it is.
        /// </summary>
        public void UpdateDragCameraState(bool dragCamera)
        {
            IsDragCamera = dragCamera;
            if (IsDragCamera)
            {
                if (_currentFollowSprite != null)
                {
                    RemoveCurrentFollowSprite();
                }
            }
        }
        /// <summary>
        /// 当前相机区域
        /// </summary>
        public ParkAreaType CurrentCameraAreaType { get; private set; }

        /// <summary>
        /// Skips both the assignment and the log when the area has not changed, so the log only
        /// records transitions.
        /// </summary>
        public void UpdateCameraAreaType(ParkAreaType areaType)
        {
            if (CurrentCameraAreaType == areaType)
            {
                return;
            }
            CurrentCameraAreaType = areaType;
            Log.Info("当前相机所处区域：" + areaType);
        }

        #region 上锁家具

        public void AddLockFurniture(HlParkBuildingBaseWidget buildingBaseWidget)
        {
            if (_lockFlowerFurnitures.Contains(buildingBaseWidget))
            {
                return;
            }
            _lockFlowerFurnitures.Add(buildingBaseWidget);
        }
        public void RemoveLockFurniture(HlParkBuildingBaseWidget buildingBaseWidget)
        {
            if (_lockFlowerFurnitures.Contains(buildingBaseWidget))
            {
                _lockFlowerFurnitures.Remove(buildingBaseWidget);
            }
        }

        /// <summary>
        /// Returns the lock state of the first registered furniture whose toolName matches, or 0
        /// when none matches, so callers cannot tell an unregistered tool from a stored state of 0.
        /// </summary>
        public int CheckIsContainLockFurniture(string toolName)
        {
            for (int i = 0; i < _lockFlowerFurnitures.Count; i++)
            {
                if (_lockFlowerFurnitures[i].toolName == toolName)
                {
                    return _lockFlowerFurnitures[i].CurrentFlowerLockState;
                }
            }
            return 0;
        }
        #endregion

        #region 获取导航区域位置

        /// <summary>
        /// Scans every navmesh triangle and returns the centroid of the closest walkable one; a
        /// centroid is accepted only when its distance is within 100 units, and
        /// Vector3.positiveInfinity is returned when none is.
        /// </summary>
        public Vector3 GetNearestPos(Vector3 pos)
        {
            float min = 100;
            float tempDis = 0;
            Vector3 finalPos = Vector3.positiveInfinity;
            // The probe point's y and z are overwritten with fixed values, so only the x of the
            // argument affects the search; for example (4, 5, 9) becomes (4, 0.01, 0.3).
            pos.y = 0.01f;
            pos.z = 0.3f;
            Vector3[] vertices = new Vector3[3];
            Vector3 temp;
            // The triangulation is rebuilt on every call, so the cost grows with the size of the
            // navmesh; indices come in groups of three and areas holds one entry per triangle,
            // which is why the area is read at i / 3.
            NavMeshTriangulation d = NavMesh.CalculateTriangulation();
            for (int i = 0; i < d.indices.Length; i += 3)
            {
                vertices[0] = d.vertices[d.indices[i]];
                vertices[1] = d.vertices[d.indices[i + 1]];
                vertices[2] = d.vertices[d.indices[i + 2]];

                // Example: vertices (0,0,0), (3,0,0) and (0,0,3) give the centroid (1,0,1); from
                // the probe (4,0.01,0.3) the distance is about 3.08, which is within the limit, so
                // this centroid is kept if the area is walkable.
                temp = (vertices[0] + vertices[1] + vertices[2]) / 3;
                tempDis = Vector3.Distance(pos, temp);

                // Because the test is <=, a later triangle at exactly the same distance replaces
                // an earlier one, and min shrinks so each accepted centroid must be at least as
                // close as the previous one.
                if (tempDis <= min && IsWalkableArea(d.areas[i / 3]))
                {
                    min = tempDis;
                    finalPos = temp;
                }
            }
            return finalPos;
        }
        public bool IsWalkableArea(int area)
        {
            // Compares the triangle's area index with the index of the navmesh area named
            // "Walkable"; triangles in any other area are never returned by GetNearestPos.
            return area == NavMesh.GetAreaFromName("Walkable");
        }


        public void SetToolTipPosByName(string spriteSitParentPointName, Vector3 pos)
        {
            if (_toolFallPosDic.ContainsKey(spriteSitParentPointName))
            {
                return;
            }
            _toolFallPosDic.Add(spriteSitParentPointName, pos);
        }

        public Vector3 GetToolTipPosByName(string spriteSitParentPointName)
        {
            // A missing key logs and returns Vector3.zero, so callers cannot tell a missing key
            // from a stored origin.
            if (_toolFallPosDic.ContainsKey(spriteSitParentPointName))
            {
                return _toolFallPosDic[spriteSitParentPointName];
            }
            // 容错处理
            Log.Info("没有存储点位："+spriteSitParentPointName,Color.red);
            return Vector3.zero;
        }

        #endregion

        #region 道具说明显示

        /// <summary>
        /// 浮想文字显示和消失
        /// </summary>
        /// <param name="toolName">道具名</param>
        /// <param name="pos">显示位置</param>
        /// <param name="isExcelName">是否是表格文字 true: 中文名称：toolName; false: 需要输入的文字：toolName</param>
        public void ShowToolPop(string toolName, Vector3 pos, bool isExcelName = true,  float autoDesTime = 1.5f)
        {
            // The first call loads the prefab and creates the template popup; it stays inactive
            // until a show claims it, and it only gets layer 4 when no answer-question mode is
            // active at that moment.
            if (_toolNamePop == null)
            {
                _toolNamePop = new List<GameObject>();
                IRes<GameObject> temp = AppCore.Res.Load<GameObject>("homeland.seg/prefab/道具浮想框.prefab");
                _toolNamePop.Add(UnityEngine.Object.Instantiate(temp.Result));
                if (!isInAnswerQuestion)
                {
                    ChineseCharacterUtility.ChangeLayer(_toolNamePop[0].transform, 4);
                }
                
                _toolNamePop[0].SetActive(false);
            }
            // A popup already named after this tool means the tool is being shown, so a second
            // show for the same name does nothing until the popup is hidden and renamed to the
            // spare name.
            if (_toolNamePop.Exists((x) =>
            {
                return x.name == toolName;
            }))
            {
                return;
            }
            bool isCreateTool = true;
            // Reuses the first inactive popup from the pool. Scale starts at zero so that
            // SetShowState can grow it, and the position is set after activation.
            for (int i = 0; i < _toolNamePop.Count; i++)
            {
                if (!_toolNamePop[i].activeSelf)
                {
                    isCreateTool = false;
                    _toolNamePop[i].name = toolName;
                    _toolNamePop[i].transform.localScale = Vector3.zero;
                    _toolNamePop[i].SetActive(true);
                    _toolNamePop[i].transform.position = pos;
                    if (isExcelName)
                    {
                        // The reuse path looks up "浮想框/Text (TMP)" and fills it from
                        // ParkToolGeShowToolName. The clone path below uses
                        // ParkToolGetVoiceContent instead.
                        _toolNamePop[i].transform.Find("浮想框/Text (TMP)").GetComponent<TMP_Text>().text = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).ParkToolGeShowToolName(toolName);
                    }
                    else
                    {

                        _toolNamePop[i].transform.Find("浮想框/Text (TMP)").GetComponent<TMP_Text>().text = toolName;
                    }
                    SetShowState(_toolNamePop[i].transform,autoDesTime);
                    break;
                }
            }
            // With no inactive popup left, the pool grows by cloning entry 0. The clone copies
            // whatever state entry 0 has at that moment and is always moved to layer 4, whatever
            // isInAnswerQuestion says.
            if (isCreateTool)
            {
                _toolNamePop.Add(UnityEngine.Object.Instantiate(_toolNamePop[0]));
                _toolNamePop[_toolNamePop.Count - 1].name = toolName;
                _toolNamePop[_toolNamePop.Count - 1].transform.localScale = Vector3.zero;
                _toolNamePop[_toolNamePop.Count - 1].SetActive(true);
                ChineseCharacterUtility.ChangeLayer(_toolNamePop[_toolNamePop.Count - 1].transform,4);
                _toolNamePop[_toolNamePop.Count - 1].transform.position = pos;
                if (isExcelName)
                {
                    _toolNamePop[_toolNamePop.Count - 1].transform.Find("浮想框/Text (TMP)").GetComponent<TMP_Text>().text = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).ParkToolGetVoiceContent(toolName);
                }
                else
                {
                    _toolNamePop[_toolNamePop.Count - 1].transform.Find("浮想框/Text (TMP)").GetComponent<TMP_Text>().text = toolName;
                }
                SetShowState(_toolNamePop[_toolNamePop.Count - 1].transform,autoDesTime);
            }
        }

        void SetShowState(Transform trans, float autoDesTime)
        {
            // Grows the popup to half scale over 0.125 seconds; only after that tween completes
            // does a scene timeout start that hides the popup autoDesTime seconds later by
            // renaming it to the spare name and deactivating it. SetLink ties the tween to the
            // popup's GameObject.
            trans.DOScale(0.5f, 0.25f * 0.5f).SetLink(trans.gameObject).OnComplete(() =>
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                    () =>
                    {
                        trans.name = "后备浮想框";
                        trans.gameObject.SetActive(false);
                    }, autoDesTime);
            });
        }

        /// <summary>
        /// Hides a popup at once and returns it to the pool under the spare name; a negative y
        /// scale on the root is flipped back to positive, and the text child's y scale is made
        /// non-negative in that case too, so a reused popup does not show up mirrored.
        /// </summary>
        void SetHideState(Transform trans)
        {
            trans.name = "后备浮想框";
            trans.gameObject.SetActive(false);
            if (trans.localScale.y < 0)
            {
                Vector3 tempParent = trans.localScale;
                tempParent.y *= -1;
                trans.localScale = tempParent;
                Vector3 tempText = trans.Find("浮想框/Text (TMP)").transform.localScale;
                if (tempText.y < 0)
                {
                    tempText.y *= -1;
                }
                trans.Find("浮想框/Text (TMP)").transform.localScale = tempText;
            }
        }

        /// <summary>
        /// Hides only the first popup currently named after the tool; it does nothing when no popup
        /// has been created yet or none carries that name.
        /// </summary>
        public void HidePop(string toolName)
        {
            if (_toolNamePop == null)
            {
                return;
            }
            for (int i = 0; i < _toolNamePop.Count; i++)
            {
                if (_toolNamePop[i].name == toolName)
                {
                    SetHideState(_toolNamePop[i].transform);
                    break;
                }
            }
        }
        #endregion

        #region Bbq 拖拽

        public void AddDragingCookFood(ParkBbqFoodData foodData)
        {
            if (_dragingFoodDatas.Contains(foodData))
            {
                return;
            }
            _dragingFoodDatas.Add(foodData);
        }

        public void RemoveDragingCookFood(ParkBbqFoodData foodData)
        {
            if (_dragingFoodDatas.Contains(foodData))
            {
                _dragingFoodDatas.Remove(foodData);
            }
        }

        /// <summary>
        /// Returns the first dragged food item with a matching name and removes it from the list in
        /// the same step; it returns null when none matches.
        /// </summary>
        public ParkBbqFoodData GetTargetFoodData(string foodName)
        {
            ParkBbqFoodData foodData = null;
            for (int i = 0; i < _dragingFoodDatas.Count; i++)
            {
                if (_dragingFoodDatas[i].foodName == foodName)
                {
                    foodData = _dragingFoodDatas[i];
                    _dragingFoodDatas.RemoveAt(i);
                    break;
                }
            }
            return foodData;
        }


        #endregion


        #region 触碰数据上发
        /// <summary>
        /// Forwards the tool name and mission flag to SharjahEventProxy.SendParkTrigger; this proxy
        /// keeps no state of its own for the call.
        /// </summary>
        public void SendInteractive(string toolName,bool isMission = false)
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendParkTrigger(toolName,isMission);
        }
        #endregion

        #region 新解锁道具
        /// <summary>
        /// Shows a pooled unlock effect at pos with a uniform scale and returns its pool index,
        /// which the caller must keep so it can pass it to HideNewUnlockEffect. Each show also
        /// plays the unlock sound.
        /// </summary>
        public int ShowNewUnlockEffect(Vector3 pos,float localScale = 1.0f)
        {
            // The first call loads the holder prefab, instantiates one effect, names it with the
            // suffix 1 and registers it with EffectManager.ShowHolders; clones made later are not
            // registered there.
            if (_newUnlcokToolEffects==null)
            {
                _newUnlcokToolEffects = new List<GameObject>();
                IRes<GameObject> temp = AppCore.Res.Load<GameObject>("homeland.seg/prefab/通用变身效果01_场景层_holder.prefab");
                _newUnlcokToolEffects.Add(UnityEngine.Object.Instantiate(temp.Result));
                _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].name = "通用变身效果01_场景层_Holder" + _newUnlcokToolEffects.Count;
                EffectManager.ShowHolders(_newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].name,
                    _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1]);
            }
           
            // Reuses the first inactive effect. If the freshly instantiated first effect is
            // already active, this loop finds nothing and the method falls through and clones
            // entry 0.
            for (int i = 0; i < _newUnlcokToolEffects.Count; i++)
            {
                if ( !_newUnlcokToolEffects[i].activeSelf)
                {
                    _newUnlcokToolEffects[i].transform.position = pos;
                    _newUnlcokToolEffects[i].transform.localScale = Vector3.one * localScale;
                    _newUnlcokToolEffects[i].SetActive(true);
                    if (_newUnlcokToolEffects[i].layer!=4)
                    {
                        ChineseCharacterUtility.ChangeLayer(_newUnlcokToolEffects[i].transform, 4);
                    }
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01043.ogg");
                    return i;
                }
            }
            // Every effect is active, so entry 0 is cloned and the new index (Count - 1) is
            // returned; the layer is only changed when it is not already 4.
            _newUnlcokToolEffects.Add(UnityEngine.Object.Instantiate(_newUnlcokToolEffects[0]));
            _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].transform.position = pos;
            _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].transform.localScale = Vector3.one * localScale;
            _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].SetActive(true);
            if (_newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].layer!=4)
            {
                ChineseCharacterUtility.ChangeLayer(_newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].transform, 4);
            }
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01043.ogg");
            return _newUnlcokToolEffects.Count - 1;

        }

        /// <summary>
        /// Deactivates the effect at that index without removing it, so it can be reused; the index
        /// must come from ShowNewUnlockEffect or the list access throws.
        /// </summary>
        public void HideNewUnlockEffect(int index)
        {
            _newUnlcokToolEffects[index].SetActive(false);
        }

        public void ShowTipPosEffect(Vector3 pos)
        {
        }

        /// <summary>
        /// Returns early while _showTipPosEffect is null; ShowTipPosEffect leaves that field unset,
        /// so this method then has nothing to hide.
        /// </summary>
        public void HideTipPosEffect()
        {
            if (_showTipPosEffect==null)
            {
                return;
            }
            _showTipPosEffect.SetActive(false);
        }
        #endregion

        #region 输入对象管理
        /// <summary>
        /// 是在拖动相机
        /// </summary>
        /// <param name="isDragCamera"></param>
        public void SetIsDragCameraInInputControl(bool isDragCamera)
        {
            _isDragCamera = isDragCamera;
        }
        /// <summary>
        /// 检查是否超过最大输入值
        /// </summary>
        /// <returns></returns>
        public bool CheckIsMaxInput()
        {
            // A camera drag takes one touch itself, so the limit drops by one: with _maxInput 3,
            // two registered controls already count as the maximum while dragging, and three are
            // needed otherwise.
            if (_isDragCamera)
            {
                return _inputControlLists.Count >= _maxInput - 1;
            }
            return _inputControlLists.Count >= _maxInput;
        }
        /// <summary>
        /// 切换场景时重置相机拖动状态
        /// </summary>
        public void ResetInput()
        {
            // Clears the drag flag before ending all inputs, so CheckIsMaxInput uses the full
            // limit again afterwards.
            _isDragCamera = false;
            ForceEndAllInput();
        }
        /// <summary>`
        /// 检查是否包含目标对象
        /// </summary>
        /// <param name="inputName"></param>
        /// <returns></returns>
        public bool CheckIsContainTargetInput(string inputName)
        {
            if (_inputControlLists.Exists((x) =>
            {
                return x.InputName == inputName;
            }))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 登记输入管理
        /// </summary>
        /// <param name="inputControl"></param>
        /// <param name="parent"></param>
        /// <param name="isForceAttach"></param>
        public void AddInputControl(HlParkInputControl inputControl, Transform parent = null,bool isForceAttach= false)
        {
            // Input controls are unique by InputName; registering a second control with the same
            // name only logs, and that control gets no touch id.
            if (CheckIsContainTargetInput(inputControl.InputName))
            {
                Log.Info("已包含目标对象 跳出" + inputControl.InputName, Color.green);
                return;
            }
            _inputControlLists.Add(inputControl);
            Log.Info("++++++ 登记输入管理 ++++++" + inputControl.InputName, Color.green);
            //强制绑定touchId0
            if (isForceAttach)
            {
                Log.Info($"++++++ 登记输入 强制绑定touchId   ++++++{0}  {inputControl.InputName} ", Color.green);
                // A forced attach binds finger 0 directly and skips the raycast search, both on
                // the control and in the camera widget's finger-to-control link.
                inputControl.SetTouchId(0);
                _cameraWidget.SetTouchIdLinkInputControl(0, inputControl);
            }
            else
            {
               AttachTouchId(inputControl, parent); 
            }
            
            // Recomputed after every registration, so the camera limit follows the strongest limit
            // type among the active inputs.
            SetCurrentLimitAreaType();
        }

        /// <summary>
        /// Finds which finger is touching this control and links that finger id to the control in
        /// both the control and the camera widget. In the editor it returns at once, so there the
        /// control keeps whatever touch id it already had.
        /// </summary>
        private void AttachTouchId(HlParkInputControl inputControl, Transform parent)
        {
            if (Sys.Info.IsEditor)
            {
                return;
            }
            bool isFind = false;
            // First pass: for each touch, casts a ray from the main camera up to 1000 units and
            // binds the first finger whose hits include a collider named exactly like the input.
            foreach (var t in Input.touches)
            {
                RaycastHit[] raycastHits = Physics.RaycastAll(mainCamera.ScreenPointToRay(t.position), 1000);
                for (int i = 0; i < raycastHits.Length; i++)
                {
                    if (raycastHits[i].transform.name == inputControl.InputName)
                    {
                        Log.Info($"++++++ 登记输入 绑定touchId   ++++++{t.fingerId}  {inputControl.InputName} ",
                            Color.green);
                        isFind = true;
                        inputControl.SetTouchId(t.fingerId);
                        _cameraWidget.SetTouchIdLinkInputControl(t.fingerId, inputControl);
                        break;
                    }
                }

                if (isFind)
                {
                    return;
                }
            }
            Log.Info("当前所有碰撞体 绑定touchId失败 从父对象开始检测", Color.red);
               
            // Second pass: a hit counts when a transform with the hit's name exists somewhere
            // under parent and the hit object itself has an ancestor named like the input. With a
            // null parent, GetTransform returns null, so this pass binds nothing and only the
            // final log is reached.
            foreach (var t in Input.touches)
            {
                RaycastHit[] raycastHits = Physics.RaycastAll(mainCamera.ScreenPointToRay(t.position), 1000);
                for (int i = 0; i < raycastHits.Length; i++)
                {
                    if (GetTransform(parent,raycastHits[i].transform.name))
                    {
                        //父级检查
                        Log.Info("当前碰撞体："+raycastHits[i].transform.name  + $" 在{parent.name} 找到目标对象，检查父层级",Color.red);
                        if (HasTargetParent(raycastHits[i].transform, inputControl.InputName))
                        {
                            Log.Info("当前碰撞体："+raycastHits[i].transform.name +" 检查父层级存在"+ $"{inputControl.InputName} ",Color.red);
                            Log.Info($"++++++ 登记输入 绑定touchId   ++++++{t.fingerId}  {inputControl.InputName} ",Color.red);
                            isFind = true;
                            inputControl.SetTouchId(t.fingerId);
                            _cameraWidget.SetTouchIdLinkInputControl(t.fingerId, inputControl);
                            break;
                        }
                    }
                }
                if (isFind)
                {
                    return;
                }
            }
            
            Log.Info(inputControl.InputName +" 未找到touch对象 检查一下", Color.red);
        }
        
        /// <summary>
        /// Depth-first search for a descendant named childName; each level first tries Find on the
        /// direct children, then recurses into each child in order, returning the first match found
        /// or null.
        /// </summary>
        protected Transform GetTransform(Transform target,string childName)
        {
            if (target == null)
            {
                return null;
            }
            
            Transform trans = target.Find(childName);
            if (trans != null)
            {
                return trans;
            }

            Transform ret = null;
            for (int i = 0; i < target.childCount; ++i) {
                trans = target.GetChild(i);
                ret = GetTransform(trans,childName);
                if (ret != null) {
                    return ret;
                }
            }

            return ret;
        }
        /// <summary>
        /// Walks up from target's parent to the root; target itself is not compared, so an object
        /// whose own name matches does not count.
        /// </summary>
        protected bool HasTargetParent(Transform target, string parentName) {
            if (target == null)
            {
                return false;
            }
            // 循环往上检查父节点
            Transform currentParent = target.parent;
            while (currentParent != null) {
                if (currentParent.name == parentName) {
                    return true; // 找到符合条件的父对象
                }
                currentParent = currentParent.parent; // 向上遍历父节点
            }

            return false; // 没有找到符合条件的父对象
        }
        /// <summary>
        /// 移除输入管理
        /// </summary>
        /// <param name="inputControl"></param>
        public void RemoveInputControl(HlParkInputControl inputControl)
        {
            // Matches by InputName, not by reference. It unlinks the control's current touch id
            // from the camera widget before setting the control's id to -1, because the unlink
            // needs the id the control still holds.
            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                if (_inputControlLists[i].InputName == inputControl.InputName)
                {
                    Log.Info($"------ 移除输入管理 -------    {inputControl.TouchId}  {inputControl.InputName}",Color.green);
                    _cameraWidget.RemoveTouchIdLinkInputControl(inputControl.TouchId);
                    inputControl.SetTouchId(-1);
                    _inputControlLists.RemoveAt(i);
                    SetCurrentLimitAreaType();
                    return;
                }
            }
            
            // No match: every registered name is logged to help trace the mismatch, and the method
            // returns without changing anything.
            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                Log.Info(_inputControlLists[i].InputName);
            }
            Log.Error("检查检查 未找到目标inputControl："+inputControl.InputName);
        }

        /// <summary>
        /// 设置当前区域限制类型
        /// </summary>
        void SetCurrentLimitAreaType()
        {
            // The active limit is the greatest LimitAreaType among the registered inputs by enum
            // order, or the default value when the list is empty.
            LimitAreaType currentLimitAreaType = LimitAreaType.默认;
            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                if (_inputControlLists[i].LimitAreaType > currentLimitAreaType)
                {
                    currentLimitAreaType = _inputControlLists[i].LimitAreaType;
                }
            }
            // The UPDATE_CAMERA_LIMIT notification is sent only when the derived limit differs
            // from the stored one, so repeated recomputation with the same inputs sends nothing.
            if (currentLimitAreaType != _currentLimitAreaType)
            {
                _currentLimitAreaType = currentLimitAreaType;
                AppCore.Facade.SendNotification(HlParkCameraCmds.UPDATE_CAMERA_LIMIT, _currentLimitAreaType);
                Log.Info(" 当前限制区间更改为 ：" + _currentLimitAreaType, Color.magenta);
            }
        }
        
        /// <summary>
        /// 强制结束输入所有表达方式来源
        /// </summary>
        public void ForceEndAllInput()
        {
            // Ends inputs one at a time, always at index 0. The list therefore only advances when
            // ForceEndInput takes its control out of _inputControlLists, as RemoveInputControl
            // does, and the Clear below drops whatever is left after count rounds.
            int count = _inputControlLists.Count;
            for (int i = 0; i < count; i++)
            {
                if (_inputControlLists.Count > 0)
                {
                    _inputControlLists[0].ForceEndInput();
                }
            }

            if (count != 0)
            {
                _inputControlLists.Clear();
            }
            SetCurrentLimitAreaType();
        }
        #endregion

        #region 基于场景对象的边界检测

        /// <summary>
        /// A duplicate name keeps the first callback and only logs, but screen-edge checking on the
        /// camera widget is turned on in both cases.
        /// </summary>
        public void SetSceneObjDragEdgeCallback(string inputName, Action<Vector3> inEdgeCallback)
        {
            if (_sceneObjDragEdgeCallbackDic.ContainsKey(inputName))
            {
                Log.Info("SetSceneObjDragEdgeCallback重复注册："+inputName,Color.red);
            }
            else
            {
                _sceneObjDragEdgeCallbackDic.Add(inputName, inEdgeCallback);
            }
            _cameraWidget.isNeedJudgeScreenEdge = true;
        }

        public void RemoveSceneObjDragEdgeCallback(string inputName)
        {
            // Turns screen-edge checking off on the camera widget before the lookup, even when
            // other callbacks stay registered or the name was never registered.
            _cameraWidget.isNeedJudgeScreenEdge = false;
            if (!_sceneObjDragEdgeCallbackDic.ContainsKey(inputName))
            {
                Log.Info("SetSceneObjDragEdgeCallback 没有找到注册对象："+inputName,Color.red);
                return;
            }
            _sceneObjDragEdgeCallbackDic.Remove(inputName);
        }
        
        public void UpdateCameraEdgePos(Vector3 pos, string inputName = "")
        {
            // In the editor inputName is ignored and every registered callback receives the
            // position; on device only the callback registered under inputName runs, and an
            // unknown name is ignored.
            if (Sys.Info.IsEditor)
            {
                foreach (var valuePair in _sceneObjDragEdgeCallbackDic)
                {
                    valuePair.Value.Invoke(pos);
                }
            }
            else
            {
                if (!_sceneObjDragEdgeCallbackDic.ContainsKey(inputName))
                {
                    return;
                }
                _sceneObjDragEdgeCallbackDic[inputName].Invoke(pos);
            }
        }
        #endregion
        
        #region 工具悬挂状态检测
        
        /// <summary>
        /// 检查当前悬停状态
        /// </summary>
        /// <param removeSpriteName="removeSpriteName"></param>
        public void CheckCurrentHanging(List<string> removeSpriteName)
        {
            // For each sprite name, searches every active input control; sprites that no control
            // still references get the EXIT_TOOL_HANGING_STATE notification, while those still
            // held stay in the hanging state.
            bool isExist = false;
            for (int j = 0; j < removeSpriteName.Count; j++)
            {
                isExist = false;
                for (int i = 0; i < _inputControlLists.Count; i++)
                {
                    if (_inputControlLists[i].CheckIsExistSpriteName(removeSpriteName[j]))
                    {
                        isExist = true;
                        break;
                    }
                }
                if (isExist==false)
                {
                    Log.Info("-----删除道具悬停精灵："+removeSpriteName[j],Color.blue);
                    AppCore.Facade.SendNotification(HlParkSpriteCmds.EXIT_TOOL_HANGING_STATE,removeSpriteName[j]);
                }
            }
            
        }
        #endregion
        #region 关闭后悬挂检测
        public bool CheckHasSpriteOnDrag()
        {
            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                // Returns true as soon as any active input's name contains SPRITE_CHECK_NAME, so a
                // sprite held in hand blocks the UI-close check.
                if (_inputControlLists[i].InputName.Contains(SPRITE_CHECK_NAME))
                {
                    Log.Info("当前手上有拖拽精灵："+_inputControlLists[i].InputName+" 跳出关闭ui检测");
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region 本地化读取精灵提示语

        public void ReadSpriteMissionWord(string toolName,int sex)
        {
            // The voice key comes from the table for this tool and sex. An empty key means there
            // is no line to play, and the method returns without doing anything further.
            string pathKey = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).ParkToolGeMissionVoiceKey(toolName, sex);
            if (_currentMissionVoiveKey == null)
            {
                _currentMissionVoiveKey = new List<string>();
            }

            if (pathKey == string.Empty)
            {
                return;
            }

            // A key still listed is a line that is playing now; skipping it stops the same line
            // from overlapping itself.
            if (_currentMissionVoiveKey.Contains(pathKey))
            {
                return;
            }
            _currentMissionVoiveKey.Add(pathKey);
            // The timeout lasts exactly the returned clip Length, so the key becomes playable
            // again once the clip ends. The handle field keeps only the most recent timeout.
            float length = Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/"+ pathKey+".ogg").Length;
            _currentMissionVoiveTimeHandle =  SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _currentMissionVoiveKey.Remove(pathKey);
            }, length);
        }

        #endregion
        
        #region 任务精灵逻辑

        /// <summary>
        /// 添加备用道具任务精灵
        /// </summary>
        /// <param removeSpriteName="toolName"></param>
        public void AddToolMissionFurniture(HlParkBuildingBaseWidget buildingBaseWidget)
        {
            // Appends without a duplicate check; ResetStackTargetToolMission shuffles the list,
            // after which callers pick entries by index.
            stackToolMissionBuilding.Add(buildingBaseWidget);
        }
        
        /// <summary>
        /// 打乱备用任务道具
        /// </summary>
        public void ResetStackTargetToolMission()
        {
            // Shuffles the list in place through ChineseCharacterUtility.OutOfOrder, so earlier
            // indices may point at different buildings afterwards.
            ChineseCharacterUtility.OutOfOrder(stackToolMissionBuilding);
        }
        
        /// <summary>
        /// 随机获取道具任务精灵
        /// </summary>
        /// <returns></returns>
        public HlParkBuildingBaseWidget GetTargetToolMission(int index)
        {
            // Returns the building at index unless a current mission sprite already has a building
            // with the same toolName, in which case it returns null so that no two active missions
            // ask for the same tool. index must be within stackToolMissionBuilding.
            if (_currentMissionSprites == null)
            {
                return null;
            }
            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i].MissionBuilding!=null)
                {
                    if (_currentMissionSprites[i].MissionBuilding.toolName == stackToolMissionBuilding[index].toolName)
                    {
                        return null;
                    }
                }
                
            }
            return stackToolMissionBuilding[index];
        }
        /// <summary>
        /// 当前任务精灵数量 
        /// </summary>
        /// <returns></returns>
        public int GetMissionSpriteCount()
        {
            if (_currentMissionSprites == null)
            {
                return  0;
            }

            return _currentMissionSprites.Count;
        }
        /// <summary>
        /// 设置已生成的任务精灵
        /// </summary>
        /// <param removeSpriteName="toolName"></param>
        public void SetCurrentMissionSprite(HlParkSpriteWidget spriteWidget)
        {
            // Appends without a duplicate check, so the same sprite can be registered more than
            // once; GetMissionSpriteCount counts every entry.
            if (_currentMissionSprites == null)
            {
                _currentMissionSprites = new List<HlParkSpriteWidget>();
            }
            // 添加任务精灵
            _currentMissionSprites.Add(spriteWidget);
        }
        /// <summary>
        /// 检查是否包含目标任务精灵
        /// </summary>
        /// <param removeSpriteName="spriteId"></param>
        /// <returns></returns>
        public bool CheckIsExistTargetMissionSprite(string spriteId)
        {
            if (_currentMissionSprites==null)
            {
                return false;
            }
            if (_currentMissionSprites.Exists((x =>
            {
                return x.SpriteId == spriteId;
            })))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 移除当前任务精灵 任务取消，次数用尽
        /// </summary>
        /// <param removeSpriteName="spriteId"></param>
        public void RemoveCurrentMissionSprite(string spriteId)
        {
            if (_currentMissionSprites == null)
            {
                return;
            }
            // Removes entries whose SpriteId matches; this is the cancel path and does not call
            // CompleteMission.
            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i].SpriteId==spriteId)
                {
                    _currentMissionSprites.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// 完成目标任务精灵
        /// </summary>
        /// <param removeSpriteName="spriteId"></param>
        public void CompleteTargetMissionSprite(string spriteId)
        {
            // Unlike RemoveCurrentMissionSprite, this calls CompleteMission on the matched sprite
            // before removing it, and it has no null guard on the list.
            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i].SpriteId == spriteId)
                {
                    _currentMissionSprites[i].CompleteMission();
                    _currentMissionSprites.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// 获取目标任务精灵
        /// </summary>
        /// <param removeSpriteName="spriteId"></param>
        public HlParkSpriteWidget GetTargetMissionSprite(string spriteId)
        {
            if (_currentMissionSprites == null)
            {
                return null;
            }

            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i].SpriteId == spriteId)
                {
                   return _currentMissionSprites[i];
                }
            }

            return null;
        }
        /// <summary>
        /// 目标任务类型精灵
        /// </summary>
        /// <param removeSpriteName="toolName"></param>
        /// <returns></returns>
        public bool CheckTargetMissionTypeSprite(string toolName,bool isAutoFinishMission = true)
        {
            // Finds the first mission sprite whose building uses this tool. By default it also
            // sends FINISH_MISSION with that sprite's id; passing false only reports whether such
            // a mission exists.
            if (_currentMissionSprites != null)
            {
                for (int i = 0; i < _currentMissionSprites.Count; i++)
                {
                    if (_currentMissionSprites[i].MissionBuilding!=null)
                    {
                        if (_currentMissionSprites[i].MissionBuilding.toolName ==toolName)
                        {
                            if (isAutoFinishMission)
                            {
                                AppCore.Facade.SendNotification(HomelandParkCmds.FINISH_MISSION,
                                    _currentMissionSprites[i].SpriteId);
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public HlParkSpriteWidget GetMissionSprite()
        {
            if (_currentMissionSprites == null)
            {
                return null;
            }

            // Returns the first mission sprite that is neither in an interaction nor being forced
            // toward a target, or null when all are busy.
            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                HlParkSpriteWidget spriteWidget = _currentMissionSprites[i];
                if (!spriteWidget.CheckIsInInteractive())
                {
                    if (!spriteWidget.IsForceMoveToTarget)
                    {
                        return spriteWidget;
                    }
                }
                
            }

            return null;

        }

        #endregion
        
        /// <summary>
        /// 当前跟随精灵
        /// </summary>
        private HlParkSpriteWidget _currentFollowSprite;
        
        /// <summary>
        /// 当前引导精灵
        /// </summary>
        private HlParkSpriteWidget _currentGuideSprite;
        #region 跟随精灵

        /// <summary>
        /// 添加场景精灵的对象
        /// </summary>
        /// <param name="trans"></param>
        public void AddSceneSprite(Transform trans)
        {
            // Transforms are kept unique, so adding the same sprite twice does not duplicate its
            // position in GetSceneSpritePos.
            if (_sceneSpriteTrans.Contains(trans))
            {
                return;
            }
            _sceneSpriteTrans.Add(trans);
        }

        public void RemoveSceneSprite(Transform trans)
        {
            if (_sceneSpriteTrans.Contains(trans))
            {
                _sceneSpriteTrans.Remove(trans);
            }
        }

        /// <summary>
        /// 获取场景精灵的位置 除了期望跳过的对象
        /// </summary>
        /// <param name="expectTrans"></param>
        public List<Vector3> GetSceneSpritePos(Transform expectTrans)
        {
            List<Vector3> vectors = new List<Vector3>();
            // Skips the excluded transform and entries that compare equal to null, which in Unity
            // includes destroyed objects, so the result can hold fewer positions than the list has
            // entries.
            for (int i = 0; i < _sceneSpriteTrans.Count; i++)
            {
                if ( _sceneSpriteTrans[i] !=expectTrans)
                {
                    if (_sceneSpriteTrans[i] !=null)
                    {
                        vectors.Add(_sceneSpriteTrans[i].position);
                    }
                  
                }
            }
            return vectors;
        }
        public void SetCurrentFollowSprite(HlParkSpriteWidget spriteWidget)
        {
             // Replaces the follow sprite without calling RemoveFollowState on the previous one.
             _currentFollowSprite = spriteWidget;
        }

        public void RemoveCurrentFollowSprite(bool isCheckSprite = false, HlParkSpriteWidget referSprite = null)
        {
            // With isCheckSprite true, the follow sprite is removed only when referSprite is the
            // current one; for example, with A following, a call passing A clears it, while a call
            // passing B leaves A in place. With isCheckSprite false it is removed unconditionally.
            if (referSprite != null)
            {
                if (_currentFollowSprite == referSprite)
                {
                    isCheckSprite = false;
                }
            }

            if (!isCheckSprite && _currentFollowSprite != null)
            {
                Log.Info("移除跟随精灵");
                _currentFollowSprite.RemoveFollowState();
                _currentFollowSprite = null;
            }
        }
        #endregion

        #region 精灵被吃
        /// <summary>
        /// 检查精灵是否被吃
        /// </summary>
        /// <param name="spriteName"></param>
        /// <returns></returns>
        public bool CheckIsSpriteEat(string spriteName)
        {
            for (int i = 0; i < _eatSprite.Count; i++)
            {
                if (_eatSprite[i] == spriteName)
                {
                    return true;
                }
            }

            return false;
        }

        public void SetSpriteEat(string spriteName)
        {
            // Appends without a duplicate check, and RemoveSpriteEat removes one occurrence per
            // call, so a name added twice needs two removals.
            _eatSprite.Add(spriteName);
        }
        

        public void RemoveSpriteEat(string spriteName)
        {
            for (int i = 0; i < _eatSprite.Count; i++)
            {
                if (_eatSprite[i] == spriteName)
                {
                    _eatSprite.RemoveAt(i);
                    return;
                }
            }
        }
        #endregion

        #region 精灵放风筝
        /// <summary>
        /// 检查精灵是否在放风筝
        /// </summary>
        /// <param name="spriteName"></param>
        /// <returns></returns>
        public bool CheckIsSpriteInKite(string spriteName)
        {
            for (int i = 0; i < _inKiteSprite.Count; i++)
            {
                if (_inKiteSprite[i] == spriteName)
                {
                    return true;
                }
            }
            return false;
        }
        
        public void SetSpriteInKite(string spriteName)
        {
            // Kite names are kept unique, so a single RemoveSpriteInKite call clears a sprite's
            // kite state.
            if (_inKiteSprite.Contains(spriteName))
            {
                return;
            }
            _inKiteSprite.Add(spriteName);
        }
        
        public void RemoveSpriteInKite(string spriteName)
        {
            for (int i = 0; i < _inKiteSprite.Count; i++)
            {
                if (_inKiteSprite[i] == spriteName)
                {
                    _inKiteSprite.RemoveAt(i);
                    return;
                }
            }
        }
        
        #endregion


        #region 移出本身对象所有正常状态

        public void RemoveAllUsdeSprite(HlParkSpriteWidget spriteWidget)
        {
            // Clears this sprite's eaten mark by its transform name and its mission entry by
            // SpriteId, and drops the follow state only if this sprite is the current follow
            // sprite; its kite entry is left unchanged.
            RemoveSpriteEat(spriteWidget.transform.name);
            RemoveCurrentMissionSprite(spriteWidget.SpriteId);
            RemoveCurrentFollowSprite(true, spriteWidget);
        }

        #endregion

    }
}
