/*
 * Runs the balloon machine furniture in the homeland bedroom. It loads a normal or reskinned
 * machine prefab under the "正常" node, then cycles a highlight across three buttons by swapping
 * mesh materials every half second. A button click goes through only when interaction is allowed
 * and no click mask is open; it then locks the camera, reports the interaction to the house proxy,
 * records the balloon type taken from the button's name, freezes the highlight on that button and
 * broadcasts its index. InitMachine must finish first, because the button colliders and materials
 * are only set up after a successful load. StartChangeLight re-enables the buttons and restarts
 * cycling.
 */
using System;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBalloonMachineWidget : BaseWidget
    {
        private Transform _machineTrans;
        private Collider[] _buttonCols; //3个按钮
        private Material[] _buttonMaterials;
        private MeshRenderer _machineMeshRenderer;
        private Material[] _changeMaterials;
        /// <summary>
        /// Copies of every renderer material. LightButton overwrites slots 1 to 3 in this array, so
        /// the machine mesh needs at least four materials.
        /// </summary>
        private Material[] _replaceMats;
        /// <summary>
        /// Counter advanced by the light loop. LightButton resets it to the lit button, so cycling
        /// resumes from the last lit or clicked button.
        /// </summary>
        private int _lightIndex;
        private string _stringName;
        public Transform MachineModel { get; private set; }
        public Transform BalloonPosInMachine { get; private set; }
        private HlHouseProxy _houseProxy;
        /// <summary>
        /// Starts true so the first NormalChangeLight call loops at once; StopChangeLight clears it
        /// to end the loop.
        /// </summary>
        private bool _isChange = true;
        private string _toolName;
        private bool _isCanInteractive;

        protected HlHouseBalloonMachineWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BalloonPosInMachine = BaseView.FindObject("正常/气球口", transform).transform;
        }

        /// <summary>
        /// A hasGetChangeTool of 1 loads only the reskin and 0 only the normal model. Any other
        /// value instantiates both, renames the normal copy, and keeps the reskin in _machineTrans.
        /// A failed load or disposal returns early, so the buttons are never set up and no lights
        /// cycle.
        /// </summary>
        public async UniTask InitMachine(string toolName, HlHouseProxy hlHouseProxy,int hasGetChangeTool)
        {
            _toolName = toolName;
            _houseProxy = hlHouseProxy;
            if (hasGetChangeTool == 1)
            {
                //如果有换皮道具的话，加载换皮的
                var machineAssetRes = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandspritehouse.seg/prefab/卧室/换皮预制体/卧室_家具_气球机_换皮.prefab", Token);
                if (!IsDisposed && machineAssetRes != null && machineAssetRes.IsLoaded)
                {
                    _machineTrans = UnityEngine.Object.Instantiate(machineAssetRes.Result, BaseView.FindObject("正常", transform).transform).transform;
                    _machineTrans.gameObject.SetActive(true);
                    // The reskinned model's balloon outlet sits 0.18 units higher than on the
                    // normal model.
                    BalloonPosInMachine.transform.localPosition = Vector3.up*0.18f;
                }
                else
                {
                    return;
                }

            }
            else if (hasGetChangeTool == 0)
            {
                //如果没有换皮道具的话
                var machineAssetRes =
                    await AppCore.Res.LoadAsync<GameObject>(
                        "homelandspritehouse.seg/prefab/卧室/换皮预制体/卧室_家具_气球机_正常.prefab", Token);
                if (!IsDisposed && machineAssetRes != null && machineAssetRes.IsLoaded)
                {
                    _machineTrans =
                        UnityEngine.Object.Instantiate(machineAssetRes.Result, BaseView.FindObject("正常", transform).transform)
                            .transform;
                    _machineTrans.gameObject.SetActive(true);
                }
                else
                {
                    return;
                }
            }
            else
            {
                var machineAssetRes =
                    await AppCore.Res.LoadAsync<GameObject>(
                        "homelandspritehouse.seg/prefab/卧室/换皮预制体/卧室_家具_气球机_正常.prefab", Token);
                if (!IsDisposed && machineAssetRes != null && machineAssetRes.IsLoaded)
                {
                    Transform tempTransform =
                        UnityEngine.Object.Instantiate(machineAssetRes.Result, BaseView.FindObject("正常", transform).transform)
                            .transform;
                    tempTransform.gameObject.SetActive(true);
                    tempTransform.name =  "卧室_家具_气球机_正常";
                    var changeMachineAssetRes =
                        await AppCore.Res.LoadAsync<GameObject>(
                            "homelandspritehouse.seg/prefab/卧室/换皮预制体/卧室_家具_气球机_换皮.prefab", Token);
                    if (!IsDisposed && changeMachineAssetRes != null && changeMachineAssetRes.IsLoaded)
                    {
                        _machineTrans =
                            UnityEngine.Object.Instantiate(changeMachineAssetRes.Result, BaseView.FindObject("正常", transform).transform)
                                .transform;
                        BalloonPosInMachine.transform.localPosition = Vector3.up*0.18f;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // Both run only after a successful load, since they read _machineTrans.
            SetMachineData();
            NormalChangeLight();
        }
        private void SetMachineData()
        {
            // Colliders come from the first three children of "正常/按钮检测区" in child order. Button i
            // matches material slot i + 1 in LightButton.
            _buttonCols = new Collider[3];
            var tempMachine = BaseView.FindObject("正常/按钮检测区", transform).transform;
            for (int i = 0; i < _buttonCols.Length; i++)
            {
                _buttonCols[i] = tempMachine.GetChild(i).GetComponent<Collider>();
                _buttonCols[i].transform.OnClick(ClickBalloonButton);
            }

            _machineMeshRenderer = _machineTrans.GetChild(0).GetComponent<MeshRenderer>();
            var tempMats = _machineMeshRenderer.materials;
            // Slot 1's copy becomes the lit look ([0]) and slot 2's copy the unlit look ([1]).
            // They are copied before LightButton starts overwriting those slots.
            _changeMaterials = new[] {new Material(tempMats[1]), new Material(tempMats[2])};
            
            _replaceMats = new Material[tempMats.Length];
            for (int i = 0; i < tempMats.Length; i++)
            {
                _replaceMats[i] = new Material(tempMats[i]);
            }
        }
        /// <summary>
        /// Fire-and-forget loop. Every 0.5 s it lights (_lightIndex + 1) % 3; for example, 4
        /// becomes 5 and LightButton(2) is called.
        /// </summary>
        public async void NormalChangeLight()
        {
            while (_isChange)
            {
                // The flags are checked again after the wait, because StopChangeLight or disposal
                // may have run during the delay.
                await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();

                if (_isChange && !IsDisposed)
                {
                    _lightIndex = _lightIndex + 1;
                    LightButton(_lightIndex % 3);
                }
                else
                {
                    break;
                }
            }
        }

        public void ResetMachineStart()
        {
            StartChangeLight();
        }

        public void StartChangeLight()
        {
            SetCanClickBalloonButton(true);
            _isChange = true;
            NormalChangeLight();
        }
        /// <summary>
        /// The running loop exits on its next tick, and the chosen button stays lit.
        /// </summary>
        public void StopChangeLight(int index)
        {
            _isChange = false;
            LightButton(index);
        }

        /// <summary>
        /// Example: index 1 gives slot 2 the lit material and slots 1 and 3 the unlit one. An index
        /// outside 0 to 2 unlights all three and leaves _lightIndex unchanged.
        /// </summary>
        public void LightButton(int index)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i == index)
                {
                    _replaceMats[(i + 1)] = _changeMaterials[0];
                    _lightIndex = i;
                }
                else
                {
                    _replaceMats[(i + 1)] = _changeMaterials[1];
                }
            }

            // Assigning the whole array back is what applies the swap to the renderer.
            _machineMeshRenderer.materials = _replaceMats;
        }

        public void SetIsCanInteractive(bool isCan)
        {
            _isCanInteractive = isCan;
        }

        public void SetCanClickBalloonButton(bool isCanClick)
        {
            for (int i = 0; i < _buttonCols.Length; i++)
            {
                _buttonCols[i].enabled = isCanClick;
            }
        }

        private void ClickBalloonButton(ClickEvent obj)
        {
            // Returns early when interaction is off, or when the proxy's inputs are full without
            // this tool.
            if (!CheckIsCanInteractive())
            {
                return;
            }

            // A click mask that is already open means another click is being handled.
            if (Facade.GetProxy<HlHouseProxy>("HlHouseProxy").hasOpenClickMask)
            {
                return;
            }
            Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", "气球机 ClickBalloonButton");
            Facade.SendNotification("homelandcmds_show_click_mask");
            _houseProxy.ForceEndAllInput();
            _houseProxy.HouseCameraWidget.ForceClearTouch();
            // The interaction is flagged true when the current mission targets the balloon
            // machine.
            if (_houseProxy.CheckTargetMissionTypeSprite(FurnitureType.卧室_家具_气球机.ToString(), false))
            {
                _houseProxy.SendInteractive(_toolName, true);
            }
            else
            {
                _houseProxy.SendInteractive(_toolName, false);    
            }
            // Blocks further clicks until StartChangeLight re-enables the buttons.
            SetCanClickBalloonButton(false);
            
            // The button's name supplies the balloon type in the segment after the first
            // underscore. If parsing fails, balloonType stays at its default and index becomes 0.
            if (Enum.TryParse(obj.name.Split('_')[1], out HlHouseProxy.BalloonType balloonType))
            {
                _houseProxy.curClickBalloonType = balloonType;
            }

            int index= (int) balloonType;
            // Hiding before showing restarts the click effect on the button's first child.
            App.Main.EffectManager.HideHolders("气球机点击特效", obj.transform.GetChild(0).gameObject);
            App.Main.EffectManager.ShowHolders("气球机点击特效",obj.transform.GetChild(0).gameObject);
            StopChangeLight(index);
            Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01081.ogg", false);
            Facade.SendNotification("hlhouseballoonmachinecmds_click_balloon_btn", index);
            // Moves the house camera to the machine's x position.
            _houseProxy.HouseCameraWidget.AutoMoveToTaregt(transform.position.x, null, -1f);
        }

        /// <summary>
        /// Blocks the click when the interaction flag is off. When the proxy's inputs are at their
        /// maximum, it also blocks unless this tool is already one of them.
        /// </summary>
        private bool CheckIsCanInteractive()
        {
            if (!_isCanInteractive)
            {
                Log.Info($"{transform.name} _isCanInteractive：{_isCanInteractive}  ",Color.magenta);
                return false;
            }

            if (_houseProxy.CheckIsMaxInput())
            {
                if (!_houseProxy.CheckIsContainTargetInput(_toolName))
                {
                    Log.Info($"{transform.name} CheckIsMaxInput：{_houseProxy.CheckIsMaxInput()}  "+ $"CheckIsContainTargetInput：{_houseProxy.CheckIsContainTargetInput(_toolName)}",Color.magenta);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the machine's own position when the buttons are not set up or the index is past the
        /// last button. The world point is projected through the house camera and back out through
        /// the UI camera, so UI elements can be placed over the button.
        /// </summary>
        public Vector3 GetButtonPos(int index)
        {
            // 创建一个结果变量
            Vector3 resultPos = Vector3.zero;
            if (_buttonCols == null || index >= _buttonCols.Length)
            {
                resultPos = transform.position;
            }
            else
            {
                resultPos = _buttonCols[index].transform.position;
            }

            resultPos = _houseProxy.mainCamera.WorldToScreenPoint(resultPos);
            resultPos = UI.UICamera.ScreenToWorldPoint(resultPos);
            return resultPos;
        }
    }
}
