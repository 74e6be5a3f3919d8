/*
 * Runs one interaction step as a notice-driven mediator. It builds a cow and two controllers on
 * the interaction widget, plays an intro voice, then hands the common option bar first to the
 * skin-change controller and later to the decoration controller. _state switches between them:
 * values up to 1 route every option, hint and confirm notice to changeSkinControl, and 2 routes
 * them to putCowDecorationControl. The skin controller's finish callback sets 2 and starts
 * decorating. The decoration callback plays the closing voice and calls Finish.
 */
using System.Collections;
using System.Collections.Generic;
using Animancer;
using static Hotfix.Audio;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x725b;
using ILRuntime.Redstone;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x725b
{
    public class Interaction_0x725b_Block : InteractionBaseBlock
    {
        #region Data
        public const string NAME = "Interaction_0x725b_Block";

        public CowControl_Widget cow;
        public ChangeSkinControl_Widget changeSkinControl;
        public PutCowDecorationControl_Widget putCowDecorationControl;

        private bool _isCowShow;
        private int _state;
        #endregion

        #region Interaction_Block
        public Interaction_0x725b_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x725b_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        public override List<string> ListenNotices()
        {
            // Base notices are added first; the returned list is the shared _listenNotices with
            // these five appended.
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_confirm_button_clicked");//点击确定按钮通知
            _listenNotices.Add("interactionstepcmds_down_common_option_item");//选择通用选项
            _listenNotices.Add("interactionstepcmds_up_common_option_item");//选择通用选项
            _listenNotices.Add("interactionstepcmds_show_common_bar_action");//触发提示
            _listenNotices.Add("interactionstepcmds_common_option_hinted");//触发提示
            return _listenNotices;
        }
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "interactionstepcmds_confirm_button_clicked")//点击确定按钮通知
            {
                // Until OnFinishChangeSkinColor sets 2, notices go to the skin controller,
                // including at state 0 before the intro ends.
                if (_state > 1)
                {
                    putCowDecorationControl.OnClickConfirm();
                }
                else
                {
                    changeSkinControl.OnClickConfirm();
                }              
                return;
            }
            if (name == "interactionstepcmds_down_common_option_item")//选择通用选项
            {
                if (_state > 1)
                {
                    // Option press and release notices carry the item index in args[1]; hinted
                    // notices carry it in args[0].
                    putCowDecorationControl.OnSelect((int)args[1]);
                }
                else
                {
                    // For the skin choice, a press only stops the guide; the change itself happens
                    // on release.
                    changeSkinControl.StopGuide();
                }
                return;
            }
            if (name == "interactionstepcmds_up_common_option_item")//松开通用选项
            {
                if (_state > 1)
                {
                    putCowDecorationControl.OnDrop((int)args[1]);
                }
                else
                {
                    changeSkinControl.OnSelectSkin((int)args[1]);
                }
                return;
            }
            if (name == "interactionstepcmds_show_common_bar_action")
            {
                if (_state > 1)
                {
                    putCowDecorationControl.StartHint();
                }
                else
                {
                    changeSkinControl.StartHint();
                }
                return;
            }
            if (name == "interactionstepcmds_common_option_hinted")
            {
                if (_state > 1)
                {
                    putCowDecorationControl.Hinted((int)args[0]);
                }
                else
                {
                    changeSkinControl.Hinted((int)args[0]);
                }
                return;
            }
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x725b_Widget>(_interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();

            var t = new PageItemInfo_0x725b();

            // Sends the position table together with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete", t.pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call, so that call runs with the audio type already set.
            _audioType = typeof(z_0x725b_seg.audio);

            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();

            _isNeedInteractionCharacter = true;

            var widget = (Interaction_0x725b_Widget)_interactionWidget;

            // The cow is created and initialised first because changeSkinControl.Init takes it.
            // FindOutside searches the whole interaction widget for CameraPoint.
            cow = AddWidget<CowControl_Widget>(widget.Cow.transform);
            cow.Init();
            changeSkinControl = AddWidget<ChangeSkinControl_Widget>(widget.ChangeColor.transform);
            changeSkinControl.FindOutside(widget.transform);
            changeSkinControl.Init(cow, OnFinishChangeSkinColor);
            putCowDecorationControl = AddWidget<PutCowDecorationControl_Widget>(widget.Decoration.transform);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();

            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            cow.Show();            
            _isCowShow = true;

            cow.PlayIdle();
            yield return Coro.Wait(1);
            cow.PlayTalk();
            // Waits the full length of the clip returned by Play before going idle.
            yield return Coro.Wait(Voice.Play("z_0x725b.seg/audio/voice/vxzniu001.ogg").Length);
            cow.PlayIdle();
            yield return Coro.Wait(0.5f);

            changeSkinControl.StartInteraction();
            // Set only after the skin step has begun.
            _state = 1;
        }

        void OnFinishChangeSkinColor()
        {
            _state = 2;
            // The decoration controller works on the same cow that was recolored.
            putCowDecorationControl.InitPutDecoration(cow, OnFinishDecoration);
            putCowDecorationControl.StartDecorate();
        }

        void OnFinishDecoration()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            cow.PlayHappy();
            yield return Coro.Wait(Voice.Play("z_0x725b.seg/audio/voice/vxzniu002.ogg").Length);

            cow.PlayIdle();
            yield return Coro.Wait(0.8f);

            cow.Hide();

            SendNotification("characterlearningcmds_show_finish_effect");

            yield return Coro.Wait(1);

            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();

            // Closes the option bar whichever step was active at the finish.
            UI.Close(UIs.WndCommonOptionBar);
        }

        #endregion
    }
}
