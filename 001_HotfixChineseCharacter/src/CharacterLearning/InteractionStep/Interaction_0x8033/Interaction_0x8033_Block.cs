/*
 * Runs one character-learning interaction step built around an ear-cleaning scene. InitWidget
 * wraps the loaded prefab's parts in widgets and, depending on _isTv, creates either
 * CleanEarControl or CleanEarControlTv; later calls (layer notices, StartPullTeeth) pick the same
 * variant by that flag. StartInteraction starts StartTalk, which plays the opening voice line and
 * then hands control to the chosen controller with OnFinishClean as its completion callback.
 * OnFinishClean starts EndTalk, which plays the closing line, hides the girl and calls Finish.
 * _curCor holds the most recently started coroutine so ForceFinish can stop it.
 */
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033
{
    public class Interaction_0x8033_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x8033_Block";
        /// <summary>
        /// Number of ClampTarget widgets built in InitWidget; the first child of Contain must have
        /// at least this many children, or GetChild throws.
        /// </summary>
        public int targetCount = 4;

        public LittleGirlControl girl;
        public CleanEarControl cleanEarCtrl;
        public CleanEarControlTv cleanEarCtrlTv;
        private FluoroscopyControlWidget _fluoroscopy;
        private ClampTarget[] _clampTargets;
        /// <summary>
        /// Set by StartInteraction and replaced by OnFinishClean, so ForceFinish only ever stops
        /// the latest talk coroutine.
        /// </summary>
        private ILRSCoroutine.CoroutineID _curCor;
        private bool _isTv;
        public Interaction_0x8033_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x8033_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // base.ListenNotices fills _listenNotices first, so the base entries are kept and this
            // notice is added to them.
            _listenNotices.Add("interaction_0x8033cmds_change_layers");
            return _listenNotices;
        }
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interaction_0x8033cmds_change_layers":
                    // args[0] must be a boxed int, or the cast throws InvalidCastException; the
                    // layer goes to whichever controller InitWidget created.
                    if (_isTv) { cleanEarCtrlTv.ChangeLayer((int)args[0]); }
                    else { cleanEarCtrl.ChangeLayer((int)args[0]); }
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x8033.seg/prefab/interaction_0x8033.prefab";
            _bookPageTexturePath = "z_0x8033.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();

            // Decided once here; the branch below fills only the matching controller field, and
            // later uses branch on this same value.
            _isTv = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            _interactionWidget = AddWidget<Interaction_0x8033_Widget>(_interactionTrans);
            var interactionV = _interactionWidget as Interaction_0x8033_Widget;

            girl = AddWidget<LittleGirlControl>(interactionV.Human.transform);
            girl.Init();

            // The CleanEar hierarchy is read by child position: child 0 holds the fluoroscopy view
            // and child 2 is passed to InitFluoroscopy, so reordering those children breaks the
            // setup.
            _fluoroscopy = AddWidget<FluoroscopyControlWidget>(interactionV.CleanEar.transform.GetChild(0));
            _clampTargets = new ClampTarget[targetCount];
            Transform containParent = interactionV.Contain.transform.GetChild(0);
            for (int i = 0; i < targetCount; i++)
            {
                _clampTargets[i] = AddWidget<ClampTarget>(containParent.GetChild(i));
            }
            if (_isTv)
            {
                cleanEarCtrlTv = AddWidget<CleanEarControlTv>(interactionV.CleanEar.transform);
                cleanEarCtrlTv.FindOutside(interactionV.transform);
                cleanEarCtrlTv.InitFluoroscopy(_fluoroscopy, _clampTargets, interactionV.CleanEar.transform.GetChild(2), interactionV.Tweezer.transform, interactionV.transform);
            }
            else
            {
                cleanEarCtrl = AddWidget<CleanEarControl>(interactionV.CleanEar.transform);
                cleanEarCtrl.FindOutside(interactionV.transform);
                cleanEarCtrl.InitFluoroscopy(_fluoroscopy, _clampTargets, interactionV.CleanEar.transform.GetChild(2), interactionV.Tweezer.transform, interactionV.transform);
            }

            LoadCharacterEffect(interactionV.OutCharacter, interactionV.BinCharacter);
        }
        /// <summary>
        /// Instantiates the shared character-effect prefab once under each holder, moves both
        /// copies to layer 13 and gives them the same effect type and colours for _character. The
        /// holders are switched on for the setup and off again at the end, so they stay hidden
        /// until shown elsewhere. Being async void, a failed load cannot be caught by InitWidget.
        /// </summary>
        private async void LoadCharacterEffect(GameObject outCharacter, GameObject inCharacter)
        {
            outCharacter.SetActive(true);
            inCharacter.SetActive(true);
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // The block may be torn down while the load is pending; returning here avoids
            // instantiating under destroyed objects.
            if (Destroyed) return;
            GameObject outBg = GameObject.Instantiate(res.Result, outCharacter.transform);
            GameObject inBg = GameObject.Instantiate(res.Result, inCharacter.transform);
            ChineseCharacterUtility.ChangeLayer(outBg.transform, 13);
            ChineseCharacterUtility.ChangeLayer(inBg.transform, 13);
            CharacterEffectWidget widget = AddWidget<CharacterEffectWidget>(outBg.transform);
            CharacterEffectWidget widget2 = AddWidget<CharacterEffectWidget>(inBg.transform);
            widget.GetCharacterEffect(_character, CharacterEffectType.少位移字);
            widget.SetFaceColor(ColorType.黄色);
            widget.SetOutLineColor(ColorType.白色);
            widget2.GetCharacterEffect(_character, CharacterEffectType.少位移字);
            widget2.SetFaceColor(ColorType.黄色);
            widget2.SetOutLineColor(ColorType.白色);
            outCharacter.SetActive(false);
            inCharacter.SetActive(false);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x8033().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8033.z_0x8033_seg.audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        /// <summary>
        /// Opening sequence: ear pose and idle, wait 0.6 s, show the girl, wait 0.6 s, then the
        /// talk animation for exactly the first voice clip's Length, so it ends with the audio,
        /// before idling and starting the cleaning.
        /// </summary>
        private IEnumerator StartTalk()
        {
            girl.SetEar(true);
            girl.PlayEarIdle();
            yield return Coro.Wait(0.6f);
            girl.Show();
            yield return Coro.Wait(0.6f);
            girl.PlayEarTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x8033.seg/audio/voice/vxzer001.ogg").Length);
            girl.PlayEarIdle();
            StartPullTeeth();
        }
        /// <summary>
        /// Hands the scene's main camera, the girl and OnFinishClean to the controller chosen by
        /// _isTv, then starts it; this block does nothing more until that callback fires.
        /// </summary>
        private void StartPullTeeth()
        {
            SceneCameraProxy cameraP = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            if (_isTv)
            {
                cleanEarCtrlTv.Init(cameraP.mainCameraWidget.Self_Camera, girl, OnFinishClean);
                cleanEarCtrlTv.StartInteraction();
            }
            else
            {
                cleanEarCtrl.Init(cameraP.mainCameraWidget.Self_Camera, girl, OnFinishClean);
                cleanEarCtrl.StartInteraction();
            }
        }
        private void OnFinishClean()
        {
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        /// <summary>
        /// Closing sequence: the camera returns over 0.7 s while the girl turns and idles, and the
        /// 0.7 s wait below matches that move. After the happy animation's returned duration and
        /// the second voice clip, it shows the finish effect, then hides the girl after 0.35 s and
        /// calls Finish 0.8 s later.
        /// </summary>
        private IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.7f);

            girl.TurnStraight();
            girl.PlayHealthyIdle();
            yield return Coro.Wait(0.7f);
            yield return Coro.Wait(girl.PlayHappy());
            girl.PlayHealthyTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x8033.seg/audio/voice/vxzer002.ogg").Length);
            SendNotification("characterlearningcmds_show_finish_effect");
            girl.PlayHealthyIdle();
            yield return Coro.Wait(0.35f);
            girl.Hide();
            yield return Coro.Wait(0.8f);
            Finish();
        }
        /// <summary>
        /// Stops the pending talk coroutine before the base teardown so it cannot go on to call
        /// StartPullTeeth or Finish afterwards.
        /// </summary>
        public override void ForceFinish()
        {
            if (_curCor != null) { ChineseCharacterUtility.RemoveCor(_curCor); }
            base.ForceFinish();
        }
    }
}
