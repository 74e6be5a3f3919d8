using App.Main;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5fc3
{

    /// <summary>
    /// Runs the heart-splicing game. Init adds the fluoroscopy widget, keeps the girl and the
    /// finish callback, loads the character effect and caches whether the device is a TV.
    /// StartInteraction starts the option loads, then a camera coroutine zooms in, shows the
    /// fluoroscopy, freezes the girl and builds four VesselControllers with hint widgets. Each
    /// vessel hit lands in CheckInteractionState; the fourth hides the bar and runs the heart
    /// pulsing. The pulsing then restores camera and girl, unbinds TV buttons and invokes the
    /// callback. Slot i means option i, vessel i, hint i and heart part i throughout.
    /// </summary>
    public class SplicingHeartController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Root "透视仪". Its child 1 is pulsed at the end, and its Contain node holds LinePart
        /// (vessels) and SecondPart (heart parts).
        /// </summary>
        public Transform FluoroscopyTrans { get; private set; }
        public Transform NearCameraPoint { get; private set; }
        public Transform OriCameraPoint { get; private set; }
        public List<Transform> VesselTrans { get; private set; }
        /// <summary>
        /// Filled in ShowOptionBar; the block's notice handlers index it by option id.
        /// </summary>
        public VesselController[] vesselsCtrls;
        public GameObject CharacterEffect { get; private set; }

        private NoOperationHintControlWidget[] _hints;

        private PlaceScaleWidget _placeScaleWidget;

        private FluoroscopyControlWidget _fluoroscopyControlWidget;

        public OptionCtrlImp optionCtrlImp;
        /// <summary>
        /// Number of pulse cycles run in WaitForHeartScale.
        /// </summary>
        private int _heartScaleTimes = 3;

        private LittleGirlControl _girl;

        private Action _finishCallback;

        /// <summary>
        /// Vessel hits so far; reaching exactly 4 ends the game.
        /// </summary>
        private int _hitSuccessCount;

        /// <summary>
        /// Cached once in Init. It decides whether options are bound to the remote in ShowOptionBar
        /// and whether OnDispose unbinds them.
        /// </summary>
        private bool _isTv;

        public void Init(string character, LittleGirlControl girl, Action finishCallback)
        {
            _fluoroscopyControlWidget = AddWidget<FluoroscopyControlWidget>(FluoroscopyTrans);
            _fluoroscopyControlWidget.GetReady();
            _girl = girl;
            _finishCallback = finishCallback;

            LoadCharacterEffect(character);
            _isTv = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Needs optionCtrlImp.options and _opGo, so it runs only from the delayed call in
        /// ShowOptionBar.
        /// </summary>
        private void BindTvButton()
        {
            for (int i = 0; i < optionCtrlImp.options.Length; i++)
            {
                // Registers the parent of each option object as the remote-control button; removal
                // uses the same parent object.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, optionCtrlImp._opGo[i].transform.parent.gameObject);
                optionCtrlImp.options[i].SetOnClick();
            }
            // The first option's parent gets initial remote focus.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, optionCtrlImp._opGo[0].transform.parent.gameObject);
        }

        private void UnBindTvButton()
        {
            for (int i = 0; i < optionCtrlImp.options.Length; i++)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, optionCtrlImp._opGo[i].transform.parent.gameObject);
            }
        }
        /// <summary>
        /// The effect root is shown while the instance is created and configured, then hidden. It
        /// stays hidden until VesselController.OnHit moves it and turns it on.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            CharacterEffect.SetActive(true);
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (null != res && !IsDisposed)
            {
                GameObject characterEffectObj = GameObject.Instantiate(res.Result, CharacterEffect.transform);

                CharacterEffectWidget characterEffectCtrl = AddWidget<CharacterEffectWidget>(characterEffectObj.transform);
                characterEffectCtrl.GetCharacterEffect(character, CharacterEffectType.叠字);
                characterEffectCtrl.SetFaceColor(ColorType.红色);
                characterEffectCtrl.SetOutLineColor(Color.white);
                CharacterEffect.SetActive(false);
            }
        }
        public void StartInteraction()
        {
            InitSplicingStep();
            // InitSplicingStep runs first so the four option loads happen during the camera
            // sequence. ShowOptionBar reads optionCtrlImp.options, which exists only once all
            // loads have finished.
            ChineseCharacterUtility.StartCor(RefSObject, SetCameraPos());
        }

        /// <summary>
        /// Timeline: zoom for 0.7 s, then the fluoroscopy shows. After inOutDuration the girl
        /// freezes, and after another inOutDuration + 1 the bar opens. With inOutDuration 0.5 that
        /// is show at 0.7 s, freeze at 1.2 s and bar at 2.7 s.
        /// </summary>
        private IEnumerator SetCameraPos()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", NearCameraPoint, 0.7f);
            yield return Coro.Wait(0.7f);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            _fluoroscopyControlWidget.StartShow();
            Audio.Sound.Play("z_0x5fc3.seg/audio/sound/sfxcgxzkou00204.ogg", false);
            yield return Coro.Wait(_fluoroscopyControlWidget.inOutDuration);
            _girl.StopAnim();
            yield return Coro.Wait(_fluoroscopyControlWidget.inOutDuration + 1);
            ShowOptionBar();

        }

        private void InitSplicingStep()
        {
            optionCtrlImp = AddWidget<OptionCtrlImp>(transform);

            optionCtrlImp.InitOptions();

        }
        private void ShowOptionBar()
        {
            // Fixed at four slots; VesselTrans and the options array must each have at least four
            // entries.
            vesselsCtrls = new VesselController[4];
            _hints = new NoOperationHintControlWidget[4];
            for (int i = 0; i < vesselsCtrls.Length; i++)
            {
                vesselsCtrls[i] = AddWidget<VesselController>(VesselTrans[i]);

                _hints[i] = AddWidget<NoOperationHintControlWidget>(optionCtrlImp.options[i].transform);
                _hints[i].hintTrans = optionCtrlImp.options[i].transform;

               
                // The hit callback counts progress and moves the hint. The press callback stops
                // the hint on that slot.
                vesselsCtrls[i].Init(i, CharacterEffect, CheckInteractionState, DownCallBack);
                
            }
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            // Hinting and remote binding start 0.5 s after the bar is asked to show.
            ChineseCharacterUtility.Invoke(RefSObject, () =>

            {
                RandomHint(true);
                if (_isTv)
                {
                    BindTvButton();
                }
            }, 0.5f);
        }
        private void DownCallBack(int num)
        {
            _hints[num].StopHint();
        }
        private void CheckInteractionState(int num)
        {
            _hitSuccessCount++;
            if (_hitSuccessCount == 4)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                ChineseCharacterUtility.StartCor(RefSObject, WaitForHeartScale());
            }
            else
            {
                RandomHint(false);
            }
        }
        /// <summary>
        /// Picks the lowest available slot, not a random one. The first call also hints once and
        /// speaks at once. Every call re-arms the repeating hint on the chosen slot with the same
        /// voice line.
        /// </summary>
        private void RandomHint(bool immediately)
        {
            int state = CheckOptionState();
            if (state == -1)
            {
                XPI.Log.Info("心字当前没有可以提示的选项");
                return;
            }
            if (immediately)
            {
                _hints[state].HintOnce();
                Audio.Voice.Play("z_0x5fc3.seg/audio/voice/vxzxin003.ogg", false);
            }
            _hints[state].SetHintCallback(() =>
            {
                Audio.Voice.Play("z_0x5fc3.seg/audio/voice/vxzxin003.ogg", false);
            }, null);
            _hints[state].StartHint();
        }

        /// <summary>
        /// An option counts as available while its parent object is active. Returns the first such
        /// index, or -1 if none is.
        /// </summary>
        private int CheckOptionState()
        {
            for (int i = 0; i < optionCtrlImp.options.Length; i++)
            {
                if (optionCtrlImp.options[i].transform.parent.gameObject.activeSelf)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// After 1.2 s, child 1 of the fluoroscopy pulses _heartScaleTimes times. Each cycle waits
        /// duration * 4 + 0.04 s; with a duration of 0.1 that is 0.44 s per cycle, 1.32 s for
        /// three.
        /// </summary>
        private IEnumerator WaitForHeartScale()
        {
            yield return Coro.Wait(1.2f);
            _placeScaleWidget = AddWidget<PlaceScaleWidget>(FluoroscopyTrans.GetChild(1));
            _placeScaleWidget.Init(0.1f, new Vector3(1.15f, 0.94f, 0.9f), new Vector3(1.080f, 1, 0.95f));
            Audio.Sound.Play("z_0x5fc3.seg/audio/sound/sfxcgxzxin04102.ogg", false);
            for (int i = 0; i < _heartScaleTimes; i++)
            {

                _placeScaleWidget.Scale();
                yield return Coro.Wait(_placeScaleWidget.duration * 4 + 0.04f);
            }
            // Undoes the StopAnim from SetCameraPos before the girl talks again.
            _girl.StartAnim();
            _fluoroscopyControlWidget.Hide();
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            _girl.PlayHeartTalk();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            FinishInteraction();
        }

        /// <summary>
        /// Buttons are unbound before the callback, which starts the widget's outro.
        /// </summary>
        private void FinishInteraction()
        {
            UnBindTvButton();
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Undoes what setup may have done: prop camera, option bar notice and window. Unbinding
        /// only happens on TV, and only if the option controller was created.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            if (_isTv && optionCtrlImp != null)
            {
                UnBindTvButton();
            }
        }
        protected SplicingHeartController(Transform transform)
            : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            FluoroscopyTrans = BaseView.FindObject("透视仪", transform).transform;
            // Searched under the parent rather than this transform.
            NearCameraPoint = BaseView.FindObject("近景镜头", transform.parent).transform;

            Transform temp = BaseView.FindObject("透视仪/Contain/LinePart", transform).transform;
            VesselTrans = new List<Transform>();

            // Child order under LinePart fixes each vessel's index.
            for (int i = 0; i < temp.childCount; i++)
            {
                VesselTrans.Add(temp.GetChild(i));
            }

            CharacterEffect = BaseView.FindObject("字特效", transform);

        }
    }
}
