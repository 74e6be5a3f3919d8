/*
 * Drives a kite machine with three buttons that light up in turn. InitFinder locates the machine
 * nodes, binds a click handler to each button collider and copies the renderer's materials.
 * InitFurniture registers the widget with ParkProxy, notifies listeners and starts a 0.5-second
 * light cycle. That cycle and LightButton share _isChange and _lightIndex. A button click blocks
 * further input, stops the cycle on the chosen button and announces that kite index. Generated
 * kites are stacked at PutKitesPos, capped at _putKitesNum, and the oldest is removed when the
 * stack is full.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using Object = UnityEngine.Object;
using PointerClickEvent = Babybus.Evo.Gestures.ClickEvent;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkBuildingKiteMachineWidget : HlParkBuildingBaseWidget
    {
        public Transform MachineModel { get; private set; }

        public KiteType CurClickKiteType { get; set; }
        /// <summary>
        /// 生成的点
        /// </summary>
        public Transform GenerateKitePos { get; private set; }
        /// <summary>
        /// 待拖拽的点
        /// </summary>
        public Transform PutKitesPos { get; private set; }
        /// <summary>
        /// 被拖走的风筝放回时的父节点
        /// </summary>
        public Transform DragedKitesParent { get; private set; }
        /// <summary>
        /// Slot 0 holds a copy of renderer material 2 and is placed on the highlighted button slot;
        /// slot 1 holds a copy of material 1 and is placed on the other button slots.
        /// </summary>
        private Material[] _changeMaterials;
        /// <summary>
        /// This working array starts as copies of every renderer material and is reassigned to the
        /// renderer whole each time the light changes.
        /// </summary>
        private Material[] _replaceMats;
        /// <summary>
        /// Keeps the light loop running; it is true at start so the loop launched by InitFurniture
        /// cycles right away.
        /// </summary>
        private bool _isChange = true;
        /// <summary>
        /// Increases by one every cycle step, and modulo 3 picks the button. LightButton overwrites
        /// it, so a restarted cycle continues from the last lit button.
        /// </summary>
        private int _lightIndex;
        /// <summary>
        /// The highest number of kites kept stacked at PutKitesPos.
        /// </summary>
        private int _putKitesNum = 5;
        private NavMeshObstacle _putKitesPosObstacle;
        private Animator _animator;
        private Collider[] _buttonCols;
        private Material[] _buttonMaterials;
        
        private SkinnedMeshRenderer _machineMeshRenderer;
        protected HlParkBuildingKiteMachineWidget(Transform transform) : base(transform)
        { }


        public override async UniTask InitFurniture(ParkAreaType parkAreaType, bool isLock, bool isNewGet = false)
        {
            await base.InitFurniture(parkAreaType, isLock, isNewGet).SuppressCancellationThrow();
            _tag = BaseView.FindObject("正常/标签", transform);
            AddTagInteractive();
            ParkProxy.AddToolMissionFurniture(this);
            _checkBoxCollider = BaseView.FindObject("正常/风筝机/视界检查区", transform).GetComponent<BoxCollider>();
            
            // Hands this widget to listeners of the notification.
            AppCore.Facade.SendNotification("hlparkkitemachinecmds_get_kite_machine_widget", this);

            
            // NormalChangeLight is async void, so the loop keeps running after InitFurniture
            // returns.
            NormalChangeLight();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PutKitesPos = BaseView.FindObject("生成的风筝", transform).transform;
            _putKitesPosObstacle = PutKitesPos.GetComponent<NavMeshObstacle>();
    
            DragedKitesParent = BaseView.FindObject("已拖动的风筝", transform).transform;
            
            MachineModel = BaseView.FindObject("正常/风筝机/汉字@风筝机_NOani_0", transform).transform;
            
            _animator = MachineModel.GetComponent<Animator>();
            
            GenerateKitePos = BaseView.FindObject("正常/风筝机/出口", transform).transform;
            
            // The button colliders are the first three children of this renderer's transform.
            _machineMeshRenderer = BaseView.FindObject("风筝机", MachineModel).GetComponent<SkinnedMeshRenderer>();

            InitMachine();
        }

        void InitMachine()
        {
            _buttonCols = new Collider[3];
            for (int i = 0; i < _buttonCols.Length; i++)
            {
                // Child order gives the button index that LightButton and the click notification
                // use.
                _buttonCols[i]  = _machineMeshRenderer.transform.GetChild(i).GetComponent<Collider>();
                _buttonCols[i].transform.OnClick(ClickKiteBtn);
            }
            // Reading the materials yields instance copies, and the copies made here keep later
            // changes off the shared assets. LightButton writes slots 1 to 3, so the renderer
            // needs at least four materials.
            var mats = _machineMeshRenderer.materials;
            _changeMaterials = new[]
            {
                new Material(mats[2]),
                new Material(mats[1]),
            };

            _replaceMats = new Material[mats.Length];
            for (int i = 0; i < mats.Length; i++)
            {
                _replaceMats[i] = new Material(mats[i]);
            }
           
        }
        
        private void ClickKiteBtn(PointerClickEvent obj)
        {
            // Clicks are ignored during the fish-shadow guide and while a click mask is open.
            if(ParkProxy.isInGuideClickFishShadow)
                return;
            if(ParkProxy.hasOpenClickMask)
                return;
            if (ParkProxy.CheckTargetMissionTypeSprite(BuildingType.公园_风筝机.ToString()))
            {
                ParkProxy.SendInteractive(BuildingType.公园_风筝机.ToString(),true);
            }
            else
            {
                ParkProxy.SendInteractive(BuildingType.公园_风筝机.ToString());
            }
            // Input and touches are cleared and the camera is locked. The buttons are disabled
            // until StartChangeLight re-enables them, so a second click cannot start while this
            // one is handled.
            ParkProxy.ForceEndAllInput();
            ParkProxy.ParkCameraWidget.ForceClearTouch();
            AppCore.Facade.SendNotification("hlparkcameracmds_open_camera_lock_state","风筝机 ClickKiteBtn");
            AppCore.Facade.SendNotification("homelandparkcmds_show_click_mask");
            SetCanClickMachineButton(false);
            // The kite type is taken from the text after the first underscore in the clicked
            // object's name. If parsing fails, out leaves type at its default, and
            // CurClickKiteType keeps its previous value.
            if (Enum.TryParse(obj.name.Split('_')[1], out KiteType type))
            {
                CurClickKiteType = type;
            }
            // The enum's integer value is used both as the button to light and as the notification
            // payload.
            var index = (int)type;
            // The first child's effect holders are hidden and then shown again in the same call.
            App.Main.EffectManager.HideHolders(obj.transform.GetChild(0).name,obj.transform.GetChild(0).gameObject);
            App.Main.EffectManager.ShowHolders(obj.transform.GetChild(0).name,obj.transform.GetChild(0).gameObject);

            StopChangeLight(index);
            
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06014.ogg");
            AppCore.Facade.SendNotification("hlparkkitemachinecmds_click_kite_btn", index);
            ParkProxy.ParkCameraWidget.AutoMoveToTaregt(transform.position.x, null);
        }

        public void SetCanClickMachineButton(bool isCanClick)
        {
            for (int i = 0; i < _buttonCols.Length; i++)
            {
              _buttonCols[i].enabled = isCanClick;  
            }
        }
        /// <summary>
        /// After each 0.5-second wait the flag and disposal are checked again, because
        /// StopChangeLight or disposal may have happened during the wait. For example, _lightIndex
        /// 4 becomes 5, and 5 % 3 = 2 lights material slot 3.
        /// </summary>
        public async void NormalChangeLight()
        {
            while (_isChange)
            {
                await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
                if (!_isChange || IsDisposed)
                    break;
                _lightIndex++;
               
                LightButton(_lightIndex % 3);
            }
        }

        public void StartChangeLight()
        {
            SetCanClickMachineButton(true);
            _isChange = true;
            NormalChangeLight();
        }
        
        public void StopChangeLight(int index)
        {
            _isChange = false;
            LightButton(index);
        }

        /// <summary>
        /// The button index maps to a material slot: 0 goes to slot 2, 1 to slot 1, and anything
        /// else to slot 3. Only slots 1 to 3 change. The array is reassigned whole because writing
        /// to the elements of a fetched copy would not reach the renderer. For example, index 2
        /// puts the highlight in slot 3 and the plain material in slots 1 and 2.
        /// </summary>
        public void LightButton(int index)
        {
            var targetIndex = index;
            _lightIndex = index;
            if (index == 0)
            {
                targetIndex = 2;
            }else if (index == 1)
            {
                targetIndex = 1;
            }
            else
            {
                targetIndex = 3;
            }

            for (int i = 1; i < 4; i++)
            {
                if (i == targetIndex)
                {
                    _replaceMats[i] = _changeMaterials[0];

                }
                else
                {
                    _replaceMats[i] = _changeMaterials[1];
                }
            }

            _machineMeshRenderer.materials = _replaceMats;
        }

        /// <summary>
        ///  最左边的风筝机扣下去会掉出风筝
        /// </summary>
        /// <returns> 动画时间</returns>
        public float GenerateKiteAnim()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06015.ogg");
            _animator.SetTrigger("Generate");
            return 0.43f;
        }

        /// <summary>
        /// Called with no argument, it disables the obstacle.
        /// </summary>
        public void SetPutKitePosObstacle(bool enable = false)
        {
            _putKitesPosObstacle.enabled = enable;
        }

        public void CheckKitesInPutKitsPos(float kiteH)
        {
            // On a full stack the oldest kite (child 0) is moved under the machine first. Destroy
            // is deferred to the end of the frame, so reparenting drops the kite from childCount
            // at once and OverlayKites then tweens only the remaining kites.
            if (PutKitesPos.childCount >= _putKitesNum)
            {
                var childObj = PutKitesPos.GetChild(0);
                childObj.SetParent(transform);
                AppCore.Facade.SendNotification("hlparkkitemachinecmds_remove_kite", childObj);
                Object.Destroy(childObj.gameObject);
                OverlayKites(kiteH, false);
                return;
            }
            if (PutKitesPos.childCount == 0)
            {
                // The obstacle is disabled when the stack is empty, and the kites are then snapped
                // into place.
                SetPutKitePosObstacle();
            }
            OverlayKites(kiteH);
        }

        /// <summary>
        /// Child i is placed at height i * kiteH with zero rotation, for example y = 0.4 for the
        /// third child when kiteH is 0.2. Placement is instant when snapping and a 0.1-second tween
        /// otherwise.
        /// </summary>
        private void OverlayKites(float kiteH, bool isSnap = true)
        {
            for (int i = 0; i < PutKitesPos.childCount; i++)
            {
                var child = PutKitesPos.GetChild(i);
                if (isSnap)
                {
                    child.localPosition = new Vector3(0, i * kiteH, 0);
                    child.localEulerAngles = Vector3.zero;
                }
                else
                {
                    child.DOLocalMove(new Vector3(0, i * kiteH, 0), 0.1f).SetLink(child.gameObject);
                    child.DOLocalRotate(Vector3.zero, 0.1f, RotateMode.Fast).SetLink(child.gameObject);
                }
                
            }
        }

        public void CheckPutPosIsExsitObstacle()
        {
            // Searches a 0.4-radius sphere around the stack point, skipping the machine itself.
            // Each collider whose name contains "Obstacle" is hidden, removed from the fishing
            // widget and destroyed after one second.
            var cols = Physics.OverlapSphere(PutKitesPos.position, 0.4f);
            for (int i = cols.Length - 1; i >= 0; i--)
            {
                if (cols[i].transform.Equals(transform))
                    continue;
                if (cols[i].transform.name.Contains("Obstacle"))
                {
                    cols[i].gameObject.SetActive(false);
                    ParkProxy.normalFishingWidget.RemoveFishingItem(cols[i].gameObject);
                    Object.Destroy(cols[i].gameObject.gameObject, 1);
                }
            }
        }
    }
}
