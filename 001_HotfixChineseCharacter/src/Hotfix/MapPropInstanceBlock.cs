/*
 * Spawns map props for a vehicle world scene in response to named notices, and manages their light
 * effects, audio tips and the sequence run once every prop is found. A spawn notice goes through
 * InstanceProps, which picks a gift box prefab by prop count and type, or a standalone prop item,
 * then loads each prop model asynchronously and attaches the matching widget. Spawned widgets are
 * kept in _propsList by position name, so later notices can shake or remove them. Some prefabs and
 * six light materials are loaded from mapPropResManager and kept in fields; the far and near light
 * looks swap between the two halves of that material list as a collider named Car enters or leaves
 * a prop's trigger. Timeouts from the map area's clock drive the found-all sequence and are
 * cancelled in OnRemoved.
 */
using System;
using ILRuntime.Redstone;
using System.Threading.Tasks;
using App.Main;
using PureMVC.Interfaces;
using System.Collections.Generic;
using static XPI.Res;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.EventSystems;
using System.Linq;
using Babybus.CodingTools;
using DG.Tweening;
using UnityEngine.AI;
using static Hotfix.VehicleWorld.MapItemProxy;

namespace Hotfix.VehicleWorld
{
    /// --模块--
    public class MapPropInstanceBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor by the parameterless constructor below.
        /// </summary>
        public const string NAME = "MapPropInstanceBlock";
        private GameProxy _gameProxy;
        private MapItemProxy _mapItemProxy;
        private MapPropInstanceProxy _proxy;
        private ResManagerProxy _resProxy;
        
        /// <summary>
        /// Box prefabs handed to GeneratePropBox as its starting prefab: the 01 variants serve a
        /// single prop of one type, 02 and 03 the two- and three-prop boxes.
        /// </summary>
        private GameObject _propGiftModel01Tool;
        private GameObject _propGiftModel01Wheel;
        private GameObject _propGiftModel01Shell;
        private GameObject _propGiftModel02;
        private GameObject _propGiftModel03;
        
        /// <summary>
        /// Prefab for a single prop outside any box; GenerateProp stores the CheckGetGamePrefab
        /// result back here, so once loaded it is reused instead of loaded again.
        /// </summary>
        private GameObject _propModel;

        /// <summary>
        /// Gift show prefab, loaded in LoadAssets and again on demand in LoadPropGiftShow; once
        /// non-null it is returned as is.
        /// </summary>
        private GameObject _displayPre;

        private VehicleWorldSceneView _view;
        private SArea _area;
        
        /// <summary>
        /// Timeout handles from _area.Time, kept only so OnRemoved can cancel callbacks that have
        /// not yet fired.
        /// </summary>
        private ITimeHandler _cor;
        private ITimeHandler _endShowCor;

        /// <summary>
        /// Parent object of the water gun prop point; hidden when it spawns and shown again by the
        /// obstacle tool guide notice.
        /// </summary>
        private GameObject _waterGun;

        /// <summary>
        /// Six light materials in a fixed order: indices 0 to 2 are the far set used by
        /// SetFarLight, 3 to 5 the near set used by SetNearLight.
        /// </summary>
        List<Material> _materials = new List<Material>();
        //表示该位置的道具是否生成
        private Dictionary<string, PropBaseWidget> _propsList = new Dictionary<string, PropBaseWidget>();
        public MapPropInstanceBlock() : base(NAME) { }
        
        /// <summary>
        /// The MapPropInstanceProxy created here is the one OnRegistered later fetches into _proxy.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return new List<IProxy>
            {
                // 实体代理
                new MapPropInstanceProxy(),
            };
        }

        /// <summary>
        /// No commands are registered; the dictionary is empty.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return new Dictionary<string, Type>()
            {
            };
        }

        /// <summary>
        /// Only these names reach HandleNotices, and its switch matches them exactly, so a new case
        /// needs its string added here as well.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "mappropinstancecmds_spawn_map_prop",
                "mappropinstancecmds_prop_trigger_enter",
                "mappropinstancecmds_set_prop_light_effect",
                "mappropinstancecmds_prop_box_load_show_obj",
                "mappropinstancecmds_judge_find_all_prop",
                "mappropinstancecmds_show_guide_gotot_diy_btn",
                "mappropinstancecmds_tip_shake_prop",
                "mappropinstancecmds_remove_props_dic",
                "guideroadcmds_start_obstacle_tool_guide",
            };
        }

        /// <summary>
        /// Each case unpacks args by position, so the sender must pass them in that order and type:
        /// direct casts throw InvalidCastException on a mismatch and as-casts give null.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // 生成地图道具
                case "mappropinstancecmds_spawn_map_prop":
                    ElementWidget ew = args[0] as ElementWidget;
                    PosData posData = args[1] as PosData;
                    // Unboxing throws if args[2] is null or not a bool.
                    bool isFlow = (bool)args[2];
                    InstanceProps(ew,posData, isFlow);
                    break;
                case "mappropinstancecmds_tip_shake_prop":
                    string name1 = args[0] as string;
                    // Position names with no spawned widget are ignored rather than throwing.
                    if (_propsList.ContainsKey(name1))
                    {
                        _propsList[name1].TipFlow();
                    }
                    break;
                case "mappropinstancecmds_prop_trigger_enter":
                    PropItemWidget piw = args[0] as PropItemWidget;
                    piw.ShowProp();
                    break;
                case "mappropinstancecmds_set_prop_light_effect":
                    Transform trans = (Transform)args[0];
                    string posName = (string)args[1];
                    BaseWidget bw = (BaseWidget)args[2];
                    SetLightAndAudioTip(trans,posName,bw);
                    break;
                case "mappropinstancecmds_prop_box_load_show_obj":
                    PropGiftItemWidget gift =  args[0] as PropGiftItemWidget;
                    // A gift whose first prop type is 车轮 is shown at once with the main camera;
                    // every other gift first needs the show prefab, loaded asynchronously.
                    if (gift.propTypeList[0] != AllPropType.车轮)
                    {
                        LoadPropGiftShow(gift);
                    }
                    else
                    {
                        gift.ShowProp(_view.MainCamera_Camera);
                    }
                    break;
                case "mappropinstancecmds_judge_find_all_prop":
                    JudegeIsFindAllProp((AllPropType)args[0],args[1] as string);
                    break;
                 case "mappropinstancecmds_show_guide_gotot_diy_btn":
                    ShowGuideToDIYBtn();
                    break;     
                 case "mappropinstancecmds_remove_props_dic":
                    // Dictionary.Remove returns false for a name that is not present; a null key
                    // throws ArgumentNullException.
                    _propsList.Remove(args[0] as string);
                    break;
                case "guideroadcmds_start_obstacle_tool_guide":
                    {
                        // _waterGun is set only when a water gun box has spawned; otherwise this
                        // notice does nothing.
                        if(_waterGun == null)  return;
                    
                        _waterGun.SetActive(true);
                    }
                    break;    
            }
        }

        protected override void OnRegistered()
        {
            // Fetches every dependency before LoadAssets starts; LoadAssets is async void, so this
            // method returns before the loads finish, and later handlers wait on their own loads.
            _view = ViewComponent as VehicleWorldSceneView;
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>();
            _proxy = AppCore.Facade.GetProxy<MapPropInstanceProxy>();
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>();
            // The area's Time service provides the timeouts used in JudegeIsFindAllProp.
            _area = SGlobal.CurrentScene.GetArea("MapArea");
            LoadAssets();
        }

        /// <summary>
        /// Returns null when the load gives null or the mediator was destroyed while the load was
        /// pending.
        /// </summary>
        private async Task<Material> CheckGetMaterialPrefab(string assestsName)
        {
            var model = await _resProxy.mapPropResManager.LoadAsync<Material>(assestsName);
            //has been destroyed
            if(model == null || Destroyed)
                return null;
            return model.Result;
        }

        /// <summary>
        /// Preloads the show prefab, then the light materials, so the first light effect or gift
        /// show can skip the wait.
        /// </summary>
        private async void LoadAssets()
        {
            _displayPre = await CheckGetGamePrefab("vehicleworld/prefab/prop/propgiftshow.prefab", _displayPre);
            await LoadLightMaterial();
        }

        async Task LoadLightMaterial()
        {
            // Loads only while the list is empty, so a later call after a successful load returns
            // at once.
            if (_materials.Count == 0)
            {
                List<Task<Material>> tasks = new List<Task<Material>>();
                tasks.Add(CheckGetMaterialPrefab("vehicleworld/material/map/propshowlight/eff_blend 2.mat"));
                tasks.Add(CheckGetMaterialPrefab("vehicleworld/material/map/propshowlight/eff_add 2.mat"));
                tasks.Add(CheckGetMaterialPrefab("vehicleworld/material/map/propshowlight/eff_add(1) 2.mat"));
                tasks.Add(CheckGetMaterialPrefab("vehicleworld/material/map/propshowlight/eff_blend.mat"));
                tasks.Add(CheckGetMaterialPrefab("vehicleworld/material/map/propshowlight/eff_add.mat"));
                tasks.Add(CheckGetMaterialPrefab("vehicleworld/material/map/propshowlight/eff_add (1).mat"));
                // The six loads run concurrently; tasks keeps their order, so material i lands at
                // index i of _materials.
                await Task.WhenAll(tasks);
                for(int i = 0; i < tasks.Count; i++)
                {
                    // An entry is null when its load gave null or the block was destroyed
                    // meanwhile.
                    _materials.Add(tasks[i].Result);
                }
            }
        }

        /// <summary>
        /// Cancels pending timeouts so their callbacks cannot send notices after the mediator is
        /// removed.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_cor != null)
            {
                _area.Time.Remove(_cor);
                _cor = null;
            }
            if (_endShowCor != null)
            {
                _area.Time.Remove(_endShowCor);
                _endShowCor = null;
            }
        }

        /// <summary>
        /// Restores control to the player in most branches; when the save data says all props are
        /// found, the task flag picks between a timed task finish and showing WndFindAllProp
        /// directly.
        /// </summary>
        private void JudegeIsFindAllProp(AllPropType propType, string propName)
        {
             if (SaveDataProxy.GetFindAllProps())
            {
                if (!SaveDataProxy.IsLearnedToChangeCar)
                {
                    SaveDataProxy.IsLearnedToChangeCar = true;
                }
                // Task mode: input is shielded, and 0.5 s later the task finishes; if the unlock
                // count has reached the target, say 10 of 10, the end notice follows another 0.5 s
                // later, 1.0 s after this call, and input stays shielded; otherwise input and car
                // movement are restored.
                if (_mapItemProxy.isShowTaskLoseProps)
                {
                    SendNotification("appcmd_shielding_all_operation");
                    AppCore.Facade.SendNotification("movecarcmds_set_car_collider", true);
                    AppCore.Facade.SendNotification("mapcmds_set_show_task",true);

                    _cor = _area.Time.AddTimeout(_area,()=>{
                        SendNotification("mapcmds_finish_task",propType,propName);
                        if (_mapItemProxy.curUnlockPropNum >= _mapItemProxy.allNeedFindPropNum)
                        {
                            EventStatisticsTool.EventStatisticsCount("YXQC0019");
                            EventStatisticsProxy.AddNum(true);
                            EventStatisticsTool.EventStatisticsCount("YXQC0021",EventStatisticsProxy.GetNum(true).ToString());

                            _endShowCor = _area.Time.AddTimeout(_area,()=>{
                            SendNotification("mappropinstancecmds_set_find_laster_prop_info", false);
                            }, 0.5f);
                        }
                        else
                        {
                            SendNotification("appcmd_cancel_shielding_all_operation");
                            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit",true);
                        }
                    }, 0.5f);
                }
                else
                {
                    // Without task mode, input, car movement and the car collider are restored at
                    // once, before the count check.
                    AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
                    AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit",true);
                    AppCore.Facade.SendNotification("movecarcmds_set_car_collider", true);
                    if (_mapItemProxy.curUnlockPropNum >= _mapItemProxy.allNeedFindPropNum)
                    {
                        EventStatisticsTool.EventStatisticsCount("YXQC0019");

                        AppCore.UI.Show(UIs.WndFindAllProp);
                        SendNotification("mappropinstancecmds_set_find_laster_prop_info", false);
                    }
                }
            }
            else
            {
                // Not all props found yet: only restores input, car movement and the car collider.
                AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit",true);
                AppCore.Facade.SendNotification("movecarcmds_set_car_collider", true);
            } 
        }

        /// <summary>
        /// Locks car movement, masks the map, points a click guide at the garage, plays a voice tip
        /// and records that the DIY guide has started.
        /// </summary>
        private void ShowGuideToDIYBtn()
        {
            SendNotification("vehicleworldcmds_car_move_limit",false);
            SendNotification("mapcmds_show_mask");

            MapProxy _mapProxy = AppCore.Facade.GetProxy<MapProxy>();
            // The (-70, 70, 0) offset is added in world space before projecting through the UI
            // camera.
            Vector3 pos = RectTransformUtility.WorldToScreenPoint(AppCore.UI.uiCamera, _mapProxy.garagePos + new Vector3(-70, 70, 0));
            SendNotification("appcmd_show_click_guide",pos);
            SendNotification("audioplaycmds_audio_tip_invoke","$voice/vs6901029.ogg",0.5f,5f,false);
            
            _gameProxy.isGuideDiyNewCar = true;
        }

        /// <summary>
        /// Reuses the stored show prefab when present; if the load fails or the block is destroyed,
        /// the gift is left unshown.
        /// </summary>
        private async void LoadPropGiftShow(PropGiftItemWidget propGiftWidget)
        {
            _displayPre = await CheckGetGamePrefab("vehicleworld/prefab/prop/propgiftshow.prefab", _displayPre);
            if (_displayPre)
            {
                propGiftWidget.SetAndShowPerform(_displayPre, _view);
            }
        }

        /// <summary>
        /// Chooses by the number of prop names: one picks a box by type or a standalone item, two
        /// and three use the two- and three-slot boxes, and any other count spawns nothing.
        /// </summary>
        private async void InstanceProps(ElementWidget ew,PosData posData, bool isFlow)
        {
            // Called before every spawn, whichever branch follows.
            _proxy.InitPropPosParamer();
            if (posData.propNameList.Count == 1)
            {
                if (posData.propTypeList[0] == AllPropType.工具)
                {
                    await GeneratePropBox(posData, ew, "vehicleworld/prefab/prop/propboxmodel/propboxmodel01tool.prefab", _propGiftModel01Tool, isFlow);
                }
                else if (IsVehicleShell(posData.propTypeList[0]))
                {
                    await GeneratePropBox(posData, ew, "vehicleworld/prefab/prop/propboxmodel/propboxmodel01shell.prefab", _propGiftModel01Shell, isFlow);
                }
                else if (posData.propTypeList[0] == AllPropType.车轮)
                {
                    await GeneratePropBox(posData, ew, "vehicleworld/prefab/prop/propboxmodel/propboxmodel01wheel.prefab", _propGiftModel01Wheel, isFlow);
                }
                else
                {
                    // GenerateProp is async void and not awaited, so this method can finish before
                    // the standalone prop exists.
                    GenerateProp(ew, posData, isFlow);
                }
                      
            }
            else if (posData.propNameList.Count == 2)
            {
                await GeneratePropBox(posData, ew, "vehicleworld/prefab/prop/propboxmodel/propboxmodel02.prefab", _propGiftModel02, isFlow);
            }
            else if (posData.propNameList.Count == 3)
            {
                // Moves the first shell found at index 1 or later into slot 0. Example: types [贴纸,
                // 刷子, 卡车车壳] give i = 2, and after the swap they are [卡车车壳, 刷子, 贴纸]; with no shell
                // the order stays as it is.
                for (int i = 1; i < posData.propTypeList.Count; i++)
                {
                    if (IsVehicleShell(posData.propTypeList[i]))
                    {
                        // The three lists are indexed in parallel by GeneratePropBox, so all of
                        // them must be swapped together.
                        string tempAssetsName = posData.propAssetsNameList[0];
                        posData.propAssetsNameList[0] = posData.propAssetsNameList[i];
                        posData.propAssetsNameList[i] = tempAssetsName;
                        AllPropType tempType = posData.propTypeList[0];
                        posData.propTypeList[0] = posData.propTypeList[i];
                        posData.propTypeList[i] = tempType;
                        // The same temporary string is reused for swapping the name list.
                        tempAssetsName = posData.propNameList[0];
                        posData.propNameList[0] = posData.propNameList[i];
                        posData.propNameList[i] = tempAssetsName;
                        break;
                    }
                }
                     
                await GeneratePropBox(posData, ew, "vehicleworld/prefab/prop/propboxmodel/propboxmodel03.prefab", _propGiftModel03, isFlow);
            };
        }

        /// <summary>
        /// True only for the two shell types.
        /// </summary>
        bool IsVehicleShell(MapItemProxy.AllPropType propType)
        {
            return propType == AllPropType.小汽车车壳 || propType == AllPropType.卡车车壳;
        }

        /// <summary>
        /// Instantiates the box under PropParentTrans, loads each prop model into its slot, adds a
        /// trigger collider in flow mode, attaches the gift widget and records it by position name.
        /// </summary>
        private async Task GeneratePropBox(PosData posData,ElementWidget ew, string boxAssetsName, GameObject propGiftBoxModel,bool isFlow)
        {
            propGiftBoxModel = await CheckGetGamePrefab(boxAssetsName, propGiftBoxModel);

            if (propGiftBoxModel)
            {
                Transform propGiftBoxTf = GameObject.Instantiate(propGiftBoxModel,ew.PropParentTrans).transform;

                List<GameObject> propModelList = new List<GameObject>();
                List<Transform> propPropTransformList = new List<Transform>();

                // A multi-prop box takes every child of its first child as a slot, while a
                // single-prop box takes only the first; slot i receives prop i, so the prefab
                // needs at least as many slots as there are props or the index goes out of range.
                if (posData.propTypeList.Count > 1)
                {
                    for (int i = 0; i < propGiftBoxTf.GetChild(0).childCount; i++)
                    {
                        propPropTransformList.Add(propGiftBoxTf.GetChild(0).GetChild(i));
                    }
                }
                else
                {
                    propPropTransformList.Add(propGiftBoxTf.GetChild(0).GetChild(0));
                }

                List<Task<GameObject>> taskList = new List<Task<GameObject>>();

                for(int i = 0; i < posData.propTypeList.Count; i++)
                {
                    taskList.Add(InstanceGiftBoxPropModel(posData.propAssetsNameList[i], posData.propTypeList[i], posData.propNameList[i], propPropTransformList[i]));
                }
                
                // Models load concurrently; reading Result in list order keeps each model matched
                // with its slot, and an entry is null when its load failed.
                await Task.WhenAll(taskList);

                for (int i = 0; i < taskList.Count; i++)
                {
                    propModelList.Add(taskList[i].Result);
                }

                ColliderWidget colliderWidget = null;
                // The collider exists only in flow mode, and its enter and exit callbacks switch
                // the prop light between near and far.
                if (isFlow)
                {
                    colliderWidget = AddWidget<ColliderWidget>(ew.PropParentTrans);
                    colliderWidget.SetTriggerEventCallBack(EnterChangePropLight, ExitChangePropLight);
                }

                PropGiftItemWidget gift = AddWidget<PropGiftItemWidget>(propGiftBoxTf);
                gift.SetInitPropGift(ew.transform,posData,propModelList,isFlow,colliderWidget);
                string tempName = posData.posName;
                //找到就不添加道具画中画按钮
                if (!_propsList.ContainsKey(tempName))
                {
                    _propsList.Add(posData.posName, gift);
                }
                else
                {
                    XPI.Log.Info("原先道具点没有被移除，添加失败");
                }

                if (posData.propNameList.Count > 0)
                {
                    //如果是新手引导 不显示水枪
                    if (posData.propNameList[0] == LoadAssetsDataProxy.ToolType.水枪.ToString())
                    {
                        _waterGun = ew.PropParentTrans.gameObject;
                        _waterGun.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null if the load fails or the block was destroyed; otherwise it places the model
        /// by the proxy's in-box transform for a key derived from the prop.
        /// </summary>
        private async Task<GameObject> InstanceGiftBoxPropModel(string assetsName, AllPropType propType, string propName, Transform modelParent)
        {
            GameObject propModel = null;

            var model = await _resProxy.mapPropResManager.LoadAsync<GameObject>(assetsName);
            //has been destroyed
            if(model != null && model.Result != null && !Destroyed)
            {
                var prefab = model.Result;
                propModel = GameObject.Instantiate(prefab, modelParent);
                string propNameTemp = propName;

                switch (propType)
                {
                    case AllPropType.贴纸:
                        DIYDecorationDecalWidget widgetDecal = AddWidget<DIYDecorationDecalWidget>(propModel.transform);
                        // Enum.Parse throws if propName matches no member of that enum.
                        widgetDecal.InitItem((int)Enum.Parse(typeof(LoadAssetsDataProxy.DecalType), propName));
                        // Decoration keys drop the last two characters, so a name such as Abc01 is
                        // looked up as Abc; the name must be at least two characters long.
                        propNameTemp = propName.Substring(0, propName.Length - 2);
                        break;
                    case AllPropType.印章:
                        DIYDecorationStampWidget widgetStamp = AddWidget<DIYDecorationStampWidget>(propModel.transform);
                        widgetStamp.InitItem((int)Enum.Parse(typeof(LoadAssetsDataProxy.StampType), propName));
                        propNameTemp = propName.Substring(0, propName.Length - 2);
                        break;
                    case AllPropType.刷子:
                        DIYDecorationBrushWidget widgetBrush = AddWidget<DIYDecorationBrushWidget>(propModel.transform);
                        widgetBrush.InitItem((int)Enum.Parse(typeof(LoadAssetsDataProxy.BrushType), propName));
                        propNameTemp = propName.Substring(0, propName.Length - 2);
                        break;
                    case AllPropType.喷漆:
                        DIYDecorationSprayWidget widgetSpray = AddWidget<DIYDecorationSprayWidget>(propModel.transform);
                        widgetSpray.InitItem((int)Enum.Parse(typeof(LoadAssetsDataProxy.SprayType), propName));
                        propNameTemp = propName.Substring(0, propName.Length - 2);
                        break;
                    case AllPropType.小汽车车壳:
                    case AllPropType.卡车车壳:
                        // Shell types are looked up by the type's own name instead of propName.
                        propNameTemp = propType.ToString();
                        break;
                    default:
                        break;
                }
                // The key must exist in propTramsformInfoDic, otherwise the lookup throws
                // KeyNotFoundException.
                propModel.transform.localPosition = _proxy.propTramsformInfoDic[propNameTemp].inBoxPos;
                propModel.transform.localEulerAngles = _proxy.propTramsformInfoDic[propNameTemp].inBoxRoteta;
                propModel.transform.localScale = _proxy.propTramsformInfoDic[propNameTemp].inBoxScale;
            }
            return propModel;
        }

        /// <summary>
        /// Loads or reuses the item prefab, registers the item widget before its model has loaded,
        /// then builds the decoration model and sets up the item.
        /// </summary>
        private async void GenerateProp(ElementWidget ew,PosData posData,bool isFlow)
        {
            _propModel = await CheckGetGamePrefab("vehicleworld/prefab/prop/propitem.prefab", _propModel);

            if (_propModel)
            {
                GameObject propObj = GameObject.Instantiate(_propModel, ew.PropParentTrans);

                PropItemWidget propItemWidget = AddWidget<PropItemWidget>(propObj.transform);
                //找到就不添加道具画中画按钮
                string tempName = posData.posName;
                // Registration happens before the model await, so a shake notice can reach this
                // widget while the model is still loading.
                if (!_propsList.ContainsKey(tempName))
                {
                    _propsList.Add(posData.posName, propItemWidget);
                }
                else
                {
                    XPI.Log.Info("原先道具点没有被移除，添加失败");
                }

                DIYDecorationItemBaseWidget propModel = await InstancePropModel(posData.propAssetsNameList[0], posData.propTypeList[0], posData.propNameList[0], propItemWidget.transform);
                // Scales the decoration widget five times after it has been placed under the item.
                propModel.transform.localScale = Vector3.one * 5f;
                ColliderWidget colliderWidget = null;
                if (isFlow)
                {
                    colliderWidget = AddWidget<ColliderWidget>(ew.PropParentTrans);
                    colliderWidget.SetTriggerEventCallBack(EnterChangePropLight, ExitChangePropLight);
                }
                propItemWidget.SetInitProp(ew.transform,posData, propModel, _view.MainCamera_Camera,isFlow, colliderWidget);
            }
        }

        /// <summary>
        /// Gives each decoration type its widget and a vertical offset of 0.65, 0.5, 0.6 or 0.5;
        /// any other type returns null, though its model is still instantiated.
        /// </summary>
        private async Task<DIYDecorationItemBaseWidget> InstancePropModel(string assetsName,AllPropType propType,string propName,Transform modelParent)
        {
            DIYDecorationItemBaseWidget baseWidget = null;
            var model = await _resProxy.mapPropResManager.LoadAsync<GameObject>(assetsName);
            //has been destroyed
            if(model != null && model.Result != null && !Destroyed)
            {
                 GameObject prefab = GameObject.Instantiate(model.Result, modelParent);

                switch (propType)
                {
                    case AllPropType.贴纸:
                        DIYDecorationDecalWidget widgetDecal = AddWidget<DIYDecorationDecalWidget>(prefab.transform);
                        baseWidget = widgetDecal;
                        widgetDecal.InitItem((int)Enum.Parse(typeof(LoadAssetsDataProxy.DecalType), propName));
                        prefab.transform.localPosition = Vector3.up * 0.65f;
                        break;
                    case AllPropType.印章:
                        DIYDecorationStampWidget widgetStamp = AddWidget<DIYDecorationStampWidget>(prefab.transform);
                        baseWidget = widgetStamp;
                        widgetStamp.InitItem((int)Enum.Parse(typeof(LoadAssetsDataProxy.StampType), propName));
                        prefab.transform.localPosition = Vector3.up * 0.5f;
                        break;
                    case AllPropType.刷子:
                        DIYDecorationBrushWidget widgetBrush = AddWidget<DIYDecorationBrushWidget>(prefab.transform);
                        baseWidget = widgetBrush;
                        widgetBrush.InitItem((int)Enum.Parse(typeof(LoadAssetsDataProxy.BrushType), propName));
                        prefab.transform.localPosition = Vector3.up * 0.6f;
                        break;
                    case AllPropType.喷漆:
                        DIYDecorationSprayWidget widgetSpray = AddWidget<DIYDecorationSprayWidget>(prefab.transform);
                        baseWidget = widgetSpray;
                        widgetSpray.InitItem((int)Enum.Parse(typeof(LoadAssetsDataProxy.SprayType), propName));
                        prefab.transform.localPosition = Vector3.up * 0.5f;
                        break;
                    default:
                        break;
                }
            }
            return baseWidget;
        }

        /// <summary>
        /// Returns the given prefab when it is non-null, otherwise loads it; no field is written
        /// here, so a caller keeps it only by assigning the result.
        /// </summary>
        async Task<GameObject> CheckGetGamePrefab(string assestsName, GameObject modelPrefab)
        {
            if (modelPrefab == null)
            {
                var model = await _resProxy.mapPropResManager.LoadAsync<GameObject>(assestsName);
                //has been destroyed
                if(model == null || Destroyed)
                    return null;
                modelPrefab = model.Result;
                return modelPrefab;
            }
            else
            {
                return modelPrefab;
            }
        }

        /// <summary>
        /// Reacts only to a collider whose object is named Car, and expects the light effect to be
        /// the last child of the collider widget's object, recognised by a name containing 道具光效.
        /// </summary>
        private void EnterChangePropLight(object obj, ColliderWidget colliderWidget)
        {
            Collider col = obj as Collider;
            if (col.transform.name.Equals("Car") && colliderWidget != null)
            {
                if (colliderWidget.transform.childCount > 0)
                {
                    Transform lastChild = colliderWidget.transform.GetChild(colliderWidget.transform.childCount - 1);
                    if (lastChild.name.Contains("道具光效"))
                    {
                        SetNearLight(lastChild);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of EnterChangePropLight, restoring the far look when the car leaves.
        /// </summary>
        private void ExitChangePropLight(object obj, ColliderWidget colliderWidget)
        {
            Collider col = obj as Collider;
            if (col.transform.name.Equals("Car") && colliderWidget != null)
            {
                if (colliderWidget.transform.childCount > 0)
                {
                    Transform lastChild = colliderWidget.transform.GetChild(colliderWidget.transform.childCount - 1);
                    if (lastChild.name.Contains("道具光效"))
                    {
                        SetFarLight(lastChild);
                    }
                }
            }
        }

        /// <summary>
        /// Starts both async steps without awaiting them, so the light and the audio can finish in
        /// either order.
        /// </summary>
        private void SetLightAndAudioTip(Transform showEffect,string posInMapName,BaseWidget baseWidget)
        {
            //设置光效和提示
            SetPropShowEF(showEffect,posInMapName);
            AddLightAudioTip(baseWidget);
        }

        /// <summary>
        /// Waits for the materials and leaves the effect unchanged if none loaded. An empty name
        /// gives the 远处 far look, names with 山洞 or 电梯旁 the near look, and 亭子 turns on child 5 and
        /// uses the 亭子 far look; any other name changes nothing.
        /// </summary>
        async void SetPropShowEF(Transform showEffect,string posInMapName)
        {
            await LoadLightMaterial();
            if (_materials.Count == 0) {
                return;
            }
            
            if (string.IsNullOrEmpty(posInMapName))
            {
                SetFarLight(showEffect, "远处");
            }
            else if (posInMapName.Contains("山洞") || posInMapName.Contains("电梯旁"))
            {
                SetNearLight(showEffect);
            }
            else if (posInMapName.Contains("亭子"))
            {
                Transform planet = showEffect.GetChild(4);
                Transform far = showEffect.GetChild(5);
                far.gameObject.SetActive(true);
                SetFarLight(showEffect,"亭子");
            }
        }

        /// <summary>
        /// Adds a looping 3D source with linear rolloff: full volume within 3.5 units and silent
        /// beyond 8, so at 5.75 units it plays at (8 - 5.75) / (8 - 3.5) = 0.5. Skipped if the
        /// widget was disposed during the load.
        /// </summary>
        async void AddLightAudioTip(BaseWidget bw)
        {
            var res = await _resProxy.mapAudioResManager.LoadAsync<AudioClip>("vehicleworld/audio/sound/map/sfxs6902038.ogg");
            if (res != null && !bw.IsDisposed)
            {
                AudioSource au = bw.gameObject.AddComponent<AudioSource>();
                au.clip = res.Result;
                au.maxDistance = 8;
                au.minDistance = 3.5f;
                au.spatialBlend = 1;
                au.loop = true;
                au.rolloffMode = AudioRolloffMode.Linear;
                // Passes the new source to the 3D audio handler by notice.
                SendNotification("threedimensionalaudiosourcecmds_add_audio_source_comp",au);
            }
        }

        /// <summary>
        /// Expects child 0 to hold the particle system and child 4 the planet with an
        /// EffectIdentity, which stores a transform per key; near uses start speed 0.3 to 0.6, size
        /// 0.01 to 0.18 and materials 3 to 5.
        /// </summary>
        void SetNearLight(Transform showEffect)
        {
            Transform universe = showEffect.GetChild(0);
            Transform planet = showEffect.GetChild(4);
            var info = planet.GetComponent<EffectIdentity>().GetTransformInfo("近处");
            planet.localPosition = info.localPosition;
            planet.localEulerAngles = info.eulerAngles;
            planet.localScale = info.localScale;
            // MainModule writes through to the particle system, but MinMaxCurve is a value copy,
            // so each edited curve must be assigned back.
            ParticleSystem.MainModule universeMain = universe.GetComponent<ParticleSystem>().main;
            ParticleSystem.MinMaxCurve mainStartSpeed = universeMain.startSpeed;
            mainStartSpeed.constantMin = 0.3f;
            mainStartSpeed.constantMax = 0.6f;
            universeMain.startSpeed = mainStartSpeed;
            ParticleSystem.MinMaxCurve mainStartSize = universeMain.startSize;
            mainStartSize.constantMin = 0.01f;
            mainStartSize.constantMax = 0.18f;
            universeMain.startSize = mainStartSize;
            // A new Material per renderer keeps these edits off the shared asset; _materials must
            // already hold all six entries.
            planet.GetChild(0).GetComponent<Renderer>().material = new Material(_materials[3]);
            planet.GetChild(1).GetComponent<Renderer>().material = new Material(_materials[4]);
            planet.GetChild(2).GetComponent<Renderer>().material = new Material(_materials[5]);
        }
        
        /// <summary>
        /// Far look: start speed 0.3 to 3, size 0.1 to 0.3 and materials 0 to 2; s selects the
        /// stored planet transform, with 远处 as the default.
        /// </summary>
        void SetFarLight(Transform showEffect,string s= "远处")
        {           
            Transform universe = showEffect.GetChild(0);
            Transform planet = showEffect.GetChild(4);
            var info = planet.GetComponent<EffectIdentity>().GetTransformInfo(s);
            planet.localPosition = info.localPosition;
            planet.localEulerAngles = info.eulerAngles;
            planet.localScale = info.localScale;
            ParticleSystem.MainModule universeMain = universe.GetComponent<ParticleSystem>().main;
            ParticleSystem.MinMaxCurve mainStartSpeed = universeMain.startSpeed;
            mainStartSpeed.constantMin = 0.3f;
            mainStartSpeed.constantMax = 3f;
            universeMain.startSpeed = mainStartSpeed;
            ParticleSystem.MinMaxCurve mainStartSize = universeMain.startSize;
            mainStartSize.constantMin = 0.1f;
            mainStartSize.constantMax = 0.3f;
            universeMain.startSize = mainStartSize;
            planet.GetChild(0).GetComponent<Renderer>().material = new Material(_materials[0]);
            planet.GetChild(1).GetComponent<Renderer>().material = new Material(_materials[1]);
            planet.GetChild(2).GetComponent<Renderer>().material = new Material(_materials[2]);
        }
    }
}
