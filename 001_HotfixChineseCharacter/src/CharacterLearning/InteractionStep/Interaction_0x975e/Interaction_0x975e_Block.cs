/*
 * Runs one character-learning interaction step by passing option, drag and confirm notices to a
 * StampHandControl and playing voice lines around it. The setup overrides set the asset paths,
 * build the widget and control, and load the options. StartInteraction shows the confirm window
 * and runs StartTalk, which moves the camera, waits out the intro voice and then arms the control.
 * The control's completion callback runs EndTalk, which plays the closing voice, moves the camera
 * back, hides the tree, shows the finish effect and calls Finish one second later.
 */
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x975e
{
    public class Interaction_0x975e_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x975e_Block";
        public StampHandControl interactionControl;

        public Interaction_0x975e_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x975e_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        public override List<string> ListenNotices()
        {
            // The base entries are gathered first and these five names are added to the same list,
            // so this step gets both sets.
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_confirm_button_clicked");
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            _listenNotices.Add("interactionstepcmds_up_common_option_item");
            _listenNotices.Add("interactionstepcmds_manual_option_back");
            _listenNotices.Add("interactionstepcmds_common_option_hinted");
            return _listenNotices;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interactionstepcmds_confirm_button_clicked":
                    interactionControl.OnClickConfirm();
                    break;
                case "interactionstepcmds_down_common_option_item":
                    // Every option notice carries the option index as an int in args[1]. Drag
                    // notices also carry a DragEvent2D in args[0].
                    interactionControl.OnSelect((int)args[1]);
                    break;
                case "interactionstepcmds_up_common_option_item":
                    DragEvent2D dragEvent2D = (DragEvent2D)args[0];
                    int optionIndex = (int)args[1];
                    // Both drop and drag-back give the control the pointer's screen position, not
                    // a world point.
                    interactionControl.OnDrop(dragEvent2D.PointerEventData.position, optionIndex);
                    break;
                case "interactionstepcmds_manual_option_back":
                    DragEvent2D dragEvent2D2 = (DragEvent2D)args[0];
                    int optionIndex2 = (int)args[1];
                    interactionControl.CheckHit(dragEvent2D2.PointerEventData.position, optionIndex2);
                    break;
                case "interactionstepcmds_common_option_hinted":
                    interactionControl.OnOptionHinted();
                    break;
                default:
                    break;
            }
        }

        #region 准备
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x975e.seg/prefab/interaction_0x975e.prefab";
            _bookPageTexturePath = "z_0x975e.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            // The control sits on the widget's StampLeaf but also gets the whole widget root
            // through FindOutside.
            _interactionWidget = AddWidget<Interaction_0x975e_Widget>(_interactionTrans);
            var view = _interactionWidget as Interaction_0x975e_Widget;
            //交互界面控制类
            interactionControl = AddWidget<StampHandControl>(view.StampLeaf.transform);

            interactionControl.FindOutside(view.transform);
            // StartChangeToDoctor sets this same completion callback again, after it clears the
            // hint keys.
            interactionControl.Init(AppCore.UI.uiCamera, () => 
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            interactionControl.character = _character;
            interactionControl.LoadOptions();

            // Both cameras stay on for the whole step. CommonFinish turns them off.
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            var dic = new Interaction_0x975e.PageItemInfo_0x975e().pageItemInfoDic;

            SendNotification("interactionstepcmds_page_items_configuration_complete", dic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // This is set before the base call, so the base step already has this audio type when
            // it runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x975e.z_0x975e_seg.audio);

            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
            interactionControl.GetCharacterEffectReady();
        }
        #endregion

        protected override void StartInteraction()
        {
            base.StartInteraction();
            //确认交互结果
            AppCore.UI.ShowAsync(UIs.WndConfirmMark);

            // The talk runs as a coroutine on RefSObject while the stamp texture is prepared at
            // once, so the two overlap.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            interactionControl.GetStampTexReady();
        }

        IEnumerator StartTalk()
        {

            interactionControl.MoveCamera();
            // A reused interaction plays a different opening voice. In both cases the coroutine
            // waits for the clip's full length before arming the control.
            if (Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(_character))//复试
            {
                yield return Coro.Wait(Audio.Voice.Play("z_0x975e.seg/audio/voice/vxzfei004.ogg", false).Length);
            }
            else//初试
            {
                yield return Coro.Wait(Audio.Voice.Play("z_0x975e.seg/audio/voice/vxzfei001.ogg", false).Length);
            }
            StartChangeToDoctor();
        }

        private void StartChangeToDoctor()
        {
            // The null keys clear the control's hint and effect voices before StartInteraction.
            interactionControl.SetHintAudioKey(null);
            interactionControl.SetShowEffectAudioKey(null, null);
            interactionControl.Init(AppCore.UI.uiCamera, () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            interactionControl.StartInteraction();

        }
        /// <summary>
        /// This only runs from the control's completion callback. The one-second wait lets the
        /// finish effect play before Finish.
        /// </summary>
        IEnumerator EndTalk()
        {
            //结束音播报
            yield return Coro.Wait(Audio.Voice.Play("z_0x975e.seg/audio/voice/vxzfei002.ogg", false).Length);
            //总摄像头移回原位
            Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.7f);
            interactionControl.HideTree();
            //播放探索获得的闪光(准备)
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1);
            //互动最终完成
            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Turns off the two cameras that InitWidget turned on.
            SendNotification("scenecameracmds_disable_prop_camera");
            SendNotification("scenecameracmds_disable_up_ui_camera");
        }

    }
}
