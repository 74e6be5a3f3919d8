/*
 * Runs the task panel, which shows icons of the props to collect and marks each one once it is
 * found. A generate-props notice slides the panel in and starts one sprite load per prop. Each
 * loaded sprite takes the first free icon slot, and _taskDic maps the prop's key to that slot. A
 * finish-task notice rebuilds the same key and marks that slot with a mask, a sound and a delayed
 * effect. OnInitWidget must run before any notice arrives, because it creates the proxies, the
 * dictionary and the image list that the handlers use.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_TaskMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_TaskMediator";

        private readonly UI_Wnd_TaskView _view;
        private LoadAssetsDataProxy _loadAssetsDataProxy;
        private ResManagerProxy _resProxy;
        /// <summary>
        /// The key is the enum member name followed by the prop's name string. For example, member
        /// 车轮 with name "A" gives "车轮A". The value is the icon slot index.
        /// </summary>
        private Dictionary<string, int> _taskDic;
        private List<Image> _images;
        private IRes<GameObject> _effectRes;
        private IRes<RuntimeAnimatorController> _effectAnimRes;
        private Tween _waitEffectT;
        /// <summary>
        /// Set once the find-all-props notice arrives with true. From then on, requests to show the
        /// panel are ignored but hiding still works, and nothing shown resets it.
        /// </summary>
        private bool _isFinish;

        public UI_Wnd_TaskMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_TaskView;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("mapcmds_finish_task");
            list.Add("mapcmds_set_show_task");
            list.Add("mapitemelementcmds_generate_task_props");
            list.Add("mappropinstancecmds_find_all_props_show_ui");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "mapcmds_finish_task":
                    // args[0] and args[1] must be the same type and name that were sent with the
                    // generate notice, or the key will not match any slot.
                    MapItemProxy.AllPropType type = (MapItemProxy.AllPropType) args[0];
                    string str = (string) args[1];
                    string guid = GenerateGuid(type, str);
                    CheckTask(guid);
                    break;
                case "mapcmds_set_show_task":
                    if (_isFinish && (bool) args[0])
                        return;
                    SetShowTask((bool) args[0]);
                    break;
                case "mapitemelementcmds_generate_task_props":
                    // Slides the panel to the shown position x = 90 over 0.5 s after a 1 s delay,
                    // while the icon loads run in parallel.
                    _view.TaskBg.GetComponent<RectTransform>().DOAnchorPosX(90f, 0.5f).SetDelay(1f);
                    List<MapItemProxy.AllPropType> propTypes =
                        (List<MapItemProxy.AllPropType>) args[0];
                    List<string> propNames = (List<string>) args[1];
                    Load(propTypes, propNames);
                    break;
                case "mappropinstancecmds_find_all_props_show_ui":
                    // Only true changes the flag. False leaves an earlier true in place.
                    if ((bool) args[0])
                        _isFinish = true;
                    break;
            }
        }

        /// <summary>
        /// Only showing activates the view. Hiding slides the panel to x = -300 and leaves the view
        /// active.
        /// </summary>
        private void SetShowTask(bool isShow, float duration = 0.5f)
        {
            if (!_view.gameObject.activeSelf && isShow)
            {
                _view.gameObject.SetActive(true);
            }

            int x = isShow ? 90 : -300;
            _view.TaskBg.GetComponent<RectTransform>().DOAnchorPosX(x, duration);
        }

        /// <summary>
        /// Reads the mask's current active state and flips it, so a hidden mask becomes visible.
        /// The animator controller and the effect prefab load asynchronously, so either step is
        /// skipped if its load has not finished.
        /// </summary>
        private void FinishTask(int num)
        {
            bool otherIsActive = _view.MaskList[num].gameObject.activeSelf;
            if (_effectAnimRes != null)
            {
                _view.MaskList[num].gameObject.AddComponent<Animator>().runtimeAnimatorController = _effectAnimRes.Result;
            }

            _view.MaskList[num].gameObject.SetActive(!otherIsActive);
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900030.ogg", false);
            if (_effectRes != null)
            {
                var effect = UnityEngine.Object.Instantiate(_effectRes.Result, _view.MaskList[num].transform.parent);
                effect.SetActive(false);
                var seq = DOTween.Sequence();
                // The effect is instantiated hidden and switched on after about two-thirds of a
                // second. The sequence is kept so that OnRemove can kill it before it fires.
                seq.AppendInterval(0.6666667f).AppendCallback(() => { effect.SetActive(true); });
                _waitEffectT = seq;
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            _waitEffectT?.Kill();
        }

        private void CheckTask(string str)
        {
            // A finish notice that arrives before that prop's sprite load completes finds no key,
            // because entries are added only after the load returns. It then logs an error and
            // does nothing.
            if (!_taskDic.ContainsKey(str))
            {
                XPI.Log.Error("完成任务传输str有误");
                return;
            }

            FinishTask(_taskDic[str]);
        }

        private void Load(List<MapItemProxy.AllPropType> typeList, List<string> strList)
        {
            // strList must be at least as long as typeList. Each pair starts its own load, so
            // slots are filled in the order the loads complete, not in list order.
            for (int i = 0; i < typeList.Count; i++)
            {
                PreLoadItems(typeList[i], strList[i]);
            }
        }

        /// <summary>
        /// Parses the name string into the enum that belongs to the prop type, and Enum.Parse
        /// throws if the name is not a member. Truck shells and car shells use a scale of 0.44,
        /// wheels 0.5, and every other type 1.
        /// </summary>
        private async void PreLoadItems(MapItemProxy.AllPropType propType, string str)
        {
            var url = string.Empty;
            float scale = 1f;
            switch (propType)
            {
                case MapItemProxy.AllPropType.刷子:
                    var brushType = (LoadAssetsDataProxy.BrushType) Enum.Parse(typeof(LoadAssetsDataProxy.BrushType), str);
                    url = _loadAssetsDataProxy.GetUIBrushAssetName(brushType);
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    var truckShellType = (LoadAssetsDataProxy.TruckShellType) Enum.Parse(typeof(LoadAssetsDataProxy.TruckShellType), str);
                    url = _loadAssetsDataProxy.GetUITruckShellAssetsName(truckShellType);
                    scale = 0.44f;
                    break;
                case MapItemProxy.AllPropType.印章:
                    var stampType = (LoadAssetsDataProxy.StampType) Enum.Parse(typeof(LoadAssetsDataProxy.StampType), str);
                    url = _loadAssetsDataProxy.GetUIStampAssetName(stampType);
                    break;
                case MapItemProxy.AllPropType.喷漆:
                    var sprayType = (LoadAssetsDataProxy.SprayType) Enum.Parse(typeof(LoadAssetsDataProxy.SprayType), str);
                    url = _loadAssetsDataProxy.GetUISprayAssetName(sprayType);
                    break;
                case MapItemProxy.AllPropType.小汽车车壳:
                    scale = 0.44f;
                    var carShellType = (LoadAssetsDataProxy.CarShellType) Enum.Parse(typeof(LoadAssetsDataProxy.CarShellType), str);
                    url = _loadAssetsDataProxy.GetUICarShellAssetsName(carShellType);
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    var decalType = (LoadAssetsDataProxy.DecalType) Enum.Parse(typeof(LoadAssetsDataProxy.DecalType), str);
                    url = _loadAssetsDataProxy.GetUIDecalAssetName(decalType);
                    break;
                case MapItemProxy.AllPropType.车轮:
                    scale = 0.5f;
                    var wheelType = (LoadAssetsDataProxy.WheelType) Enum.Parse(typeof(LoadAssetsDataProxy.WheelType), str);
                    url = _loadAssetsDataProxy.GetUIWheelAssetsName(wheelType);
                    break;
            }
            var res = await _resProxy.mapResManager.LoadAsync<Sprite>(url);
            // Stops if the mediator was destroyed while the load was pending, so a removed panel
            // is never written to.
            if (Destroyed)
                return;

            if (res != null)
            {
                string guid = GenerateGuid(propType, str);
                var index = InitItems(res.Result, scale);
                // Dictionary.Add throws if the same type and name pair is loaded twice.
                _taskDic.Add(guid, index);
            }
        }

        private string GenerateGuid(MapItemProxy.AllPropType propType, string str)
        {
            return propType + str;
        }

        /// <summary>
        /// Fills the first slot that has no sprite. For example, with slots 0 and 1 already filled
        /// it uses slot 2 and returns 2. It applies the uniform scale, then SetNativeSize sizes the
        /// rect to the sprite. It returns -1 when every slot is full.
        /// </summary>
        private int InitItems(Sprite sprite, float scale)
        {
            for (int i = 0; i < _images.Count; i++)
            {
                if (null == _images[i].sprite)
                {
                    _images[i].sprite = sprite;
                    _images[i].transform.localScale = new Vector3(scale, scale, scale);
                    _images[i].SetNativeSize();
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The field stays null until this load finishes, which is what FinishTask's null check
        /// relies on.
        /// </summary>
        private async void PreLoadEffect()
        {
            _effectRes =
                await _resProxy.mapResManager.LoadAsync<GameObject>("vehicleworld/effect/打钩出现特效/打钩出现特效.prefab");
        }
        private async void PreLoadEffectAnim()
        {
            _effectAnimRes =
                await _resProxy.mapResManager.LoadAsync<RuntimeAnimatorController>(
                    "vehicleworld/animator/ui/task.controller");
            
        }

        public override void OnInitData()
        {
        }

        /// <summary>
        /// Both effect loads are started without waiting. The image list is built from ItemList,
        /// which parallels MaskList, so slot i's icon and mask share an index. The panel is then
        /// snapped hidden with a duration of 0.
        /// </summary>
        public override void OnInitWidget()
        {
            _loadAssetsDataProxy = AppCore.Facade.GetProxy<LoadAssetsDataProxy>(LoadAssetsDataProxy.NAME);
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(ResManagerProxy.NAME);
            _taskDic = new Dictionary<string, int>();
            _images = new List<Image>();
            PreLoadEffect();
            PreLoadEffectAnim();
            for (int i = 0; i < _view.ItemList.Count; i++)
            {
                _images.Add(_view.ItemList[i].GetComponent<Image>());
            }
            SetShowTask(false, 0f);
        }
    }
}
