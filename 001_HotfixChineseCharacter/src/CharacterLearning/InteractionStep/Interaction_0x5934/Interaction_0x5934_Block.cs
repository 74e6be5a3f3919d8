/*
 * Runs one interaction step. It loads the step's prefab and page texture, wires a
 * TouGameController to the tool and wound objects that Interaction_0x5934_Widget finds, and plays
 * the opening and closing dialogue around the game. StartInteraction resets the game, then
 * StartTalk plays the first voice line, stores a callback in finishAction and calls StartGame,
 * after which the controller's own steps take over. When the controller invokes finishAction,
 * EndTalk plays the closing voice, hides the character and calls Finish. Two incoming notices
 * forward drag events to the bandage step, so they depend on InitWidget having built
 * touGameController first.
 */
using static Hotfix.AppCore;
using XPI;
using static XPI.Res;

using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;
using Babybus.Evo.Gestures;
using static XPI.Aud;
using static Hotfix.ChineseCharacter.ChineseCharacterUtility;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public class Interaction_0x5934_Block : InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x5934_Block);

        /// <summary>
        /// Set by InitWidget. HandleNotices, StartInteraction and both coroutines dereference it,
        /// so it must exist before any of them run.
        /// </summary>
        public TouGameController touGameController;

        public Interaction_0x5934_Block(string mediatorName) : base(mediatorName)
        {
        }
        public Interaction_0x5934_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Adds the two option-item notices to the base list so that HandleNotices receives them.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            _listenNotices.Add("interactionstepcmds_manual_option_back");
            return _listenNotices;
        }
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interactionstepcmds_down_common_option_item":
                    // args[0] is cast straight to DragEvent2D, so a notice whose first argument is
                    // anything else throws InvalidCastException. A press on an option item goes to
                    // the bandage step's OnSelect.
                    DragEvent2D eventData = (DragEvent2D)args[0];
                    touGameController.touStickBandaid.OnSelect(eventData);
                    break;
                case "interactionstepcmds_manual_option_back":
                    // The manual-back notice goes to OnHit on the same bandage step, with the same
                    // cast rule.
                    DragEvent2D eventData1 = (DragEvent2D)args[0];
                    touGameController.touStickBandaid.OnHit(eventData1);
                    break;
                default:

                    break;
            }
        }


        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5934.seg/prefab/interaction_0x5934.prefab";
            _bookPageTexturePath = "z_0x5934.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            #region 1、界面初始化
            // The step widget locates the named GameObjects, and each sub-widget below is attached
            // to one of them.
            _interactionWidget = this.AddWidget<Interaction_0x5934_Widget>(_interactionTrans);
            Interaction_0x5934_Widget item = _interactionWidget as Interaction_0x5934_Widget;

            touGameController = this.AddWidget<TouGameController>(item.HeadInteraction.transform);
            // fluoroscopy is assigned before Init because Init calls fluoroscopy.GetReady().
            touGameController.fluoroscopy = this.AddWidget<FluoroscopyControlWidget>(item.Fluoroscopy.transform);
            touGameController.Init(_character);

            //清理头上伤口
            touGameController.touCleanWound = this.AddWidget<TouCleanWound>(item.HeadInteraction.transform);
            // The gauze tool is attached to ClearClothes. Through FindOutside it looks up its wipe
            // target under the whole interaction root.
            touGameController.touCleanWound.touGauzeTool = this.AddWidget<TouGauzeTool>(item.ClearClothes.transform);
            touGameController.touCleanWound.touGauzeTool.FindOutside(_interactionWidget.transform);

            touGameController.touCleanWound.touGameController = touGameController;

            //喷洒消毒剂
            touGameController.touSprayWound = this.AddWidget<TouSprayWound>(item.HeadInteraction.transform);
            touGameController.touSprayWound.sprayTool = this.AddWidget<TouSprayTool>(item.Atomizing.transform);
            touGameController.touSprayWound.touGameController = touGameController;
            // The hint widget and its 6-second interval are set before sprayTool.Init() runs, so
            // Init already sees them.
            touGameController.touSprayWound.sprayTool._hintControl = this.AddWidget<NoOperationHintControlWidget>(item.Atomizing.transform);
            //震动设置间隔
            touGameController.touSprayWound.sprayTool._hintControl.hintInterval = 6f;
            touGameController.touSprayWound.sprayTool.Init();

            //伤口
            touGameController.woundControl = this.AddWidget<WoundControl>(item.Wound.transform);
            // woundControl must exist before StartInteraction, because GameInit sets its state and
            // replaces its material.
            touGameController.woundControl.FindOutside(_interactionWidget.transform);

            //贴创可贴
            touGameController.touStickBandaid = this.AddWidget<TouStickBandaid>(item.HeadInteraction.transform);
            touGameController.touStickBandaid.touGameController = touGameController;
            // The three bandage slots are children 0, 1 and 2 of the second child (index 1) of the
            // Wound object's parent.
            touGameController.touStickBandaid.bandAids = new Transform[3];
            touGameController.touStickBandaid.bandAids[0] = item.Wound.transform.parent.GetChild(1).GetChild(0);
            touGameController.touStickBandaid.bandAids[1] = item.Wound.transform.parent.GetChild(1).GetChild(1);
            touGameController.touStickBandaid.bandAids[2] = item.Wound.transform.parent.GetChild(1).GetChild(2);
            #endregion
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the layout table from a new PageItemInfo_0x5934 together with the widget's
            // PageItems.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5934().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // _audioType is assigned before base.GetAudioReady() runs, so the base call sees this
            // step's audio type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5934.z_0x5934_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = true;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");

            // GameInit resets the wound material and scales the character in before the talk
            // coroutine starts.
            touGameController.GameInit();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        /// <summary>
        /// 开始对话
        /// </summary>
        /// <returns></returns>
        IEnumerator StartTalk()
        {
            // Timing example: with a 3-second voice clip, the character waits 1 second and then
            // speaks for 3.5 seconds. It then holds CureIdle for 0.5 seconds before the game
            // starts.
            yield return Coro.Wait(1.0f);
            touGameController.SetTriggerAnim("Speak");
            yield return Coro.Wait(Audio.Voice.Play("z_0x5934.seg/audio/voice/vxztou001.ogg").Length + 0.5f);
            touGameController.SetTriggerAnim("CureIdle");
            yield return Coro.Wait(0.5f);
            // finishAction is stored before StartGame, so it is already set by the time the
            // controller's ShowGameOver invokes it.
            touGameController.finishAction = () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            };
            touGameController.StartGame();
        }

        /// <summary>
        /// 结束对话
        /// </summary>
        /// <returns></returns>
        IEnumerator EndTalk()
        {
            // From the start of the closing voice to Finish, the waits add up to the clip length
            // plus 2.8 seconds: 0.5 + (length + 0.3) + 1 + 0.5 + 0.5.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(0.5f);
            this.touGameController.ShowHappyMethod();   //触发开心反馈
            yield return Coro.Wait(Audio.Voice.Play("z_0x5934.seg/audio/voice/vxztou002.ogg").Length + 0.3f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            touGameController.SetTriggerAnim("Idle");
            yield return Coro.Wait(1f);
            //消失
            this.touGameController.ShowDisappearMethod();
            yield return Coro.Wait(0.5f);
            yield return Coro.Wait(0.5f);
            Finish();
        }


        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
