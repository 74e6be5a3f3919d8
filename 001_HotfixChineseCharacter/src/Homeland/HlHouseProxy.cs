/*
 * Keeps the shared runtime state of the sprite house scene in a proxy that other code fetches
 * through Facade: furniture widget references, active touch input controls, drag-edge callbacks,
 * preloaded effect templates, mission tool pools and lists of sprites by state. Widgets report
 * changes through the Update, Set and Remove methods and query the state back, while side effects
 * leave as Facade notifications or as calls to other proxies. Inputs enter through
 * AddInputControl, which binds a touch and recomputes the camera limit. Mission tools are pooled
 * by AddToolMissionFurniture, copied by ResetStackTargetToolMission and drawn by
 * GetTargetToolMission. SetCurrentCameraWidget must run before any input or drag-edge call.
 */
using App.Main;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter.Table;
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Object = UnityEngine.Object;
using Babybus.Uno;
using Hotfix.Table;
using UnityEngine;
using static Hotfix.Audio;
using XPI;
using Random = UnityEngine.Random;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseProxy : BaseProxy
    {
        /// <summary>
        /// Values 0 to 2 also give each balloon its position in balloonDiameters, and the members
        /// are the keys of balloonPathDic.
        /// </summary>
        public enum BalloonType
        {
            Bear = 0,
            Elephant = 1,
            Pig = 2,
        }

        public enum BalloonAnimType
        {
            Idle = 0,
            SpriteIdle = 1,           
            Blow = 2,           
            Flap = 3,           
        }

        public const string NAME = "HlHouseProxy";
        public const int MAX_SPRITE_COUNT = 5;
        /// <summary>
        /// Scene object names kept as constants so that other code can match them against collider
        /// or input names. Of these, only SPRITE_CHECK_NAME is used in this class, as a substring
        /// test in CheckHasSpriteOnDrag.
        /// </summary>
        public const string POT_BOX_TRIGGER = "厨房_家具_锅检测区";
        public const string JUICER_BOX_TRIGGER = "厨房_家具_榨汁机检测区";
        public const string POT_DESK = "灶台桌子检测区";
        public const string SPRITE_AREA = "精灵之家-精灵放置区";
        public const string SPRITE_OUT_AREA = "整体位置检测区";
        public const string SPRITE_IGNORE_PUT_AREA = "放置屏蔽区";
        public const string SPRITE_CHECK_NAME = "场景精灵检测";
        public const string TEA_TABLE = "客厅_家具_茶几检测区";
        public const string SIT_AREA = "坐检测区";
        public const string SIT_AREA_NO_PROGRESS = "无进度条";
        public const string SIT_AREA_IN_TOILET = "厕所";
        public const string SIT_AREA_IN_BATH_TUB = "浴缸";
        public const string SIT_AREA_IN_BED = "床";
        public const string SIT_AREA_IN_WARDROBE = "衣柜";
        public const string BALLOON_AREA = "Balloon";

        public BalloonType curClickBalloonType;

        /// <summary>
        /// One diameter per balloon, listed in BalloonType order (Bear 0, Elephant 1, Pig 2) as the
        /// inline labels show. A new BalloonType needs a new entry at the same position.
        /// </summary>
        public float[] balloonDiameters =
        {
            0.9f,// Bear
            0.9f, // Elephant
            0.9f // Pig
        };

        /// <summary>
        /// Prefab path for each balloon type. Looking up a BalloonType that is missing here through
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<BalloonType, string> balloonPathDic = new Dictionary<BalloonType, string>()
        {
            { BalloonType.Bear, "homelandspritehouse.seg/prefab/交互道具/balloon_bear.prefab" },
            { BalloonType.Elephant, "homelandspritehouse.seg/prefab/交互道具/balloon_elephant.prefab" },
            { BalloonType.Pig, "homelandspritehouse.seg/prefab/交互道具/balloon_pig.prefab" }
        };

        /// <summary>
        /// Scene widgets assigned from outside. ContinueTelevision, ResetBubbleProperty,
        /// ContinuePaoPao, CloseButtonCallBack, CheckSpritePutPos and CheckGuide use theirs without
        /// a null check, so those fields must be set before these methods run. The jukebox and
        /// television calls in the volume methods go through ?. instead.
        /// </summary>
        public HlHouseFridgeWidget fridgeWidget;
        public HlHouseJuicerWidget juicerWidget;
        public HlHouseNormalRubbishWidget rubbishWidget;
        public HlHouseBathTubWidget bashTubWidget;
        public List<HlHouseNormalMaTongWidget> matongWidgets;
        public HlHouseToiletWidget toiletWidget;
        public HlHouseTeaTableWidget teaTableWidget;
        public HlHousePotWidget potWidget;
        public HlHouseJukeboxWidget jukeboxWidget;
        public HlHouseTelevisionWidget televisionWidget;
        public HlHousePlantingAreaWidget plantingAreaWidget;
        public HlHouseBoxingWidget boxingWidget;
        public HlHouseBallWidget ballWidget;
        public HlHouseSliderWidget sliderWidget;
        public HlHousePaopaoWidget paopaoWidget;
        public HlHouseNormalProjectorWidget bedRoomLight;
        public HlHouseBalloonAreaWidget balloonAreaWidget;
        public EntranceType entranceType;

        /// <summary>
        /// Positions keyed by sit-point name. SetToolTipPosByName writes each key once, and
        /// GetToolTipPosByName reads them back.
        /// </summary>
        private Dictionary<string, Vector3> _toolFallPosDic = new Dictionary<string, Vector3>();
        /// <summary>
        /// Names already forwarded by SendHideTrigger. The list is created on first use and is
        /// never cleared in this class.
        /// </summary>
        private List<string> _hideTriggerName;
        private List<GameObject> _toolNamePop;

        public bool hasOpenClickMask;
        public bool isInFreeCheckpoint;
        public bool isCloseGarden;
        public HlHouseBubbleWidget questionBubble;

        /// <summary>
        /// A single instance of the cow effect, created on the first ShowNiuEffect and then reused.
        /// </summary>
        private GameObject _niuGameobject;
        /// <summary>
        /// Pool of unlock effect instances. The indexes that ShowNewUnlockEffect returns point into
        /// this list, so entries are only ever appended, never removed.
        /// </summary>
        private List<GameObject> _newUnlcokToolEffects;
        private GameObject _showTipPosEffect;
        /// <summary>
        /// The template loaded by LoadSleepEffect from the path in _spriteSleepEffectStr.
        /// InstantiateSleepEffect clones it.
        /// </summary>
        private GameObject _spriteSleepEffect;
        private string _spriteSleepEffectStr;

        /// <summary>
        /// Registers under NAME, the key that other code passes to Facade.GetProxy.
        /// </summary>
        public HlHouseProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Builds an animation asset path from two TableDataProxy lookups. The sprite's type id
        /// names the bundle segment, and its type name prefixes the clip file. For example, type id
        /// t1 and type name n give "t1.seg/animation/n_精灵之家_拉气球_dj.anim".
        /// </summary>
        public string GetSpriteInBalloonAnimClipPath(string spriteId)
        {
            string typeId = Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).GetSpriteTypeID(spriteId);

            string spritetypeName = Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).GetSpriteTypeName(spriteId);

            Log.Info("spriteId:" + spriteId + "  typeId:" + typeId + "   typeName:" + spritetypeName);
            return typeId + ".seg/animation/" + spritetypeName + "_精灵之家_拉气球_dj.anim";
        }


        /// <summary>
        /// Set when a drag-edge registration asked for the wall layer notification with value 4.
        /// RemoveSceneObjDragEdgeCallback reads it to send the reset with 0, even when its caller
        /// passes false.
        /// </summary>
        public bool isChangeWallLayer;
        /// <summary>
        /// Camera that AttachTouchId casts touch rays from. On a device it must be assigned before
        /// the first AddInputControl call without forced attach.
        /// </summary>
        public Camera mainCamera;

        private HlHouseCameraWidget _cameraWidget;

        /// <summary>
        /// Changes only through UpdateCameraAreaType, which also fires the boxing side effect.
        /// </summary>
        public HouseAreaType CurrentCameraAreaType { get; private set; }

        private HolidayType _currentHolidayType;

        public HlHouseCameraWidget HouseCameraWidget => _cameraWidget;

        public HolidayType CurrentHolidayType => _currentHolidayType;

        /// <summary>
        /// These flags are written only by the matching Update methods below. Other code can read
        /// them but not set them directly.
        /// </summary>
        public bool IsDragCamera { get; private set; } = false;

        public bool IsPotCooking { get; private set; } = false;

        public bool IsJuicering { get; private set; } = false;

        public bool IsTeaPotPouring { get; private set; } = false;

        public bool IsTeaCupPouring { get; private set; } = false;

        public bool IsTopFlowerPouring { get; private set; } = false;

        /// <summary>
        /// Cached once in OnRegistered. It decides whether AttachTouchId binds touches and whether
        /// UpdateCameraEdgePos calls every callback or only the named one.
        /// </summary>
        public bool IsEditor { get; private set; } = false;

        /// <summary>
        /// 是否打开物品ui容器窗口
        /// </summary>
        public bool isOpenUiContainer = false;

        public bool isFirstInGuide = true;

        /// <summary>
        /// Runs when the proxy is registered with Facade. It caches the editor flag and the
        /// entrance type from GameProxy, so both reflect the state at registration and are not
        /// refreshed later.
        /// </summary>
        protected override void OnRegistered()
        {
            IsEditor = Application.isEditor;

            entranceType = Facade.GetProxy<GameProxy>(GameProxy.NAME).GetEnterType(true);
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Copies the holiday type from HomelandCommonProxy into a field. CurrentHolidayType
        /// returns that copy, so callers see a new holiday only after this method runs again.
        /// </summary>
        public void UpdateCurrentHolidayType()
        {
            _currentHolidayType = Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME).GetCurrentHolidayType();
        }

        public void SetCurrentCameraWidget(HlHouseCameraWidget cameraWidget)
        {
            _cameraWidget = cameraWidget;
        }

        /// <summary>
        /// Starting a camera drag drops any following sprite through RemoveCurrentFollowSprite with
        /// its default arguments, which call RemoveFollowState on it. Ending a drag (false) only
        /// clears the flag and restores nothing.
        /// </summary>
        public void UpdateDragCameraState(bool dragCamera)
        {
            IsDragCamera = dragCamera;

            if (IsDragCamera && CurrentFollowSprite != null)
            {
                RemoveCurrentFollowSprite();
            }
        }

        public void UpdatePotState(bool isPotCooking)
        {
            IsPotCooking = isPotCooking;
        }

        public void UpdateJuicerState(bool isJuicering)
        {
            IsJuicering = isJuicering;
        }

        public void UpdateTeaPotPouring(bool isTeaPotPouring)
        {
            IsTeaPotPouring = isTeaPotPouring;
        }

        public void UpdateTeaCupPouring(bool isTeaCupPouring)
        {
            IsTeaCupPouring = isTeaCupPouring;
        }

        public void UpdateTopFlowerPouring(bool isTopFlowerPouring)
        {
            IsTopFlowerPouring = isTopFlowerPouring;
        }

        /// <summary>
        /// Repeats of the current area are ignored, so the side effect fires only on a real change.
        /// Entering any area other than 花园 asks the boxing widget, if one is set, to AutoMove.
        /// Entering 花园 only records the area.
        /// </summary>
        public void UpdateCameraAreaType(HouseAreaType areaType)
        {
            if (CurrentCameraAreaType == areaType) return;

            CurrentCameraAreaType = areaType;

            if (CurrentCameraAreaType != HouseAreaType.花园)
            {
                if (boxingWidget != null)
                {
                    boxingWidget.AutoMove();
                }
            }
        }
        
        /// <summary>
        /// Desk tool widgets parked at the start of a drag, so that the end of the drag can take
        /// back the one that holds the same data.
        /// </summary>
        private List<HlHouseDeskToolWidget> _tempDeskTool = new List<HlHouseDeskToolWidget>();

        private List<HlHouseJuicerCupWidget> _tempJuiceCup = new List<HlHouseJuicerCupWidget>();

        public void AddDeskToolInBeginDrag(HlHouseDeskToolWidget tempDeskTool)
        {
            _tempDeskTool.Add(tempDeskTool);
        }

        /// <summary>
        /// Returns and removes the first parked widget whose Data == data. This is reference
        /// equality unless that type overloads ==. When nothing matches it returns null and leaves
        /// the list unchanged. Each begin-drag add needs one revert, or its entry stays parked.
        /// </summary>
        public HlHouseDeskToolWidget RevertDeskToolInEndDrag(HouseDeskFoodData data)
        {
            for (int i = 0; i < _tempDeskTool.Count; i++)
            {
                if (_tempDeskTool[i].Data == data)
                {
                    var temp = _tempDeskTool[i];
                    _tempDeskTool.RemoveAt(i);
                    return temp;
                }
            }

            return null;
        }

        public void AddJuiceCupInBeginDrag(HlHouseJuicerCupWidget juicerCupWidget)
        {
            _tempJuiceCup.Add(juicerCupWidget);
        }

        /// <summary>
        /// Same pattern as RevertDeskToolInEndDrag, matched on JuiceCupData against the cups parked
        /// by AddJuiceCupInBeginDrag.
        /// </summary>
        public HlHouseJuicerCupWidget RevertJuiceCupInEndDrag(HouseJuiceCupData data)
        {
            for (int i = 0; i < _tempJuiceCup.Count; i++)
            {
                if (_tempJuiceCup[i].JuiceCupData == data)
                {
                    var temp = _tempJuiceCup[i];
                    _tempJuiceCup.RemoveAt(i);
                    return temp;
                }
            }

            return null;
        }

        /// <summary>
        /// The first position stored for a name wins. Later calls with the same name return early,
        /// so a stored point never moves.
        /// </summary>
        public void SetToolTipPosByName(string spriteSitParentPointName, Vector3 pos)
        {
            if (_toolFallPosDic.ContainsKey(spriteSitParentPointName)) return;

            _toolFallPosDic.Add(spriteSitParentPointName, pos);
        }

        /// <summary>
        /// A name that was never stored returns Vector3.zero with a log, so callers cannot tell a
        /// missing point from one stored at the origin.
        /// </summary>
        public Vector3 GetToolTipPosByName(string spriteSitParentPointName)
        {
            if (_toolFallPosDic.ContainsKey(spriteSitParentPointName))
            {
                return _toolFallPosDic[spriteSitParentPointName];
            }

            Log.Info("没有存储点位：" + spriteSitParentPointName, Color.red);
            return Vector3.zero;
        }

        /// <summary>
        /// True only when a ball widget exists and the given sprite is, by reference, the
        /// SpriteWidget that the ball widget currently holds.
        /// </summary>
        public bool CheckIsBallWidget(HlHouseSpriteWidget houseSpriteWidget)
        {
            if (ballWidget != null && ballWidget.SpriteWidget == houseSpriteWidget)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Exact, case-sensitive comparison of the name against the ToString of eleven
        /// FinishFoodType members. Any other name gives false. A null name throws, because Equals
        /// is called on it.
        /// </summary>
        public bool CheckFoodIsContainWan(string finishFoodName)
        {
            if (finishFoodName.Equals(FinishFoodType.水果沙拉.ToString()) ||
                finishFoodName.Equals(FinishFoodType.炖苹果.ToString()) ||
                finishFoodName.Equals(FinishFoodType.麻辣烫.ToString()) ||
                finishFoodName.Equals(FinishFoodType.大乱炖.ToString()) ||
                finishFoodName.Equals(FinishFoodType.大杂烩.ToString()) ||
                finishFoodName.Equals(FinishFoodType.肉肉大乱炖.ToString()) ||
                finishFoodName.Equals(FinishFoodType.蔬菜大杂烩.ToString()) ||
                finishFoodName.Equals(FinishFoodType.奶香丸子汤.ToString()) ||
                finishFoodName.Equals(FinishFoodType.特殊食物_刨冰.ToString()) ||
                finishFoodName.Equals(FinishFoodType.特殊食物_小馒头.ToString()) ||
                finishFoodName.Equals(FinishFoodType.特殊食物_洋葱圈.ToString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Case-sensitive Enum.TryParse. It also returns true for numeric strings such as "2" and
        /// for comma-separated member names, since TryParse accepts both forms even when no member
        /// has that value.
        /// </summary>
        public bool CheckIsRightFinishFood(string str)
        {
            return Enum.TryParse(str, false, out FinishFoodType foodType);
        }

        /// <summary>
        /// Lowers the other living-room source rather than the area's own: the 电视机区 case lowers the
        /// jukebox, and the 音乐机区 case lowers the television. Other area types do nothing.
        /// </summary>
        public void DownLivingRoomOtherVol(HouseFurnitureAreaType type)
        {
            switch (type)
            {
                case HouseFurnitureAreaType.电视机区:
                    jukeboxWidget?.DownVoice();
                    break;
                case HouseFurnitureAreaType.音乐机区:
                    televisionWidget?.DownVoice();
                    break;
            }
        }

        /// <summary>
        /// Undoes DownLivingRoomOtherVol for the same area type, using the same crossed pairing.
        /// Missing widgets are skipped through ?.
        /// </summary>
        public void ResetLivingRoomOtherVol(HouseFurnitureAreaType type)
        {
            switch (type)
            {
                case HouseFurnitureAreaType.电视机区:
                    jukeboxWidget?.ResetVoice();
                    break;
                case HouseFurnitureAreaType.音乐机区:
                    televisionWidget?.ResetVoice();
                    break;
            }
        }

        /// <summary>
        /// Each name reaches SharjahEventProxy at most once while this proxy lives. A repeated name
        /// returns before it is sent, because the list is never cleared here.
        /// </summary>
        public void SendHideTrigger(string name)
        {
            if (_hideTriggerName == null) _hideTriggerName = new List<string>();

            if (_hideTriggerName.Contains(name))
            {
                return;
            }
            
            _hideTriggerName.Add(name);
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendHideTrigger(name);
        }
        /// <summary>
        /// Unlike SendHideTrigger, this forwards every call to SharjahEventProxy with no dedupe.
        /// </summary>
        public void SendInteractive(string toolName, bool isMission = false)
        {
            Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendGameTrigger(toolName,isMission);
        }

        public float PlayFestivalVoice()
        {
            return 0;
        }

        public void ContinueTelevision(bool isSuccess)
        {
            televisionWidget.ContinuePlayVideo(isSuccess);
        }

        public void ResetBubbleProperty()
        {
            questionBubble.hasClick = false;
        }

        public void ContinuePaoPao()
        {
            questionBubble.ContinueClickTool();
        }

        /// <summary>
        /// Hides the question bubble's GameObject and resumes the paopao widget. Both fields must
        /// already be assigned.
        /// </summary>
        public void CloseButtonCallBack()
        {
            questionBubble.gameObject.SetActive(false);
            paopaoWidget.ContinueMove();
        }

        #region 卡片随机出生在不同区域

        /// <summary>
        /// Once an area is stored under "HouseCardBornArea" and still parses as a HouseAreaType,
        /// every call returns it unchanged. Otherwise the method reads the list stored as JSON
        /// under "HouseCardBornAreaAll". If that key is absent or the list is empty, it falls back
        /// to the five default areas, then stores and returns the head of the list.
        /// </summary>
        public HouseAreaType GetCardBornArea()
        {
            var area = XPI.TempData.GetString("HouseCardBornArea");
            if (!area.IsNullOrEmpty())
            {
                if (Enum.TryParse(area, out HouseAreaType areaType))
                {
                    return areaType;
                }
            }

            // A missing JSON entry becomes an empty list, so it takes the same path as an empty
            // stored list.
            var allArea = XPI.TempData.GetJson("HouseCardBornAreaAll");
            List<HouseAreaType> areas;
            if (allArea == null)
            {
                Log.Info("HouseCardBornArea旧数据为空== 没有待选区块咯", Color.green);
                areas = new List<HouseAreaType>();
            }
            else
            {
                areas = allArea.AsList<HouseAreaType>();
            }

            for (int i = 0; i < areas.Count; i++)
            {
                Log.Info($"剩下区块数据：{areas[i]}", Color.green);
            }

            // Example: with nothing stored, the list is 厨房, 客厅, 卧室, 卫生间, 花园. After OutOfOrder,
            // whichever area sits first is stored under "HouseCardBornArea" and returned. From
            // then on, the first branch returns that same area.
            if (areas.Count == 0)
            {
                areas = new List<HouseAreaType>()
                {
                    HouseAreaType.厨房, HouseAreaType.客厅, HouseAreaType.卧室, HouseAreaType.卫生间,
                    HouseAreaType.花园
                };
                areas.OutOfOrder();
            }

            // Index 0 is always present here, because an empty list was replaced with the five
            // areas above. This method reads "HouseCardBornAreaAll" but does not write it.
            var currentType = areas[0];
            XPI.TempData.SetString("HouseCardBornArea", currentType.ToString());
            return currentType;
        }

        #endregion

        #region 精灵睡觉的手动特效
        
        /// <summary>
        /// Must run before LoadSleepEffect, which loads from this path.
        /// </summary>
        public void SetSpriteSleepEffectStr(string str)
        {
            _spriteSleepEffectStr = str;
        }
        
        /// <summary>
        /// async void, so callers cannot await it or know when it finishes. The template is kept
        /// only when the load succeeded and the proxy is not Destroyed by the time the await
        /// returns.
        /// </summary>
        public async void LoadSleepEffect()
        {
            var reference = await AppCore.Res.LoadAsync<GameObject>(_spriteSleepEffectStr,Token);
            if (reference.IsLoaded&&!Destroyed)
                _spriteSleepEffect = reference.Result;
        }

        /// <summary>
        /// Clones the loaded template as a child of transform. Called before LoadSleepEffect has
        /// finished, the template is still null and Object.Instantiate throws.
        /// </summary>
        public GameObject InstantiateSleepEffect(Transform transform)
        {

            return Object.Instantiate(_spriteSleepEffect, transform);
        }

        #endregion

        #region 牛气泡水

        /// <summary>
        /// Loads and instantiates the prefab only on the first call, then moves and activates that
        /// same instance on every later call, so only one is ever visible. A failed load or a
        /// Destroyed proxy returns before any sound plays. Both sounds play on every successful
        /// show.
        /// </summary>
        public async void ShowNiuEffect(Vector3 pos)
        {
            if (_niuGameobject == null)
            {
                var reference = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/厨房/变身牛.prefab",Token);
                if (!reference.IsLoaded || Destroyed)
                    return;
                _niuGameobject = Object.Instantiate(reference.Result);
            }
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01148.ogg");
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01033.ogg");
            _niuGameobject.transform.position = pos;
            _niuGameobject.SetActive(true);
        }

        /// <summary>
        /// Needs a ShowNiuEffect call whose load has completed, because _niuGameobject is null
        /// before that. The hide sound plays before the object is deactivated.
        /// </summary>
        public void HideNiuEffect()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01015.ogg");
            _niuGameobject.SetActive(false);
        }

        #endregion
        
        #region 通用解锁特效

        /// <summary>
        /// The first call builds the pool from a synchronous load. It names the instance with a
        /// suffix from the pool size (1 for the first) and registers it with
        /// EffectManager.ShowHolders. Each call then places, scales, activates and moves to layer 4
        /// either the first inactive instance or, when all are active, a clone of entry 0, plays
        /// the sound and returns the index for HideNewUnlockEffect. A return of -1 means the first
        /// load failed.
        /// </summary>
        public int ShowNewUnlockEffect(Vector3 pos,float localScale = 1.0f)
        {
            if (_newUnlcokToolEffects == null)
            {
                _newUnlcokToolEffects = new List<GameObject>();
                var reference = AppCore.Res.Load<GameObject>("homeland.seg/prefab/通用变身效果01_场景层_holder.prefab");
                if(reference== null ||!reference.IsLoaded)
                    return -1;
                _newUnlcokToolEffects.Add(Object.Instantiate(reference.Result));

                _newUnlcokToolEffects[_newUnlcokToolEffects.Count-1].name = "通用变身效果01_场景层_Holder" + _newUnlcokToolEffects.Count;

                App.Main.EffectManager.ShowHolders(_newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].name, _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1]);
            }
            // Example: with instances 0 and 1 both still shown, the loop finds nothing, so a third
            // is cloned from entry 0 and index 2 is returned. If index 1 is hidden later, the next
            // call reuses index 1 instead of cloning.
            for (var i = 0; i < _newUnlcokToolEffects.Count; i++)
            {
                if (!_newUnlcokToolEffects[i].activeSelf)
                {
                    _newUnlcokToolEffects[i].transform.position = pos;
                    _newUnlcokToolEffects[i].transform.localScale = Vector3.one * localScale;
                    _newUnlcokToolEffects[i].SetActive(true);
                    // ChangeLayer is skipped when the instance is already on layer 4. Clones of
                    // entry 0 copy its layer, so after the first move they usually skip this step.
                    if (_newUnlcokToolEffects[i].layer != 4)
                    {
                        _newUnlcokToolEffects[i].transform.ChangeLayer(4);
                    }
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01043.ogg");

                    return i;
                }
            }
            // Clones are not passed to ShowHolders and keep the name that Object.Instantiate gives
            // them, which ends in "(Clone)".
            _newUnlcokToolEffects.Add(Object.Instantiate(_newUnlcokToolEffects[0]));
            _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].transform.position = pos;
            _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].transform.localScale = Vector3.one * localScale;
            _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].SetActive(true);
            if (_newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].layer != 4)
            {
                _newUnlcokToolEffects[_newUnlcokToolEffects.Count - 1].transform.ChangeLayer(4);
            }
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01043.ogg");

            return _newUnlcokToolEffects.Count - 1;
        }

        /// <summary>
        /// Deactivates, without destroying, the instance at the index returned by
        /// ShowNewUnlockEffect, which frees it for reuse. An index of -1 or one beyond the pool
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public void HideNewUnlockEffect(int index)
        {
            _newUnlcokToolEffects[index].SetActive(false);
        }

        #endregion

        #region 显示教育型道具特效

        public void ShowTipPosEffect(Vector3 pos)
        {
        }

        /// <summary>
        /// Does nothing while _showTipPosEffect is null.
        /// </summary>
        public void HideTipPosEffect()
        {
            if (_showTipPosEffect == null) return;
            _showTipPosEffect.SetActive(false);
        }

        #endregion

        #region 道具浴缸进阶

        /// <summary>
        /// Parent templates keyed by the prefab's base name. GenerateWashEffectParent looks them up
        /// by the sprite's WashEffectName, which must equal one of the four keys added in
        /// PreLoadWashEffect.
        /// </summary>
        private Dictionary<string, GameObject> _oriWashEffectParentDic;

        /// <summary>
        /// One template per foam type in the range that PreLoadWashEffect walks. GenerateWashEffect
        /// clones from it.
        /// </summary>
        private Dictionary<WashEffectType, GameObject> _oriWashEffectDic;

        /// <summary>
        /// Loads the four parent templates one after another, then one template per WashEffectType.
        /// Each await can end the method early on a failed load or a Destroyed proxy, which leaves
        /// the maps partly filled; a later lookup of a missing key then throws
        /// KeyNotFoundException. The templates are scene instances that the Generate methods clone.
        /// </summary>
        public async void PreLoadWashEffect()
        {
            _oriWashEffectParentDic = new Dictionary<string, GameObject>();
            var reference1 = await  AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_红标.prefab",Token);
            if (!reference1.IsLoaded || Destroyed)
                return;
            _oriWashEffectParentDic.Add("肥皂涂泡泡特效全_红标", Object.Instantiate(reference1.Result));
            var reference2 = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_绿标.prefab",Token);
            if (!reference2.IsLoaded || Destroyed)
                return;
            _oriWashEffectParentDic.Add("肥皂涂泡泡特效全_绿标", Object.Instantiate(reference2.Result));
            var reference3 = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_蓝标.prefab",Token);
            if (!reference3.IsLoaded || Destroyed)
                return;
            _oriWashEffectParentDic.Add("肥皂涂泡泡特效全_蓝标", Object.Instantiate(reference3.Result));
            var reference4 = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_黄标.prefab",Token);
            if (!reference4.IsLoaded || Destroyed)
                return;
            _oriWashEffectParentDic.Add("肥皂涂泡泡特效全_黄标", Object.Instantiate(reference4.Result));

            _oriWashEffectDic = new Dictionary<WashEffectType, GameObject>();
            // Walks the enum by value, so every member whose value lies between 泡沫特效白 and 泡沫特效黄
            // gets a template built from its own name plus "_holder.prefab". Members outside that
            // range get none.
            for (var washType = WashEffectType.泡沫特效白; washType <= WashEffectType.泡沫特效黄; washType++)
            {
                var reference =
                    await AppCore.Res.LoadAsync<GameObject>(
                        $"homelandspritehouse.seg/prefab/浴室/{washType}_holder.prefab",Token);
                if (!reference.IsLoaded || Destroyed)
                    return;
                _oriWashEffectDic.Add(washType, Object.Instantiate(reference.Result));
            }
        }

        /// <summary>
        /// Finds the table row through Finder using the lowercased sprite id. PreLoadWashEffect
        /// must have finished first, and the row's WashEffectName must be one of its four keys.
        /// </summary>
        public GameObject GenerateWashEffectParent(string spriteId, Transform parent)
        {
            var type = Finder.Get<HlSpriteInfo>(spriteId.ToLower()).WashEffectName;
            return Object.Instantiate(_oriWashEffectParentDic[type], parent);
        }

        /// <summary>
        /// Maps soap and body-wash tools to a foam type, with several tools sharing one. Any tool
        /// not listed falls to 泡沫特效粉. GenerateWashEffect finds 泡沫特效紫 and 泡沫特效粉 only if their enum
        /// values lie inside the range that PreLoadWashEffect loaded.
        /// </summary>
        public WashEffectType GenerateWashEffectType(BathCabinetToolType toolType)
        {
            WashEffectType washType;
            switch (toolType)
            {
                case BathCabinetToolType.洗澡区_沐浴用品_小鱼肥皂:
                case BathCabinetToolType.洗澡区_沐浴用品_青蛙肥皂:
                case BathCabinetToolType.洗澡区_沐浴用品_章鱼沐浴露:
                    washType = WashEffectType.泡沫特效绿;
                    break;
                case BathCabinetToolType.洗澡区_沐浴用品_奶牛肥皂:
                case BathCabinetToolType.洗澡区_沐浴用品_企鹅沐浴露:
                    washType = WashEffectType.泡沫特效白;
                    break;
                case BathCabinetToolType.洗澡区_沐浴用品_狐狸肥皂:
                case BathCabinetToolType.洗澡区_沐浴用品_小狗肥皂:
                    washType = WashEffectType.泡沫特效红;
                    break;
                case BathCabinetToolType.洗澡区_沐浴用品_小鸭肥皂:
                case BathCabinetToolType.洗澡区_沐浴用品_鸭子沐浴露:
                case BathCabinetToolType.洗澡区_沐浴用品_长颈鹿肥皂:
                    washType = WashEffectType.泡沫特效黄;
                    break;
                case BathCabinetToolType.洗澡区_沐浴用品_河马肥皂:
                case BathCabinetToolType.洗澡区_沐浴用品_海豹沐浴露:
                    washType = WashEffectType.泡沫特效紫;
                    break;
                default:
                    washType = WashEffectType.泡沫特效粉;
                    break;
            }
            return washType;
        }

        /// <summary>
        /// Clones the preloaded template under parent. The template itself stays where it is.
        /// </summary>
        public GameObject GenerateWashEffect(WashEffectType washType, Transform parent)
        {
            return Object.Instantiate(_oriWashEffectDic[washType], parent);
        }

        #endregion

        #region 通用输入监听

        /// <summary>
        /// At most three simultaneous input controls, or two while the camera is being dragged,
        /// because CheckIsMaxInput counts the drag as one input.
        /// </summary>
        private int _maxInput = 3;

        /// <summary>
        /// 正在拖拽背景
        /// </summary>
        private bool _isDragCamera = false;

        /// <summary>
        /// Active input controls, unique by InputName. Every add and every removal is followed by
        /// SetCurrentLimitAreaType, which keeps the camera limit in step with this list.
        /// </summary>
        private List<HlHouseInputControl> _inputControlLists = new List<HlHouseInputControl>();

        /// <summary>
        /// The last limit sent to the camera. SetCurrentLimitAreaType compares against it so the
        /// notification fires only on a change.
        /// </summary>
        private HouseLimitAreaType _currentLimitAreaType = HouseLimitAreaType.默认;

        /// <summary>
        /// This flag is separate from IsDragCamera, which UpdateDragCameraState sets. Only this one
        /// affects CheckIsMaxInput.
        /// </summary>
        public void SetIsDragCameraInInputControl(bool isDragCamera)
        {
            _isDragCamera = isDragCamera;
        }

        /// <summary>
        /// 检查当前是否达到最大输入值
        /// </summary>
        /// <returns></returns>
        public bool CheckIsMaxInput()
        {
            // Example: while the camera is dragged and two controls are active, 2 >= 3 - 1 is
            // true, so the input is full. Without the drag, the same two controls give 2 >= 3,
            // which is false, and one more control fits.
            if (_isDragCamera)
            {
                return _inputControlLists.Count >= _maxInput - 1;
            }
                
            return _inputControlLists.Count >= _maxInput;
        }

        /// <summary>
        /// 重置当前输入管理的状态
        /// </summary>
        public void ResetInput()
        {
            // Clears the drag flag first, so that once ForceEndAllInput empties the list the limit
            // is back to three.
            _isDragCamera = false;
            ForceEndAllInput();
        }

        /// <summary>
        /// 监测当前输入集合里面是否存在某个特定输入
        /// </summary>
        /// <param name="inputName"></param>
        /// <returns></returns>
        public bool CheckIsContainTargetInput(string inputName)
        {
            // Matches by name only, so two different control objects with the same InputName count
            // as one.
            if (_inputControlLists.Exists(x => x.InputName == inputName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Binds the control to the finger touching it, recording the link both on the control and
        /// on the camera widget. The first pass casts a ray from every touch (up to 1000 units) and
        /// takes a hit whose own name equals InputName. The second pass takes a hit whose name
        /// occurs under parent and that has an ancestor named InputName. The first matching finger
        /// wins. If none matches, the control stays unbound and only a log is written.
        /// </summary>
        private void AttachTouchId(HlHouseInputControl inputControl, Transform parent)
        {
            // In the editor there are no touches, so no id is bound; there, UpdateCameraEdgePos
            // calls every edge callback instead of the named one.
            if (IsEditor)
                return;
            bool isFindTouchId = false;
            foreach (var touch in Input.touches)
            {
                var touchOnTriggers = UnityEngine.Physics.RaycastAll(mainCamera.ScreenPointToRay(touch.position), 1000f);
                for (int i = 0; i < touchOnTriggers.Length; i++)
                {
                    if (touchOnTriggers[i].transform.name == inputControl.InputName)
                    {
                        Log.Info("++++++ 登记输入 绑定touchId   ++++++" + touch.fingerId + "  " + inputControl.InputName + " ", Color.green);
                        isFindTouchId = true;
                        inputControl.SetTouchId(touch.fingerId);
                        _cameraWidget.SetTouchIdLinkInputControl(touch.fingerId, inputControl);
                        break;
                    }
                }

                if (isFindTouchId)
                {
                    return;
                }
            }

            Log.Info("当前所有碰撞体 绑定touchId失败 从父对象开始检测", Color.red);
            foreach (var touch in Input.touches)
            {
                var touchOnTriggers = UnityEngine.Physics.RaycastAll(mainCamera.ScreenPointToRay(touch.position), 1000f);
                for (int i = 0; i < touchOnTriggers.Length; i++)
                {
                    // GetTransform returns null for a null parent, so this pass binds nothing when
                    // AddInputControl got no parent. The Transform result is tested through
                    // Unity's implicit bool conversion.
                    if (GetTransform(parent, touchOnTriggers[i].transform.name))
                    {
                        Log.Info("当前碰撞体：" + touchOnTriggers[i].transform.name + " 在" + parent.name + " 找到目标对象，检查父层级", Color.red);

                        if (HasTargetParent(touchOnTriggers[i].transform, inputControl.InputName))
                        {
                            Log.Info("当前碰撞体：" + touchOnTriggers[i].transform.name + " 检查父层级存在" + inputControl.InputName + " ", Color.red);
                            Log.Info("++++++ 登记输入 绑定touchId   ++++++" + touch.fingerId + "  " + inputControl.InputName + " ", Color.red);
                            isFindTouchId = true;
                            inputControl.SetTouchId(touch.fingerId);
                            _cameraWidget.SetTouchIdLinkInputControl(touch.fingerId, inputControl);
                            break;
                        }
                    }
                }

                if (isFindTouchId)
                {
                    return;
                }
            }
            Log.Info(inputControl.InputName + " 未找到touch对象 检查一下", Color.red);
        }

        /// <summary>
        /// 添加输入管理
        /// </summary>
        /// <param name="inputControl"></param>
        /// <param name="parent"></param>
        /// <param name="isForceAttach"></param>
        public void AddInputControl(HlHouseInputControl inputControl, Transform parent = null, bool isForceAttach = false)
        {
            // A second add with an InputName already present returns here. The first control and
            // its touch id are kept.
            if (CheckIsContainTargetInput(inputControl.InputName)) return;
      
            _inputControlLists.Add(inputControl);
            Log.Info("++++++ 登记输入管理 ++++++" + inputControl.InputName, Color.green);

            // A forced attach skips the raycasts and binds finger id 0 directly, whichever finger
            // is actually down.
            if (isForceAttach)
            {
                Log.Info("++++++ 登记输入 强制绑定touchId   ++++++" + 0 + "  " + inputControl.InputName + " ", Color.green);
                inputControl.SetTouchId(0);
                _cameraWidget.SetTouchIdLinkInputControl(0, inputControl);
            }
            else
            {
                AttachTouchId(inputControl, parent);
            }

            SetCurrentLimitAreaType();
        }

         /// <summary>
         /// Walks from the target's parent up to the root. The target's own name is not checked
         /// here; a hit named InputName itself is matched in the first pass of AttachTouchId.
         /// </summary>
         protected bool HasTargetParent(Transform target, string parentName)
        {
            if (target == null)
            {
                return false;
            }
            Transform parent = target.parent;
            while (parent != null)
            {
                if (parent.name == parentName)
                {
                    return true;
                }
                parent = parent.parent;
            }

            return false;
        }


        /// <summary>
        /// Depth-first search. A child found by Transform.Find comes first, then each child's
        /// subtree in sibling order, and the first match is returned, or null. Transform.Find
        /// treats a name containing '/' as a path.
        /// </summary>
        protected Transform GetTransform(Transform target, string childName)
        {
            if (target == null)
            {
                return null;
            }
            Transform current = target.Find(childName);
            if (current != null)
            {
                return current;
            }
            Transform result = null;
            for (int i = 0; i < target.childCount; i++)
            {
                current = target.GetChild(i);
                result = GetTransform(current, childName);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }
       

        /// <summary>
        /// 移除输入管理
        /// </summary>
        /// <param name="inputControl"></param>
        public void RemoveInputControl(HlHouseInputControl inputControl)
        {
            // Finds the stored entry by InputName, but unlinks the camera with the TouchId of the
            // passed control, then marks that control unbound with -1 and recomputes the limit. If
            // nothing matches, only a log is written and no state changes.
            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                if (_inputControlLists[i].InputName == inputControl.InputName)
                {
                    Log.Info("------ 移除输入管理 -------    " + inputControl.TouchId + "  " + inputControl.InputName, Color.green);
                    _cameraWidget.RemoveTouchIdLinkInputControl(inputControl.TouchId);
                    inputControl.SetTouchId(-1);
                    _inputControlLists.RemoveAt(i);
                    SetCurrentLimitAreaType();
                    return;
                }
            }
            Log.Info("检查检查 未找到目标inputControl：" + inputControl.InputName, Color.red);
        }

        private void SetCurrentLimitAreaType()
        {
            // Takes the largest HouseLimitAreaType value among the active controls, starting from
            // 默认, so an empty list gives 默认. The enums compare by number. One control with a
            // higher value decides the limit until it is removed, and then the next largest
            // applies.
            HouseLimitAreaType limitAreaType = HouseLimitAreaType.默认;

            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                if (_inputControlLists[i].LimitAreaType > limitAreaType)
                {
                    limitAreaType = _inputControlLists[i].LimitAreaType;
                }
            }

            if (limitAreaType != _currentLimitAreaType)
            {
                _currentLimitAreaType = limitAreaType;
                // Sent only when the computed type differs from the last one sent, so removing a
                // control that did not set the maximum sends nothing.
                Facade.SendNotification("hlhousecameracmds_update_camera_limit", _currentLimitAreaType);
                Log.Info(" 当前限制区间更改为 ：" + _currentLimitAreaType.ToString(), Color.magenta);
            }
        }

        /// <summary>
        /// 内部逻辑功能强制终止输入
        /// </summary>
        public void ForceEndAllInput()
        {
            // Calls ForceEndInput on whichever control sits at index 0, up to the starting count
            // times; the Count guard stops early once the list is empty. If ForceEndInput removes
            // the control from this list, each pass reaches the next control. If it does not, the
            // same control is ended repeatedly, and the Clear below empties the list either way.
            var count = _inputControlLists.Count;

            for (int i = 0; i < count; i++)
            {
                if (_inputControlLists.Count > 0)
                {
                    _inputControlLists[0].ForceEndInput();
                }
            }

            // After this point no control remains listed, and the limit recomputed below falls
            // back to 默认.
            if (count != 0)
            {
                _inputControlLists.Clear();
            }

            SetCurrentLimitAreaType();
        }

        #endregion

        #region 切换场景 相机边界判断

        /// <summary>
        /// One callback per input name, called with the position passed to UpdateCameraEdgePos.
        /// </summary>
        private Dictionary<string, Action<Vector3>> _sceneObjDragEdgeCallbackDic = new Dictionary<string, Action<Vector3>>();

        /// <summary>
        /// A duplicate name keeps the first callback and only logs, yet edge checking is still
        /// switched on. With isSetWallToWaterLayer, the method marks isChangeWallLayer and sends
        /// the wall-layer notification with 4; RemoveSceneObjDragEdgeCallback later answers it with
        /// 0.
        /// </summary>
        public void SetSceneObjDragEdgeCallback(string inputName, Action<Vector3> inEdgeCallback, bool isSetWallToWaterLayer = false)
        {
            if (_sceneObjDragEdgeCallbackDic.ContainsKey(inputName))
            {
                Log.Info("SetSceneObjDragEdgeCallback重复注册：" + inputName, Color.red);
            }
            else
            {

                _sceneObjDragEdgeCallbackDic.Add(inputName, inEdgeCallback);
            }

            _cameraWidget.isNeedJudgeScreenEdge = true;
            if (isSetWallToWaterLayer)
            {
                isChangeWallLayer = true;
                Facade.SendNotification("homelandspritehousecmds_drag_item_change_wall_layer", 4);
            }
        }

        /// <summary>
        /// Edge checking is switched off on any removal, whether or not other names remain
        /// registered. The wall layer is reset to 0 when the caller asks (the default) or when a
        /// registration changed it, so passing false cannot leave behind a wall changed by this
        /// proxy.
        /// </summary>
        public void RemoveSceneObjDragEdgeCallback(string inputName, bool isSetWallToDefaultLayer = true)
        {
            _cameraWidget.isNeedJudgeScreenEdge = false;

            if (!_sceneObjDragEdgeCallbackDic.ContainsKey(inputName))
            {
                Log.Info("SetSceneObjDragEdgeCallback 没有找到注册对象：" + inputName, Color.red);
            }
            else
            {
                _sceneObjDragEdgeCallbackDic.Remove(inputName);
            }
            if (isSetWallToDefaultLayer || isChangeWallLayer)
            {
                isChangeWallLayer = false;
                Facade.SendNotification("homelandspritehousecmds_drag_item_change_wall_layer", 0);
            }
        }

        /// <summary>
        /// In the editor, every registered callback gets the position, whatever inputName says. On
        /// a device, only the callback under inputName runs, and an unknown or empty name does
        /// nothing.
        /// </summary>
        public void UpdateCameraEdgePos(Vector3 pos, string inputName = "")
        {
            if (IsEditor)//编辑器下 相机边界看起来都要相机移动接下
            {
                foreach (var callback in _sceneObjDragEdgeCallbackDic)
                {
                    callback.Value(pos);
                }
            }
            else
            {
                if (!_sceneObjDragEdgeCallbackDic.ContainsKey(inputName)) return;
                _sceneObjDragEdgeCallbackDic[inputName](pos);
            }
        }

        #endregion

        #region 切换场景 精灵挂起管理

        /// <summary>
        /// For each name, asks every active input control whether it still refers to that sprite.
        /// Only names that no control claims get the exit-hanging notification. Example: with names
        /// [a, b] and one control reporting a, only b is sent. An empty name list sends nothing.
        /// </summary>
        public void CheckCurrentHanging(List<string> removeSpriteName)
        {
            bool hasInput = false;
            for (int i = 0; i < removeSpriteName.Count; i++)
            {
                hasInput = false;
                for (int j = 0; j < _inputControlLists.Count; j++)
                {
                    if (_inputControlLists[j].CheckIsExistSpriteName(removeSpriteName[i]))
                    {
                        hasInput = true;
                        break;
                    }
                }

                if (!hasInput)
                {
                    Log.Info("-----删除道具悬停精灵：" + removeSpriteName[i], Color.blue);
                    Facade.SendNotification("hlhousespritecmds_exit_tool_hanging_state", removeSpriteName[i]);
                }
            }
        }

        #endregion

        #region 切换场景 拖拽精灵与关闭ui交互限制

        /// <summary>
        /// 检查当前是否正在拖拽精灵，为了防止出现拖拽精灵同时关闭ui后，目标精灵无法放下的限制
        /// </summary>
        /// <returns></returns>
        public bool CheckHasSpriteOnDrag()
        {
            // Uses a substring test, so any input whose name contains SPRITE_CHECK_NAME counts as
            // a dragged sprite, and the first such input returns true.
            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                if (_inputControlLists[i].InputName.Contains(SPRITE_CHECK_NAME))
                {
                    Log.Info("当前手上有拖拽精灵：" + _inputControlLists[i].InputName + " 跳出关闭ui检测");
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region 抽取开始时的对话

        /// <summary>
        /// Voice keys that are playing now. A key stays listed until its timeout removes it, which
        /// blocks the same line from repeating in the meantime.
        /// </summary>
        private List<string> _currentMissionVoiceKey;

        /// <summary>
        /// Each call overwrites this with the newest timeout handle.
        /// </summary>
        private ITimeHandler _currentMissionVoiceTimeHandle;

        /// <summary>
        /// 有倒计时，不用每次都添加一个倒计时，节省性能
        /// </summary>
        public void ReadSpriteMissionWord(string toolName, int sex)
        {
            // Example: two calls for the same tool and sex inside the clip's length resolve to the
            // same key, so the second call returns early. Once the timeout fires after the clip's
            // Length, the key can play again. Lines with different keys can overlap. An empty key
            // plays nothing, although the list is still created first.
            var voiceKey = Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).ToolGeMissionVoiceKey(toolName, sex);
            if (_currentMissionVoiceKey == null) _currentMissionVoiceKey = new List<string>();
            if (voiceKey == string.Empty) return;
            if (_currentMissionVoiceKey.Contains(voiceKey)) return;
            _currentMissionVoiceKey.Add(voiceKey);
            //语音播报的路径
            var voiceStr = "homelandaudio.seg/homelandspritehouse/audio/voice/" + voiceKey + ".ogg";
            float timeLenth = Audio.Voice.Play(voiceStr).Length;
            _currentMissionVoiceTimeHandle = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _currentMissionVoiceKey.Remove(voiceKey);
            }, timeLenth);
        }
        

        #endregion

        #region 各类任务循环

        /// <summary>
        /// 付费任务道具 and 免费任务道具 name the two pools that draws take turns on. 空 is never chosen by
        /// UpdateCurrentToolType, and passing it there leaves the current type unchanged.
        /// </summary>
        public enum ToolType
        {
            付费任务道具,
            免费任务道具,
            空
        }

        /// <summary>
        /// Says which paid pool a paid draw tries first. 家具类 starts with the paid furniture pool
        /// and 道具类 with the fridge pool; the other pool is the fallback.
        /// </summary>
        public enum FlowerToolType
        {
            家具类,
            道具类
        }

        /// <summary>
        /// 循环出栈的家居数据
        /// </summary>
        public List<HlHouseFurnitureBaseWidget> stackToolMissionFurnitures = new List<HlHouseFurnitureBaseWidget>();
        /// <summary>
        /// The stack lists hold the full candidate sets filled by AddToolMissionFurniture. The temp
        /// lists are working copies that draws remove from, rebuilt from the stacks by
        /// ResetStackTargetToolMission or by the refills in GetFreeStage.
        /// </summary>
        public List<HlHouseFurnitureBaseWidget> stackFlowerToolMissionFurnitures = new List<HlHouseFurnitureBaseWidget>();
        public List<HlHouseFridgeToolWidget> stackMissionFridgeFoodLists = new List<HlHouseFridgeToolWidget>();
        public List<HlHouseFurnitureBaseWidget> tempToolMissionFurnitures = new List<HlHouseFurnitureBaseWidget>();
        public List<HlHouseFurnitureBaseWidget> tempFlowerToolMissionFurnitures = new List<HlHouseFurnitureBaseWidget>();
        public List<HlHouseFridgeToolWidget> tempMissionFridgeFoodLists = new List<HlHouseFridgeToolWidget>();

        /// <summary>
        /// Sprites that hold a mission now. CheckIsExistTool reads this list so that no tool is
        /// handed to two sprites at once.
        /// </summary>
        private List<HlHouseSpriteWidget> _currentMissionSprites = new List<HlHouseSpriteWidget>();



        /// <summary>
        /// A fridge tool goes to the fridge pool, and the furniture argument is then ignored.
        /// Otherwise a furniture with Price above 0 joins the paid pool, and one with Price 0 or
        /// less joins the free pool. Adds are not deduplicated, and the temp pools see new entries
        /// only after the next rebuild or refill.
        /// </summary>
        public void AddToolMissionFurniture(HlHouseFurnitureBaseWidget furnitureBaseWidget,
            HlHouseFridgeToolWidget fridgeTool = null)
        {
            if (fridgeTool == null)
            {
                if (furnitureBaseWidget.Price > 0)
                {
                    stackFlowerToolMissionFurnitures.Add(furnitureBaseWidget);
                }
                else
                {
                    stackToolMissionFurnitures.Add(furnitureBaseWidget);
                }
            }
            else
            {
                stackMissionFridgeFoodLists.Add(fridgeTool);
            }
        }

        /// <summary>
        /// Moves a furniture from the paid stack to the free stack. The name test finds it by
        /// toolName, but Remove drops only this exact object. Unless the free stack already has
        /// that toolName, the furniture is retagged 免费任务道具 and added. The temp pools are untouched,
        /// so the change shows only after a rebuild or refill.
        /// </summary>
        public void RecoverFlowerToolToTempMiss(HlHouseFurnitureBaseWidget changeWidget)
        {
            if (stackFlowerToolMissionFurnitures.Exists(x => x.toolName == changeWidget.toolName))
            {
                Log.Info(changeWidget.toolName + " 消耗小红花任务移除列表", Color.yellow);
                stackFlowerToolMissionFurnitures.Remove(changeWidget);
            }

            if (!stackToolMissionFurnitures.Exists(x => x.toolName == changeWidget.toolName))
            {
                Log.Info(changeWidget.toolName + " 增加到免费任务去",Color.yellow);
                changeWidget.toolType = ToolType.免费任务道具;
                stackToolMissionFurnitures.Add(changeWidget);
            }
        }

        /// <summary>
        /// 初始化抽取，执行一次就好了
        /// </summary>
        public void ResetStackTargetToolMission()
        {
            // Copies the stacks so that later draws shrink only the copies, then passes each copy
            // through OutOfOrder.
            tempToolMissionFurnitures = new List<HlHouseFurnitureBaseWidget>(stackToolMissionFurnitures);
            tempFlowerToolMissionFurnitures = new List<HlHouseFurnitureBaseWidget>(stackFlowerToolMissionFurnitures);
            tempMissionFridgeFoodLists = new List<HlHouseFridgeToolWidget>(stackMissionFridgeFoodLists);

            tempToolMissionFurnitures.OutOfOrder();
            tempFlowerToolMissionFurnitures.OutOfOrder();
            tempMissionFridgeFoodLists.OutOfOrder();
            
            HlHouseFurnitureBaseWidget balloonToolTask = null; 
            // Tags every free entry and remembers 卧室_家具_气球机. If it is present, it is moved to
            // index 0, so the first free draw takes it unless lastToolName or an existing mission
            // excludes it. With several entries of that name, the last one found is moved.
            for (int i = 0; i < tempToolMissionFurnitures.Count; i++)
            {
                Log.Info("当前初始化免费任务："+ tempToolMissionFurnitures[i].toolName,Color.yellow);
                tempToolMissionFurnitures[i].toolType = ToolType.免费任务道具;
                if (tempToolMissionFurnitures[i].toolName == FurnitureType.卧室_家具_气球机.ToString())
                {
                    balloonToolTask = tempToolMissionFurnitures[i];
                }
            }

            if (balloonToolTask != null)
            {
                Log.Info("把："+balloonToolTask.toolName + " 提到首位",Color.green);
                tempToolMissionFurnitures.Remove(balloonToolTask);
                tempToolMissionFurnitures.Insert(0,balloonToolTask);
            }
           
            
            for (int i = 0; i < tempFlowerToolMissionFurnitures.Count; i++)
            {
                Log.Info("当前初始化付费任务："+ tempFlowerToolMissionFurnitures[i].toolName, Color.yellow);
                tempFlowerToolMissionFurnitures[i].toolType = ToolType.付费任务道具;
            }
          
            for (int i = 0; i < tempMissionFridgeFoodLists.Count; i++)
            {
                Log.Info("当前初始化冰箱道具任务："+ tempMissionFridgeFoodLists[i].toolName, Color.yellow);
            }

            // Both branches set 家具类, so after this call a paid draw starts with the furniture
            // pool.
            if (Random.Range(0, 2) == 0)
            {
                _flowerToolType = FlowerToolType.家具类;
                Log.Info($"初始默认付费道具类型：{_flowerToolType}");
            }
            else
            {
                _flowerToolType = FlowerToolType.家具类;
                Log.Info($"初始默认付费道具类型：{_flowerToolType}");
            }
        }
        
        /// <summary>
        /// The pool that the next draw tries first. It starts as paid.
        /// </summary>
        private ToolType _toolType = ToolType.付费任务道具;

        private FlowerToolType _flowerToolType = FlowerToolType.家具类;

        /// <summary>
        /// Outside the free checkpoint, this switches to the pool opposite to the last mission's
        /// type. Inside the checkpoint the call is ignored, and GetFreeStage manages _toolType on
        /// its own. GetFlowerStage also sets _toolType after each draw, and a later call here
        /// overrides that.
        /// </summary>
        public void UpdateCurrentToolType(ToolType lastToolType)
        {
            if (isInFreeCheckpoint)
            {
                return;
            }

            if (lastToolType == ToolType.免费任务道具)
            {
                _toolType = ToolType.付费任务道具;
                Log.Info("${上一个是免费 下一个就是付费}", Color.yellow);
            }
            else if (lastToolType == ToolType.付费任务道具)
            {
                _toolType = ToolType.免费任务道具;
                Log.Info("${上一个是付费 下一个就是免费}", Color.yellow);
            }
        }
        
        /// <summary>
        /// A fridge draw comes back with fridgeWidget as the first element and the fridge tool as
        /// the second. A furniture draw has null as the second element, and (null, null) means
        /// nothing qualified.
        /// </summary>
        public (HlHouseFurnitureBaseWidget,HlHouseFridgeToolWidget) GetTargetToolMission(string lastToolName)
            {
            Log.Info(string.Format("当前是否处于免费阶段：{0}  _toolType:{1}  _flowerToolType：{2} ", isInFreeCheckpoint, _toolType, _flowerToolType));
            if (isInFreeCheckpoint)
            {
                return GetFreeStage(lastToolName);
            }
            else
            {
                return GetFlowerStage(lastToolName);
            }
        }

        /// <summary>
        /// 循环动作封装
        /// 1.如果冰箱可抽取的两样道具不满足条件则返回
        /// 2.出栈的数量低于一个时，对栈中任务进行重置
        /// 3.检查是否抽中冰箱，不为空则返回
        /// 4.检查是否只有一个家居，为空则返回， 因为保证了1.的条件才会发生这个情况
        /// 5.任务抽取完毕后会对数据进行重置
        /// </summary>
        private (HlHouseFurnitureBaseWidget, HlHouseFridgeToolWidget) GetFreeStage(string lastToolName)
        {
            // Inside the free checkpoint, _toolType changes only here. When both paid pools are
            // empty, they are refilled from the stacks and this draw is forced free. When the free
            // pool is empty, it is refilled and the draw is forced paid; paid wins if both happen
            // at once. Refills copy the stacks without OutOfOrder.
            if (tempFlowerToolMissionFurnitures.Count + tempMissionFridgeFoodLists.Count == 0)
            {
                Log.Info("tempFlowerToolMissionFurnitures+ tempMissionFridgeFoodLists总和为0 这次就抽免费任务家具",Color.yellow);
                _toolType = ToolType.免费任务道具;
                tempFlowerToolMissionFurnitures = new List<HlHouseFurnitureBaseWidget>(stackFlowerToolMissionFurnitures);
                tempMissionFridgeFoodLists = new List<HlHouseFridgeToolWidget>(stackMissionFridgeFoodLists);
            }

            if (tempToolMissionFurnitures.Count == 0)
            {
                Log.Info("tempToolMissionFurnitures总和为0 这次就抽付费任务道具or家具",Color.yellow);
                _toolType = ToolType.付费任务道具;
                tempToolMissionFurnitures = new List<HlHouseFurnitureBaseWidget>(stackToolMissionFurnitures);
            }

            HlHouseFurnitureBaseWidget widget = null;
            HlHouseFridgeToolWidget fridge = null;
 
            // Example: paid pool [A], empty fridge pool, enough flowers. A is drawn and the paid
            // pools are now empty. The next call refills them and draws free. Free draws continue
            // until the free pool empties, and the call after that refills it and returns to paid.
            if (_toolType == ToolType.付费任务道具)
            {
                var flowerCount = Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetFlowerCount();
                if (_flowerToolType == FlowerToolType.家具类)
                {
                    widget = GetStackFlowerToolMissionFurniture(lastToolName, flowerCount);
                    if (widget == null)
                    {
                        fridge = GetStackMissionFridgeFoodList(lastToolName, flowerCount);
                        if (fridge == null)
                        {
                            Log.Info("付费类家具道具都没有 直接转到免费道具", Color.yellow);
                        }
                        else
                        {
                            Log.Info($"----- 抽中付费道具：{fridge.FoodType} -----", Color.yellow);
                            return (fridgeWidget, fridge);
                        }
                    }
                    else
                    {
                        // A paid furniture hit makes the fridge pool go first next time, and a
                        // fridge hit switches back. So while both have candidates, paid draws
                        // alternate between the two pools.
                        _flowerToolType = FlowerToolType.道具类; 
                        Log.Info("----- 抽中付费家具：" + widget.toolName + " -----", Color.yellow);
                        return (widget, null);
                    }
                }
                else if (_flowerToolType == FlowerToolType.道具类)
                {
                    fridge = GetStackMissionFridgeFoodList(lastToolName, flowerCount);
                    if (fridge == null)
                    {
                        widget = GetStackFlowerToolMissionFurniture(lastToolName, flowerCount);
                        if (widget == null)//都没有，轮到免费家居
                        {
                            Log.Info("付费类家具道具都没有 直接转到免费家具",Color.yellow);
                        }
                        else
                        {
                            Log.Info("----- 抽中付费家具：" + widget.toolName + " -----", Color.yellow);
                            return (widget, null);
                        }
                    }
                    else
                    {
                        _flowerToolType = FlowerToolType.家具类;
                        Log.Info($"----- 抽中付费家具：{fridge.FoodType} -----", Color.yellow);
                        return (fridgeWidget, fridge);
                    }
                }
            }

            // Reached when the type is free or when no paid tool was affordable. In the second
            // case _toolType stays paid, so the next call tries the paid pools first again.
            Log.Info("开始抽取免费家具", Color.yellow);
            widget = GetStackToolMissionFurniture(lastToolName);
            if (widget == null)
            {
                Log.Info("找不到对应的免费家具", Color.yellow);
                return (null, null);
            }
            else
            {
                Log.Info("----- 抽中免费家具：" + widget.toolName + " -----", Color.yellow);
                return (widget, null);
            }
        }
        
        /// <summary>
        /// 循环动作封装
        /// 1.如果冰箱可抽取的两样道具不满足条件则返回
        /// 2.出栈的数量低于一个时，对栈中任务进行重置
        /// 3.检查是否抽中冰箱，不为空则返回
        /// 4.检查是否只有一个家居，为空则返回， 因为保证了1.的条件才会发生这个情况
        /// 5.任务抽取完毕后会对数据进行重置
        /// </summary>
        private (HlHouseFurnitureBaseWidget, HlHouseFridgeToolWidget) GetFlowerStage(string lastToolName)
        {
            // Outside the free checkpoint, each draw flips _toolType. Any paid hit sets the next
            // draw to free, and reaching the free draw sets it to paid, even when the paid pools
            // had nothing affordable. This method never refills: exhausted temp pools stay empty
            // until ResetStackTargetToolMission, and an empty free pool yields (null, null).
            HlHouseFurnitureBaseWidget widget = null;
            HlHouseFridgeToolWidget fridge = null;

            if (_toolType == ToolType.付费任务道具)
            {
                var flowerCount = Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetFlowerCount();
                if (_flowerToolType == FlowerToolType.家具类)
                {
                    widget = GetStackFlowerToolMissionFurniture(lastToolName, flowerCount);
                    if (widget == null)
                    {
                        fridge = GetStackMissionFridgeFoodList(lastToolName, flowerCount);
                        if (fridge == null)
                        {
                            Log.Info("付费类家具道具都没有 直接转到免费道具",Color.yellow);
                        }
                        else
                        {
                            _toolType = ToolType.免费任务道具;
                            Log.Info($"----- 抽中付费道具：{fridge.FoodType} -----", Color.yellow);
                            return (fridgeWidget, fridge);
                        }
                    }
                    else
                    {
                        _toolType = ToolType.免费任务道具;
                        _flowerToolType = FlowerToolType.道具类;
                        Log.Info("----- 抽中付费家具：" + widget.toolName + " -----", Color.yellow);
                        return (widget, null);
                    }
                }
                else if (_flowerToolType == FlowerToolType.道具类)
                {
                    fridge = GetStackMissionFridgeFoodList(lastToolName, flowerCount);
                    if (fridge == null)
                    {
                        widget = GetStackFlowerToolMissionFurniture(lastToolName, flowerCount);
                        if (widget == null)
                        {
                            Log.Info("付费类家具道具都没有 直接转到免费道具",Color.yellow);
                        }
                        else
                        {
                            _toolType = ToolType.免费任务道具;
                            Log.Info("----- 抽中付费家具：" + widget.toolName + " -----", Color.yellow);
                            return (widget, null);
                        }
                    }
                    else
                    {
                        _toolType = ToolType.免费任务道具;
                        _flowerToolType = FlowerToolType.家具类;
                        Log.Info($"----- 抽中付费道具：{fridge.FoodType} -----", Color.yellow);
                        return (fridgeWidget, fridge);
                    }
                }
            }
            // Example: paid hit, then free, then paid again. While both sides have candidates,
            // draws alternate one by one, and a paid miss still counts as a paid turn.
            _toolType = ToolType.付费任务道具;
            Log.Info("开始抽取免费道具", Color.yellow);
            widget = GetStackToolMissionFurniture(lastToolName);
            if (widget == null)
            {
                Log.Info("找不到对应的免费道具", Color.yellow);
                return (null, null);
            }
            else
            {
                Log.Info("----- 抽中免费道具：" + widget.toolName + " -----", Color.yellow);
                return (widget, null);
            }
        }
        
        /// <summary>
        /// Takes the first entry, in pool order, that the current flower count covers, that differs
        /// from lastToolName and that no mission sprite holds. Only the temp pool loses it.
        /// Example: 2 flowers with pool [X price 5, Y price 1] skips X, returns Y and leaves [X].
        /// </summary>
        private HlHouseFurnitureBaseWidget GetStackFlowerToolMissionFurniture(string lastToolName, int currentFlower)
        {
            for (int i = 0; i < tempFlowerToolMissionFurnitures.Count; i++)
            {
                if (currentFlower >= tempFlowerToolMissionFurnitures[i].Price &&
                    tempFlowerToolMissionFurnitures[i].toolName != lastToolName &&
                    !CheckIsExistTool(tempFlowerToolMissionFurnitures[i].toolName))
                {
                    var widget = tempFlowerToolMissionFurnitures[i];
                    tempFlowerToolMissionFurnitures.RemoveAt(i);
                    return widget;
                }
            }

            Log.Info("没有找到符合条件的付费家具信息", Color.yellow);
            return null;
        }
        
        /// <summary>
        /// 冰箱道具任务池
        /// </summary> 
        private HlHouseFridgeToolWidget GetStackMissionFridgeFoodList(string lastToolName, int currentFlower)
        {
            // Same selection rule as the paid furniture pool, with the same exclusions, applied to
            // the fridge tools.
            for (int i = 0; i < tempMissionFridgeFoodLists.Count; i++)
            {
                if (currentFlower >= tempMissionFridgeFoodLists[i].Price &&
                    tempMissionFridgeFoodLists[i].toolName != lastToolName &&
                    !CheckIsExistTool(tempMissionFridgeFoodLists[i].toolName))
                {
                    var widget = tempMissionFridgeFoodLists[i];
                    tempMissionFridgeFoodLists.RemoveAt(i);
                    return widget;
                }
            }
            Log.Info("没有找到符合条件的付费道具信息", Color.yellow);
            return null;
        }

        /// <summary>
        /// Same order and exclusions as the paid pools, but with no price test. A null result means
        /// every remaining free entry is either lastToolName or already held.
        /// </summary>
        private HlHouseFurnitureBaseWidget GetStackToolMissionFurniture(string lastToolName)
        {
            for (int i = 0; i < tempToolMissionFurnitures.Count; i++)
            {
                if (tempToolMissionFurnitures[i].toolName != lastToolName
                    && !CheckIsExistTool(tempToolMissionFurnitures[i].toolName))
                {
                    var widget = tempToolMissionFurnitures[i];
                    tempToolMissionFurnitures.RemoveAt(i);
                    return widget;
                }
            }
            Log.Info("没有找到符合条件的付费道具信息", Color.yellow);
            return null;
        }

        public int GetMissionSpriteCount()
        {
            if (_currentMissionSprites == null)
                return 0;
            else
                return _currentMissionSprites.Count;
        }

        #endregion

        #region 每局道具任务

        /// <summary>
        /// Only sprites that have a MissionFurniture count. Furniture missions are matched by
        /// toolName. Fridge missions are matched by the name of their FridgeFoodType, so a fridge
        /// tool's toolName must equal that enum name to be seen as taken.
        /// </summary>
        private bool CheckIsExistTool(string toolName)
        {
            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i].MissionFurniture != null)
                {
                    if (_currentMissionSprites[i].MissFridgeToolType == FridgeFoodType.空)
                    {
                        if (_currentMissionSprites[i].MissionFurniture.toolName == toolName)
                            return true;
                    }
                    else
                    {
                        if (_currentMissionSprites[i].MissFridgeToolType.ToString() == toolName)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the finish notification for the first mission sprite only, because the loop
        /// returns after one pass. The log reads MissionFurniture.toolName, so that sprite must
        /// have a mission furniture.
        /// </summary>
        public void CheatCompleteMission()
        {
            if (_currentMissionSprites == null) return;
            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                Log.Info("作弊完成任务：" + _currentMissionSprites[i].transform.name + ":" + _currentMissionSprites[i].MissionFurniture.toolName);
                Facade.SendNotification("homelandspritehousecmds_finish_mission", _currentMissionSprites[i].SpriteId);
                return;
            }
        }

        #region 流程相关任务池
        /// <summary>
        /// 创建精灵时的任务集合
        /// </summary>
        /// <param name="spriteWidget"></param>
        public void SetCurrentMissionSprite(HlHouseSpriteWidget spriteWidget)
        {
            // No duplicate check, so adding the same sprite twice lists it twice.
            _currentMissionSprites.Add(spriteWidget);
        }

        /// <summary>
        /// Matches by SpriteId, which is how CheckIsFree decides that a sprite is on a mission.
        /// </summary>
        public bool CheckIsExistTargetMissionSprite(string spriteId)
        {
            if (_currentMissionSprites.Exists(x => x.SpriteId == spriteId))
                return true;
            return false;
        }

        /// <summary>
        /// Drops entries with this SpriteId without completing their missions, unlike
        /// CompleteTargetMissionSprite.
        /// </summary>
        public void RemoveCurrentMissionSprite(string spriteId)
        {
            if (_currentMissionSprites == null) return;

            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i].SpriteId == spriteId)
                    _currentMissionSprites.RemoveAt(i);
            }
        }

        /// <summary>
        /// Calls CompleteMission on the sprite before dropping it from the list, so the sprite can
        /// still act on its own mission while finishing.
        /// </summary>
        public void CompleteTargetMissionSprite(string spriteId)
        {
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
        /// 获取当前已经创建的任务精灵
        /// </summary>
        /// <returns></returns>
        public HlHouseSpriteWidget GetTargetMissionSprite(string spriteId)
        {
            // Returns the first mission sprite with this SpriteId, or null.
            if (_currentMissionSprites == null) return null;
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
        /// Passing string.Empty as spriteId matches any sprite, so the call returns the first
        /// mission sprite that waits for that fridge type.
        /// </summary>
        public HlHouseSpriteWidget GetTargetMissionSprite(FridgeFoodType type,string spriteId)
        {
            if (_currentMissionSprites == null) return null;
            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i].SpriteId == spriteId || spriteId == string.Empty)
                {
                    if ( _currentMissionSprites[i].MissFridgeToolType == type)
                    {
                        return _currentMissionSprites[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only furniture missions are matched by toolName, and the search stops at the first
        /// match. By default it sends the finish notification for that sprite. Passing false only
        /// reports that some sprite wants this tool.
        /// </summary>
        public bool CheckTargetMissionTypeSprite(string toolName, bool isAutoFinishMission = true)
        {
            if (_currentMissionSprites != null)
            {
                for (int i = 0; i < _currentMissionSprites.Count; i++)
                {
                    if (_currentMissionSprites[i].MissionFurniture != null)
                    {
                        if (_currentMissionSprites[i].MissionFurniture.toolName == toolName)
                        {
                            if (isAutoFinishMission)
                            {
                                Facade.SendNotification("homelandspritehousecmds_finish_mission",
                                    _currentMissionSprites[i].SpriteId);
                            }

                            return true;
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        #endregion

        #region 各共任务关卡相关功能特性
        /// <summary>
        /// 相机触碰时可前往的任务精灵
        /// </summary>
        /// <returns></returns>
        public HlHouseSpriteWidget GetMissionSprite()
        {
            // Returns the first mission sprite in list order that is neither in an interaction nor
            // being force-moved, or null when all are busy or none exist.
            if (_currentMissionSprites == null) return null;
            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                var widget = _currentMissionSprites[i];

                if (!widget.CheckIsInInteractive() && !widget.IsForceMoveToTarget)
                {
                    return widget;
                }
            }
            return null;
        }


        /// <summary>
        /// Only for the 种植区_新家具_种子车 mission. If the sprite is within 5 + 0.2 = 5.2 units of the
        /// planting car, the guide check runs with camera movement allowed. Example: at 5.1 units
        /// it runs, at 5.3 it does not. plantingAreaWidget must be set.
        /// </summary>
        public void CheckSpritePutPos(HlHouseSpriteWidget houseSpriteWidget)
        {
            if (houseSpriteWidget.MissionFurniture != null)
            {
                if (houseSpriteWidget.MissionFurniture.toolName == FurnitureType.种植区_新家具_种子车.ToString() &&
                    Vector3.Distance(houseSpriteWidget.transform.position, plantingAreaWidget.plantingCarWidget.transform.position) < 5f + 0.2f)
                {
                    CheckGuide(houseSpriteWidget, false);
                }
            }
        }

        #region 浣熊车 免费关卡引导特性
        public HlHouseSpriteWidget CurrentGuideSprite { get; private set; } = null;

        public void SetCurrentGuideSprite(HlHouseSpriteWidget spriteWidget)
        {
            CurrentGuideSprite = spriteWidget;
        }

        public void RemoveCurrentGuideSprite()
        {
            CurrentGuideSprite = null;
        }

        /// <summary>
        /// Hands the check to the planting car for 种植区_新家具_种子车 missions and returns its result. Any
        /// other sprite, or one without a mission furniture, gives false.
        /// </summary>
        public bool CheckGuide(HlHouseSpriteWidget houseSpriteWidget, bool isIgnoreCameraMove = false)
        {
            if (houseSpriteWidget.MissionFurniture != null)
                if (houseSpriteWidget.MissionFurniture.toolName == FurnitureType.种植区_新家具_种子车.ToString())
                {
                    return plantingAreaWidget.plantingCarWidget.CheckGuide(isIgnoreCameraMove);
                }

            return false;
        }
        #endregion

        #region 种子数据
        /// <summary>
        /// Walks HlToolDes by value from 种植区_种子道具_玉米 to 种植区_种子道具_草莓 inclusive. Every member in that
        /// range must map to a different seed type; a second member mapping to Corn through the
        /// default makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public Dictionary<PlantingSeedType, HlSpriteHouseTool> GetSeedData()
        {
            Dictionary<PlantingSeedType, HlSpriteHouseTool> res = new Dictionary<PlantingSeedType, HlSpriteHouseTool>();
            var proxy = Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            for (HlToolDes i = HlToolDes.种植区_种子道具_玉米; i <= HlToolDes.种植区_种子道具_草莓; i++)
            {
                res.Add(GetSeedType(i), proxy.ToolGetHouseTool(i.ToString()));
            }
            return res;
        }
       
        /// <summary>
        /// Enum.Parse is case-sensitive here and throws for a name that is not a HlToolDes member.
        /// </summary>
        public PlantingSeedType GetSeedType(string toolDes) { return GetSeedType((HlToolDes)Enum.Parse(typeof(HlToolDes),toolDes)); }
        /// <summary>
        /// Only five seed tools have a case. Every other HlToolDes value, including 种植区_种子道具_玉米,
        /// maps to Corn through the default.
        /// </summary>
        public PlantingSeedType GetSeedType(HlToolDes toolDes)
        {
            PlantingSeedType res;
            switch (toolDes)
            {
                case HlToolDes.种植区_种子道具_辣椒:
                    res = PlantingSeedType.Pepper;
                    break;
                case HlToolDes.种植区_种子道具_蘑菇:
                    res = PlantingSeedType.MushRoom;
                    break;
                case HlToolDes.种植区_种子道具_西瓜:
                    res = PlantingSeedType.Watermelon;
                    break;
                case HlToolDes.种植区_种子道具_柠檬:
                    res = PlantingSeedType.Lemon;
                    break;
                case HlToolDes.种植区_种子道具_草莓:
                    res = PlantingSeedType.Strawberry;
                    break;
                default:
                    res = PlantingSeedType.Corn;
                    break;
            }
            return res;
        }

        /// <summary>
        /// fruit_000_Apple and LiuLianHuaFruit have no case and give string.Empty. GetSeedFruitName
        /// below behaves the same way.
        /// </summary>
        public string GetPlantName(PlantingSeedType seedType)
        {
            string res = string.Empty;
            switch (seedType)
            {
                case PlantingSeedType.Corn: res = "玉米苗"; break;
                case PlantingSeedType.Pepper: res = "辣椒"; break;
                case PlantingSeedType.MushRoom: res = "小蘑菇"; break;
                case PlantingSeedType.Watermelon: res = "西瓜"; break;
                case PlantingSeedType.Lemon: res = "柠檬"; break;
                case PlantingSeedType.Strawberry: res = "草莓"; break;
            }
            return res;
        }
        public string GetSeedFruitName(PlantingSeedType seedType)
        {
            string name = string.Empty;
            switch (seedType)
            {
                case PlantingSeedType.Corn: name = "玉米"; break;
                case PlantingSeedType.Pepper: name = "辣椒"; break;
                case PlantingSeedType.MushRoom: name = "蘑菇"; break;
                case PlantingSeedType.Watermelon: name = "西瓜"; break;
                case PlantingSeedType.Lemon: name = "柠檬"; break;
                case PlantingSeedType.Strawberry: name = "草莓"; break;
            }
            return name;
        }
        /// <summary>
        /// Splits a comma list into node names, one per fruit slot: three for Corn and Strawberry,
        /// two for Lemon, Pepper and Watermelon. Types with no case, such as MushRoom, split an
        /// empty string, which yields a list holding one empty name rather than an empty list.
        /// </summary>
        public List<string> FruitParentNodeName(PlantingSeedType seedType,bool isBigFruitPos)
        {
            string temp = string.Empty;
            List<string> names = new List<string>();
            switch (seedType)
            {
                case PlantingSeedType.Corn:
                    temp = "dj_玉米001,dj_玉米002,dj_玉米003";
                    break;
                case PlantingSeedType.Lemon:
                    temp = "dj_柠檬1,dj_柠檬2";
                    break;
                case PlantingSeedType.Pepper:
                    temp = "dj_辣椒1,dj_辣椒2";
                    break;
                case PlantingSeedType.Watermelon:
                    temp = "dj_西瓜1,dj_西瓜2";
                    break;
                case PlantingSeedType.Strawberry:
                    temp = "dj_草莓1,dj_草莓2,dj_草莓3";
                    break;
            }
            var tempNames = temp.Split(',');
            for (int i = 0; i < tempNames.Length; i++)
            {
                names.Add(tempNames[i]);
            }
            return names;
        }
        
        /// <summary>
        /// Only Corn and MushRoom give paths. Corn gives the same three prefabs, 003 first, either
        /// way, and MushRoom gives one prefab chosen by isBigFruitPos. Every other type returns an
        /// empty list.
        /// </summary>
        public List<string> FruitInPlantPathName(PlantingSeedType seedType, bool isBigFruitPos)
        {
            List<string> fruitPaths = new List<string>();

            switch (seedType)
            {
                case PlantingSeedType.Corn:
                    if (isBigFruitPos)
                    {
                        fruitPaths.Add("homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米003.prefab");
                        fruitPaths.Add("homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米002.prefab");
                        fruitPaths.Add("homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米001.prefab");
                    }
                    else
                    {
                        fruitPaths.Add("homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米003.prefab");
                        fruitPaths.Add("homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米002.prefab");
                        fruitPaths.Add("homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米001.prefab");
                    }
                    break;
                case PlantingSeedType.MushRoom:
                    if (isBigFruitPos)
                    {
                        fruitPaths.Add("homelandspritehouse.seg/prefab/花园/花园果实/大蘑菇.prefab");
                    }
                    else
                    {
                        fruitPaths.Add("homelandspritehouse.seg/prefab/花园/花园果实/小蘑菇.prefab");
                    }
                    break;
            }
            return fruitPaths;
        }


        /// <summary>
        /// 种子种植区 精灵与食物数据
        /// </summary>
        public Dictionary<PlantingSeedType, string> plantPathDic = new Dictionary<PlantingSeedType, string>()
        {
            {PlantingSeedType.Corn,"homelandspritehouse.seg/prefab/花园/玉米苗.prefab"},
            {PlantingSeedType.MushRoom,"homelandspritehouse.seg/prefab/花园/小蘑菇.prefab"},
            {PlantingSeedType.Pepper,"homelandspritehouse.seg/prefab/花园/辣椒苗.prefab"},
            {PlantingSeedType.Watermelon,"homelandspritehouse.seg/prefab/花园/西瓜苗.prefab"},
            {PlantingSeedType.Lemon,"homelandspritehouse.seg/prefab/花园/柠檬苗.prefab"},
            {PlantingSeedType.Strawberry,"homelandspritehouse.seg/prefab/花园/草莓苗.prefab"}

        };

        /// <summary>
        /// seedPathDic and plantPathDic cover only the six growable types. Indexing either one with
        /// fruit_000_Apple or LiuLianHuaFruit throws KeyNotFoundException.
        /// </summary>
        public Dictionary<PlantingSeedType, string> seedPathDic =
            new Dictionary<PlantingSeedType, string>()
            {
                { PlantingSeedType.Corn,"homelandspritehouse.seg/prefab/花园/种子_玉米.prefab" },
                { PlantingSeedType.Pepper,"homelandspritehouse.seg/prefab/花园/种子_辣椒.prefab" },
                { PlantingSeedType.MushRoom,"homelandspritehouse.seg/prefab/花园/种子_蘑菇.prefab" },
                { PlantingSeedType.Watermelon,"homelandspritehouse.seg/prefab/花园/种子_西瓜.prefab" },
                { PlantingSeedType.Lemon,"homelandspritehouse.seg/prefab/花园/种子_柠檬.prefab" },
                { PlantingSeedType.Strawberry,"homelandspritehouse.seg/prefab/花园/种子_草莓.prefab" },

            };

        public string seedObjPath = "homelandspritehouse.seg/prefab/花园/种子.prefab";
        public float bigMushroom = 1.5f;

        /// <summary>
        /// One fruit prefab per type, and only MushRoom depends on isBigFruitPos. fruit_000_Apple
        /// and LiuLianHuaFruit reach the default case and throw ArgumentOutOfRangeException with
        /// seedType as the parameter name.
        /// </summary>
        public string FruitPathName(PlantingSeedType seedType, bool isBigFruitPos)
        {
            string path = string.Empty;
            switch (seedType)
            {
                case PlantingSeedType.Corn:
                    if (isBigFruitPos)
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实玉米.prefab";
                    }
                    else
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实玉米.prefab";
                    }
                    break;
                case PlantingSeedType.Pepper:
                    if (isBigFruitPos)
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实辣椒.prefab";
                    }
                    else
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实辣椒.prefab";
                    }
                    break;
                case PlantingSeedType.MushRoom:
                    if (isBigFruitPos)
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/大蘑菇.prefab";
                    }
                    else
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/小蘑菇.prefab";
                    }
                    break;
                case PlantingSeedType.Watermelon:
                    if (isBigFruitPos)
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实西瓜.prefab";
                    }
                    else
                    {

                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实西瓜.prefab";
                    }
                    break;
                case PlantingSeedType.Lemon:
                    if (isBigFruitPos)
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实柠檬.prefab";
                    }
                    else
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实柠檬.prefab";
                    }
                    break;
                case PlantingSeedType.Strawberry:
                    if (isBigFruitPos)
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实草莓.prefab";
                    }
                    else
                    {
                        path = "homelandspritehouse.seg/prefab/花园/花园果实/果实草莓.prefab";
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"seedType", seedType, null);
            }

            return path;
        }

        public enum PlantingSeedType
        {
            Corn,
            MushRoom,
            Pepper,
            Watermelon,
            Lemon,
            Strawberry,
            // No seed of this version grows into these two; the plant and plot code still checks
            // for them.
            fruit_000_Apple,
            LiuLianHuaFruit,
        }

        /// <summary>
        /// Null is -1 and the rest count up from 0: 种子 is 0, 生长 is 1 and 成熟 is 2. So
        /// default(PlantingGrowingStateType) is 种子, not Null.
        /// </summary>
        public enum PlantingGrowingStateType
        {
            Null = -1,
            种子,
            生长,
            成熟

        }

        #endregion

        #region 跟随、吃取的精灵状态
        /// <summary>
        /// Holds at most one following sprite. SetCurrentFollowSprite replaces the reference
        /// without calling RemoveFollowState on the previous sprite.
        /// </summary>
        public HlHouseSpriteWidget CurrentFollowSprite { get; private set; } = null;



        public void SetCurrentFollowSprite(HlHouseSpriteWidget spriteWidget)
        {
            CurrentFollowSprite = spriteWidget;
        }

        /// <summary>
        /// With the defaults, any following sprite has its follow state removed. With isCheckSprite
        /// true, the sprite is removed only when referSprite is the one following. Example:
        /// RemoveAllUsdeSprite(s) passes true with s and clears the state only if s follows.
        /// Passing true with a null referSprite does nothing.
        /// </summary>
        public void RemoveCurrentFollowSprite(bool isCheckSprite = false,
            HlHouseSpriteWidget referSprite = null)
        {
            if (referSprite != null && CurrentFollowSprite == referSprite)
            {
                isCheckSprite = false;
            }

            if (!isCheckSprite && CurrentFollowSprite != null)
            {
                Log.Info("移除跟随精灵");
                CurrentFollowSprite.RemoveFollowState();
                CurrentFollowSprite = null;
            }
        }

        /// <summary>
        /// 缓存当前已经被吃的的精灵
        /// </summary>
        private List<string> _eatSprite = new List<string>();
        private string _danceSprite = "";
        private List<string> _inBalloonSprite =new List<string>();// 气球笼子里面的精灵
        /// <summary>
        /// True when the name appears in either the eaten list or the balloon list, by exact string
        /// comparison.
        /// </summary>
        public bool CheckIsInIgnoreEatState( string spriteName)
        {
            for (int i = 0; i < _eatSprite.Count; i++)
            {
                if (_eatSprite[i] == spriteName)
                {
                    return true;
                }
            }
            for (int j = 0; j < _inBalloonSprite.Count; j++)
            {
                if (_inBalloonSprite[j] == spriteName)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// 缓存当前场景中的精灵
        /// </summary>
        public List<HlHouseSpriteWidget> _sceneSprites = new List<HlHouseSpriteWidget>();

        /// <summary>
        /// _sceneSprites is public, so it can change outside these two methods. Add and Remove here
        /// keep it free of duplicates.
        /// </summary>
        public void AddSceneSprite(HlHouseSpriteWidget spriteWidget)
        {
            if (_sceneSprites.Contains(spriteWidget)) return;

            _sceneSprites.Add(spriteWidget);
        }

        public void RemoveSceneSprite(HlHouseSpriteWidget spriteWidget)
        {
            if (!_sceneSprites.Contains(spriteWidget)) return;

            _sceneSprites.Remove(spriteWidget);
        }

        /// <summary>
        /// Returns the positions of the scene sprites in list order. It skips the sprite whose
        /// transform is expectTrans, as well as entries that compare equal to null.
        /// </summary>
        public List<Vector3> GetSceneSpritePos(Transform expectTrans)
        {
            List<Vector3> poses = new List<Vector3>();
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if ((_sceneSprites[i].transform == expectTrans) || _sceneSprites[i] == null||  _sceneSprites[i].transform == null)
                    continue;
                poses.Add(_sceneSprites[i].transform.position);
            }
            return poses;
        }

        /// <summary>
        /// 获取任务列表中不被拖拽、不被吃掉、存在的任务精灵
        /// 条件多，详细注释
        /// </summary>
        /// <param name="toolName"></param>
        /// <returns></returns>
        public HlHouseSpriteWidget GetMissionSpriteOnToolName(string toolName)
        {
            // Finds the first mission sprite holding this tool, then looks for the scene sprite
            // with the same SpriteId. If that sprite is busy or being eaten, the method returns
            // null at once without trying later missions. A mission sprite with no scene entry is
            // passed over.
            for (int i = 0; i < _currentMissionSprites.Count; i++)
            {
                var widget = _currentMissionSprites[i];
                if (widget.MissionFurniture != null && widget.MissionFurniture.toolName == toolName)
                {
                    var id = widget.SpriteId;
                    for (int j = 0; j < _sceneSprites.Count; j++)
                    {
                        var sprite = _sceneSprites[j];
                        if (sprite.SpriteId.Equals(id))
                        {
                            if (!sprite.CheckIsInInteractive() &&
                                !CheckIsSpriteEat(sprite.transform.name))
                            {
                                return sprite;
                            }
                            else
                            {
                                XPI.Log.Info("找到任务精灵，但是处于不可用状态，返回空");
                                return null;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 获取当前场景中所有空闲的精灵
        /// 条件是不被任何选项点击的、没有任务的、没有被吃掉的
        /// </summary>
        /// <returns></returns>
        public List<HlHouseSpriteWidget> GetFreeSpriteWidgets()
        {
            // Keeps the sprites that are not on a mission (by SpriteId), not in an interaction and
            // not being eaten (by transform name).
            List<HlHouseSpriteWidget> widgets = new List<HlHouseSpriteWidget>();
            for (int j = 0; j < _sceneSprites.Count; j++)
            {
                var sprite = _sceneSprites[j];
                if (sprite.transform != null && CheckIsFree(sprite))
                {
                    widgets.Add(sprite);
                }
            }

            return widgets;
        }

        private bool CheckIsFree(HlHouseSpriteWidget spriteWidget)
        {
            return (!CheckIsExistTargetMissionSprite(spriteWidget.SpriteId) &&
                    !spriteWidget.CheckIsInInteractive() &&
                    !CheckIsSpriteEat(spriteWidget.transform.name));
        }

        /// <summary>
        /// 免费关卡衣柜引导特制动作
        /// </summary>
        /// <param name="toolName"></param>
        /// <param name="targetPosition"></param>
        /// <returns></returns>
        public HlHouseSpriteWidget GetWardrobeSprite(string toolName, Vector3 targetPosition)
        {
            // Prefers the sprite whose mission is this tool. Otherwise it falls back to the free
            // sprite nearest targetPosition, and returns null when no sprite is free.
            var missionSprite = GetMissionSpriteOnToolName(toolName);
            if (missionSprite != null)
            {
                XPI.Log.Info("=======" + toolName + " 抽取任务的精灵：" + missionSprite.SpriteId + "=======",
                    Color.yellow);

                return missionSprite;
            }
            else
            {
                var list = GetFreeSpriteWidgets();
                var temp = FindNearestSprite(list, targetPosition);
                if (temp != null)
                {
                    XPI.Log.Info("=======" + toolName + " 抽取最近、没有任务、没有处于交互状态的精灵：" +
                                 temp.SpriteId + "=======", Color.yellow);
                }
                else
                {
                    XPI.Log.Info("======芜湖，没抽到" + toolName + "能用的精灵=======", Color.red);
                }

                return temp;
            }
        }
        /// <summary>
        /// Compares squared distances, which rank the same as distances without a square root.
        /// Example: sprites 2 and 3 units away give 4 and 9, so the first wins. On a tie the
        /// earlier sprite in the list stays, because the test is strict.
        /// </summary>
        private HlHouseSpriteWidget FindNearestSprite(List<HlHouseSpriteWidget> spriteWidgets, Vector3 targetPosition)
        {
            if (spriteWidgets == null || spriteWidgets.Count == 0)
            {
                return null;
            }

            HlHouseSpriteWidget nearestSprite = null;
            float minDistanceSqr = float.PositiveInfinity;

            for (int i = 0; i < spriteWidgets.Count; i++)
            {
                var sprite = spriteWidgets[i];
                if (sprite.transform == null)
                    continue;

                float distanceSqr = (sprite.transform.position - targetPosition).sqrMagnitude;

                if (distanceSqr < minDistanceSqr)
                {
                    minDistanceSqr = distanceSqr;
                    nearestSprite = sprite;
                }
            }
            return nearestSprite;
        }
        /// <summary>
        /// 是否正在被吃取
        /// </summary>
        /// <param name="spriteName"></param>
        /// <returns></returns>
        public bool CheckIsSpriteEat( string spriteName)
        {
            // Covers the eaten state only. CheckIsInIgnoreEatState also counts sprites held in a
            // balloon.
            for (int i = 0; i < _eatSprite.Count; i++)
            {
                if (_eatSprite[i] == spriteName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a name only once, so a single RemoveSpriteEat clears it.
        /// </summary>
        public void SetSpriteEat(string spriteName)
        {
            if (!_eatSprite.Contains(spriteName))
            {
                _eatSprite.Add(spriteName);
            }
        }

        /// <summary>
        /// Removes the first matching name and stops. An unknown name does nothing.
        /// </summary>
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

        /// <summary>
        /// 是否被气球笼子扣押的精灵
        /// </summary>
        /// <param name="spriteName"></param>
        /// <returns></returns>
        public bool CheckIsSpriteInBalloon( string spriteName)
        {
            // Exact string match against the names added by SetSpriteInBalloon.
            for (int i = 0; i < _inBalloonSprite.Count; i++)
            {
                if (_inBalloonSprite[i] == spriteName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// No duplicate check, unlike SetSpriteEat. A name added twice needs two
        /// RemoveSpriteInBalloon calls, because each call removes one entry.
        /// </summary>
        public void SetSpriteInBalloon(string spriteName)
        {
            _inBalloonSprite.Add(spriteName);
        }
        public void RemoveSpriteInBalloon(string spriteName)
        {
            for (int i = 0; i < _inBalloonSprite.Count; i++)
            {
                if (_inBalloonSprite[i] == spriteName)
                {
                    _inBalloonSprite.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Sprites are added by reference and looked up by transform name. Each name lookup acts on
        /// the first entry with that name.
        /// </summary>
        private List<HlHouseSpriteWidget> _currentBathTubSprite = new List<HlHouseSpriteWidget>();

        public bool HasTubSprite()
        {
            return _currentBathTubSprite.Count > 0;
        }

        /// <summary>
        /// Duplicates are rejected by reference.
        /// </summary>
        public void SetCurrentBathTubSprite(HlHouseSpriteWidget spriteWidget)
        {
            if (!_currentBathTubSprite.Contains(spriteWidget))
            {
                _currentBathTubSprite.Add(spriteWidget);
            }
        }

        /// <summary>
        /// Hides the sprite's wash effect before dropping it from the list. Returns false when the
        /// name is not present.
        /// </summary>
        public bool RemoveCurrentBathTubSprite(string spriteName)
        {
            for (int i = 0; i < _currentBathTubSprite.Count; i++)
            {
                if (_currentBathTubSprite[i].transform.name == spriteName)
                {
                    _currentBathTubSprite[i].HideWashEffect();

                    _currentBathTubSprite.RemoveAt(i);

                    return true;
                }
            }

            return false;
        }

        public bool CheckHasTargetTubSpriteSprite(string spriteName)
        {
            for (int i = 0; i < _currentBathTubSprite.Count; i++)
            {
                if (_currentBathTubSprite[i].transform.name == spriteName)
                {
                    return true;
                }
            }

            return false;
        }

        public HlHouseSpriteWidget GetTargetTubSprite(string spriteName)
        {
            for (int i = 0; i < _currentBathTubSprite.Count; i++)
            {
                if (_currentBathTubSprite[i].transform.name == spriteName)
                {
                    return _currentBathTubSprite[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Prefers, in list order, a sprite that has no wash effect. Only when every sprite has one
        /// is a random sprite picked; Random.Range(int, int) excludes the upper bound, so any index
        /// from 0 to Count - 1 can come up. Example: three sprites where only the second lacks an
        /// effect always gives the second.
        /// </summary>
        public HlHouseSpriteWidget GetRandomTubSprite()
        {
            if (!HasTubSprite()) return null;
            if (_currentBathTubSprite.Count == 1) return _currentBathTubSprite[0];
            for (int i = 0; i < _currentBathTubSprite.Count; i++)
            {
                if (!_currentBathTubSprite[i].HasWashEffect()) return _currentBathTubSprite[i];
            }
            return _currentBathTubSprite[Random.Range(0, _currentBathTubSprite.Count)];
        }

        /// <summary>
        /// Plays the wash interaction on every sprite in the tub list.
        /// </summary>
        public void PlayTargetTubSpriteAction()
        {
            for (int i = 0; i < _currentBathTubSprite.Count; i++)
            {
                _currentBathTubSprite[i].PlayWashInteractive();
            }
        }

        /// <summary>
        /// Hides the effect on the first sprite with this name but keeps it listed, unlike
        /// RemoveCurrentBathTubSprite.
        /// </summary>
        public bool HideTargetEffect(string spriteName)
        {
            for (int i = 0; i < _currentBathTubSprite.Count; i++)
            {
                if (_currentBathTubSprite[i].transform.name == spriteName)
                {
                    _currentBathTubSprite[i].HideWashEffect();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 取消放下所有泡泡水、防止动作异常
        /// </summary>
        public void HideAllEffect()
        {
            // Hides every wash effect in the tub and keeps all sprites listed.
            for (int i = 0; i < _currentBathTubSprite.Count; i++)
            {
                _currentBathTubSprite[i].HideWashEffect();
            }
        }

        /// <summary>
        /// Sprites that left the tub and are waiting on their removal timer.
        /// </summary>
        private List<HlHouseSpriteWidget> _tempFromHubSprtie = new List<HlHouseSpriteWidget>();

        /// <summary>
        /// Starts the sprite's timer only on the first add, so a repeated call does not start it
        /// again. RemoveTempFormTubSprite stops the timer along with the removal.
        /// </summary>
        public void SetTempFormTubSprite(HlHouseSpriteWidget spriteWidget)
        {
            if (_tempFromHubSprtie.Contains(spriteWidget)) return;

            _tempFromHubSprtie.Add(spriteWidget);

            spriteWidget.StartCountTimeToRemoveFromHub();
        }

        /// <summary>
        /// Does nothing for a sprite that is not listed, so the timer is stopped only for sprites
        /// that were added.
        /// </summary>
        public void RemoveTempFormTubSprite(HlHouseSpriteWidget spriteWidget)
        {
            if (_tempFromHubSprtie.Contains(spriteWidget))
            {
                _tempFromHubSprtie.Remove(spriteWidget);
                spriteWidget.RemveCountTimeToRemoveFromHub();
            }
        }

        public bool CheckIsTempFormTubSpriteContain(string name)
        {
            return _tempFromHubSprtie.Exists(x => x.transform.name == name);
        }

        /// <summary>
        /// Sprites are added by reference and checked or removed by transform name. Removal also
        /// calls RemoveChuiFengState on the sprite.
        /// </summary>
        private List<HlHouseSpriteWidget> _tempChuiFengSprite = new List<HlHouseSpriteWidget>();

        public void SetTempChuiFengSprite(HlHouseSpriteWidget spriteWidget)
        {
            if (_tempChuiFengSprite.Contains(spriteWidget)) return;
            _tempChuiFengSprite.Add(spriteWidget);
        }

        public bool CheckIsChuiFengSprite(string name)
        {
            if (_tempChuiFengSprite.Exists(x => x.transform.name == name))
                return true;
            return false;
        }

        /// <summary>
        /// Removes the first sprite with this name after clearing its state, and stops there.
        /// </summary>
        public void RemoveTempChuiFengSprite(string spriteName)
        {
            for (int i = 0; i < _tempChuiFengSprite.Count; i++)
            {
                if (_tempChuiFengSprite[i].transform.name == spriteName)
                {
                    _tempChuiFengSprite[i].RemoveChuiFengState();
                    _tempChuiFengSprite.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 对精灵数据进行保持同步
        /// </summary>
        /// <param name="spriteWidget"></param>
        public void RemoveAllUsdeSprite(HlHouseSpriteWidget spriteWidget)
        {
            // Clears one sprite from the eaten, mission, bath tub, follow, from-tub and ChuiFeng
            // state in one call. The follow state is dropped only if this sprite is the one
            // following. The balloon list and _sceneSprites are left unchanged.
            RemoveSpriteEat(spriteWidget.transform.name);
            RemoveCurrentMissionSprite(spriteWidget.SpriteId);
            RemoveCurrentBathTubSprite(spriteWidget.transform.name);
            RemoveCurrentFollowSprite(true, spriteWidget);
            RemoveTempFormTubSprite(spriteWidget);
            RemoveTempChuiFengSprite(spriteWidget.transform.name);
        }


        #endregion

        #endregion
    }
}
