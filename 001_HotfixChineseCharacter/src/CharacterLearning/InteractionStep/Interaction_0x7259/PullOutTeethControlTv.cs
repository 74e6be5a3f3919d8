/*
 * Runs the tooth-pulling step. Initial and Start put every tooth in its 蛀牙 state, and Init and
 * FindOutside supply the camera, boy, finish callback and scene points. StartInteraction then
 * plays a coroutine chain that zooms in, shows the fluoroscope and makes each tooth pressable by
 * touch or TV remote. A press pulls that tooth, brings in the bin on the first pull and drops the
 * tooth into it, while a shared counter of finished drops decides when all teeth are done. The
 * last drop resets the teeth, removes the bin and remote bindings, and invokes the finish
 * callback; coroutines are tied to RefSObject so OnDispose can stop them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Hotfix.Audio;
using Babybus.Evo.InformationSave;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using App.Main;
using Babybus.Evo.ScreenAdapter;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    public class PullOutTeethControlTv : BaseWidgetWithSObject
    {
        private FluoroscopyControlWidget _fluoroscopy;
        public Bin bin;
        private ToothItem[] _toothList;
        private DragEvent3D[] _toothEventList;
        private Transform _toothNoOperationTrans;
        public GameObject HelpCameras { get; private set; }
        public ToothItem targetHintTrans;
        public string character;
        private LittleBoyControl _boy;
        public Transform NearCameraPoint { get; private set; }
        public bool isNeedGuide = true;
        private CoroutineID _currentCor;
        private Action _finishCallback;
        /// <summary>
        /// Number of teeth whose drop into the bin has finished; DropInBin compares it with
        /// _toothList.Length.
        /// </summary>
        private int _dropCount;
        private Camera _cam;
        private bool _isGuideToBinOnce;
        private CoroutineID _hintToBinCor;
        /// <summary>
        /// True from BindTVButton until the full UnbindTVButton; while false the single-tooth
        /// overload sends nothing.
        /// </summary>
        private bool _isBindTVButton;
        /// <summary>
        /// _isBinShowed makes the bin enter only on the first pull; _isWaitBinShowed is true only
        /// during that entrance's 0.3 s wait, and OnDownTooth ignores presses while both are set.
        /// </summary>
        private bool _isBinShowed;
        private bool _isWaitBinShowed;

        /// <summary>
        /// Builds the bin widget from child 2 and defers tooth setup to Start. The character
        /// argument goes to the bin; the public character field is not assigned here.
        /// </summary>
        public void Initial(FluoroscopyControlWidget fluoroscopyControlWidget, ToothItem[] toothItems,
            Transform toothNoOperationTrans, Transform iw, string character)
        {
            _fluoroscopy = fluoroscopyControlWidget;
            transform.GetChild(1).gameObject.SetActive(false);
            bin = AddWidget<Bin>(transform.GetChild(2));
            _toothList = toothItems;
            _toothNoOperationTrans = toothNoOperationTrans;
            gameObject.HandleStartEvent(Start);
            bin.SetCharacter(character);
        }

        private void Start()
        {
            for (int i = 0; i < _toothList.Length; i++)
            {
                _toothList[i].InitTooth();
                _toothList[i].SetToothState(ToothState.蛀牙);
            }

            _fluoroscopy.GetReady();
        }

        /// <summary>
        /// Must run before ShowAllStuff ends, which reads _cam and targetHintTrans. With
        /// isNeedGuide the hint tooth is index 2, so at least three teeth are then needed. The cha
        /// argument is not read.
        /// </summary>
        public void Init(Camera cam, LittleBoyControl boy, string cha, Action finishCallback)
        {
            _cam = cam;
            _boy = boy;
            _finishCallback = finishCallback;
            if (isNeedGuide)
            {
                targetHintTrans = _toothList[2];
            }
        }

        public void StartInteraction()
        {
            _currentCor = ChineseCharacterUtility.StartCor(RefSObject, ShowAllStuff());
        }

        /// <summary>
        /// The waits match the 0.7 s camera move, the mouth animation and the fluoroscope's
        /// inOutDuration, so teeth become pressable only once the view is in place. HelpCameras and
        /// NearCameraPoint come from FindOutside, which must have run first.
        /// </summary>
        private IEnumerator ShowAllStuff()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", NearCameraPoint, 0.7f);
            yield return Coro.Wait(0.7f);
            _boy.PlayToothOpenMouth();
            yield return Coro.Wait(0.6f);
            _fluoroscopy.StartShow();
            Sound.Play(
                "z_0x7259.seg/audio/sound/sfxcgxzkou00204.ogg");
            yield return Coro.Wait(_fluoroscopy.inOutDuration);
            _boy.StopAnim();
            yield return Coro.Wait(1f);
            _boy.SetTeeth(false);
            _boy.SetNormalCheek();
            HelpCameras.SetActive(true);
            _toothEventList = new DragEvent3D[_toothList.Length];
            for (int i = 0; i < _toothList.Length; i++)
            {
                ChineseCharacterUtility.ChangeLayer(_toothList[i].transform, 13);
                // Position updates are off, so the drag widget acts only as a press detector;
                // OnDownTooth starts the pull animation instead of the finger moving the tooth.
                var evt = AddWidget<DragEvent3DWidget>(_toothList[i].transform).SetDrag(_cam, OnDownTooth);
                evt.SetUpdatePositionState(false);
                _toothEventList[i] = evt;
            }

            ChineseCharacterUtility.ChangeLayer(
                _toothNoOperationTrans.GetChild(
                    1), 13);
            for (int i = 0; i < _toothList.Length; i++)
            {
                _toothList[i].ReinitMaterial();
            }

            var pos = _cam.WorldToScreenPoint(targetHintTrans.Tooth.position + new Vector3(0, 0.2f, 0));
            AppCore.UI.uiCamera.ScreenToWorldPoint(pos);

            BindTVButton();
            // The remote's default item is set to the hint tooth.
            SetDefaultButton(targetHintTrans.gameObject);
        }

        /// <summary>
        /// Disabling the tooth's drag event before anything else turns a second press on the same
        /// tooth into a no-op, so each tooth is pulled once. Presses made during the bin's first
        /// 0.3 s entrance are dropped.
        /// </summary>
        private void OnDownTooth(DragEvent3D tooth)
        {
            if (_isBinShowed && _isWaitBinShowed)
            {
                return;
            }

            for (int i = 0; i < _toothList.Length; i++)
            {
                if (_toothList[i].gameObject == tooth.gameObject && _toothEventList[i].enabled)
                {
                    _toothEventList[i].enabled = false;
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    if (_hintToBinCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_hintToBinCor);
                    }

                    // Removes only this tooth from the remote; the remaining teeth stay
                    // registered.
                    UnbindTVButton(_toothList[i]);
                    OnPullOutATooth(_toothList[i]);
                    break;
                }
            }
        }

        private void OnPullOutATooth(ToothItem tooth)
        {
            // DropInBin compares its count of finished drops with the list length, so every tooth
            // must be pulled exactly once for the step to finish.
            if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy")
                .CheckIsReuseInteraction(character))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            else
            {
                Voice.Play("z_0x7259.seg/audio/voice/vxzya004.ogg");
            }

            tooth.SetToothState(ToothState.蛀牙带牙根);
            tooth.MoveUp();
            tooth.PlayPullOut();
            tooth.ShowOutEffect();
            _currentCor = ChineseCharacterUtility.StartCor(RefSObject, GetDropBinReady(tooth));
        }

        /// <summary>
        /// Only the first call waits for bin.In. The bin hint is started and stopped in the same
        /// frame, so the drop follows straight after.
        /// </summary>
        private IEnumerator GetDropBinReady(ToothItem tooth)
        {
            if (!_isBinShowed)
            {
                _isBinShowed = true;
                _isWaitBinShowed = true;
                bin.In();
                yield return Coro.Wait(0.3f);
                _isWaitBinShowed = false;
            }

            bin.StartHint();
            bin.ShowHintEffect();
            _isGuideToBinOnce = false;
            if (_hintToBinCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintToBinCor);
            }

            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            bin.StopHint();
            bin.HideHintEffect();
            _currentCor = ChineseCharacterUtility.StartCor(RefSObject, DropInBin(true, tooth));
        }

        /// <summary>
        /// When teeth are pulled quickly, several drops run at once and share _dropCount, so
        /// whichever finishes last triggers PullAllTeeth, whatever the order. The middle wait lasts
        /// as long as the value bin.PutInBin returns.
        /// </summary>
        private IEnumerator DropInBin(bool isNeedGotoPlace, ToothItem tooth)
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (_hintToBinCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintToBinCor);
            }

            if (isNeedGotoPlace)
            {
                // Reparents the tooth under this widget before the bin moves it; the only caller
                // here passes true.
                tooth.transform.SetParent(transform);
            }

            yield return Coro.Wait(0.1f);
            ChineseCharacterUtility.ChangeLayer(tooth.transform, 13);
            bin.StopHint();
            bin.HideHintEffect();
            yield return Coro.Wait(bin.PutInBin(tooth.Tooth, isNeedGotoPlace));
            if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy")
                .CheckIsReuseInteraction(character))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            else
            {
                Voice.Play("z_0x7259.seg/audio/voice/vxzya004.ogg");
            }

            yield return Coro.Wait(0.3f);
            // Example: with three teeth, the third finished drop brings _dropCount to 3, and after
            // another 0.3 s all teeth are reset.
            if (++_dropCount == _toothList.Length)
            {
                yield return Coro.Wait(0.3f);
                PullAllTeeth();
            }
        }

        /// <summary>
        /// Hides and resets every tooth and sets it back to 正常, then starts the teardown coroutine.
        /// </summary>
        private void PullAllTeeth()
        {
            for (int i = 0; i < _toothList.Length; i++)
            {
                _toothList[i].HideRenderer();
                _toothList[i].ResetTooth();
                _toothList[i].SetToothState(ToothState.正常);
            }

            _currentCor = ChineseCharacterUtility.StartCor(RefSObject, HideAllStuff());
        }

        /// <summary>
        /// Removes the remote buttons and config before the bin's exit and returns the teeth to
        /// layer 12. It then allows 0.9 s for the exit before the finish callback.
        /// </summary>
        private IEnumerator HideAllStuff()
        {
            UnbindTVButton();
            RemoveButtonConfig();
            bin.Out();
            for (int i = 0; i < _toothList.Length; i++)
            {
                ChineseCharacterUtility.ChangeLayer(_toothList[i].transform, 12);
            }

            yield return Coro.Wait(0.9f);
            FinishPullOutTeeth();
        }

        private void FinishPullOutTeeth()
        {
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Removing RefSObject coroutines first stops a pending chain from reaching the finish
        /// callback after disposal. The remote notifications are sent even if HideAllStuff already
        /// sent them.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            UnbindTVButton();
            RemoveButtonConfig();
        }

        /// <summary>
        /// Registers each tooth with the remote: a config entry holding the tooth, its
        /// PullOutScalePoint anchor and the first camera under HelpCameras, followed by the button
        /// list. A new config component is added to this gameObject on each call.
        /// </summary>
        private void BindTVButton()
        {
            _isBindTVButton = true;
            RemoteControlItemConfig config = gameObject.AddComponent<RemoteControlItemConfig>();
            List<GameObject> itemList = new List<GameObject>();
            Camera camera =  HelpCameras.transform.GetChild(0).GetComponent<Camera>();
            for (int i = 0; i < _toothList.Length; i++)
            {
                var configInfo = new RemoteControlItemConfigInfo();
                configInfo.item = _toothList[i].gameObject;
                configInfo.anchor = _toothList[i].PullOutScalePoint.gameObject;
                configInfo.camera = camera;
                config.configs.Add(configInfo);
                itemList.Add(_toothList[i].gameObject);
            }
            
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config",TVRemoteProxy.DefaultManifestName,config);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName,itemList.ToArray());
        }

        private void RemoveButtonConfig()
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
        }

        private void UnbindTVButton()
        {
            // Clearing the flag first makes any later single-tooth removal send nothing.
            _isBindTVButton = false;
            List<GameObject> itemList = new List<GameObject>();
            for (int i = 0; i < _toothList.Length; i++)
            {
                itemList.Add(_toothList[i].gameObject);
            }
            
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, itemList.ToArray());
        }

        private void UnbindTVButton(ToothItem item)
        {
            if (_isBindTVButton)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, item.gameObject);
            }
        }

        private void SetDefaultButton(GameObject obj)
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, obj);
        }

        protected PullOutTeethControlTv(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// Resolves HelpCameras and NearCameraPoint by path under outParent; must run before
        /// StartInteraction.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            HelpCameras = BaseView.FindObject("近景镜头/辅助相机", outParent);
            NearCameraPoint = BaseView.FindObject("近景镜头", outParent).transform;
        }
    }
}
