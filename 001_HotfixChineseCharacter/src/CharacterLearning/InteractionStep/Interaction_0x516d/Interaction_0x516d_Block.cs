/*
 * Runs one trampoline character-learning step by building its widgets, forwarding screen touches
 * and sequencing talk and finish. InitWidget creates the scene widget, then a
 * JumpToTouchStarControl on the trampoline and a JumpBoyControl on the boy, and links the boy to
 * the control. StartInteraction starts the opening talk coroutine, enables the prop camera and
 * opens the progress bar. The opening talk hands over to the control, whose completion callback
 * starts the closing talk, which ends by calling Finish. Between those points, every screen-down
 * notice is passed to the control's OnTouch.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d
{
    /// <summary>
    /// 改装蹦床
    /// </summary>
    public class Interaction_0x516d_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x516d_Block";
        /// <summary>
        /// Created in InitWidget. HandleNotices, the coroutines and StartChangeToDoctor all use it,
        /// so they rely on InitWidget having run first.
        /// </summary>
        public JumpToTouchStarControl interactionControl;
        
        public Interaction_0x516d_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x516d_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x516d.seg/prefab/interaction_0x516d.prefab";
            _bookPageTexturePath = "z_0x516d.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x516d_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x516d_Widget;
            // FindOutside is given the widget root so the control can locate objects that sit
            // outside its own subtree.
            interactionControl = AddWidget<JumpToTouchStarControl>(widget.JumpTrampoline.transform);
            interactionControl.FindOutside(widget.transform);
            var boy = AddWidget<JumpBoyControl>(widget.Boy.transform);
            boy.FindOutside(widget.transform);
            interactionControl.boy = boy;
            interactionControl.InitCharacter(_character);
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            base.ListenNotices();
            // Subscribes to the screen-down event; HandleNotices turns each occurrence into a
            // touch on the trampoline control.
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                interactionControl.OnTouch();
            }
        }
        

        protected override void InitPageItem()
        {
            base.InitPageItem();
            
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x516d().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before calling the base, so the type is already in place when base.GetAudioReady
            // runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x516d.z_0x516d_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after base.InitInteraction, so this value overrides anything the base
            // assigns there.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            SendNotification("scenecameracmds_enable_prop_camera");
            InitProgressBar();
        }

        /// <summary>
        /// Runs as async void so StartInteraction does not wait for it. After the window opens, it
        /// checks Destroyed so that a block torn down during the await sends no notification.
        /// </summary>
        async void InitProgressBar()
        {
            await AppCore.UI.ShowAsync(UIs.WndPartitionProgressBar);
            if (!Destroyed)
            {
                SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-700,25,0), "z_0x516d.seg/ui/star.png", 6) ;
            }
        }
        
        IEnumerator StartTalk()
        {
            // Chooses the opening line and the argument to ShowJumpBoy based on whether the proxy
            // reports this character as reused.
            var isReuse =
                AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy")
                    .CheckIsReuseInteraction(_character);
            interactionControl.ShowJumpBoy(isReuse ? 2 : 4);
            yield return Coro.Wait(0.3f);
            if (isReuse)
            {
                // Each wait lasts the clip's length plus 0.3 s, so the next step starts just after
                // the voice line ends.
                yield return  Coro.Wait(Audio.Voice.Play("z_0x516d.seg/audio/voice/vxzliu003.ogg").Length + 0.3f);
            }
            else
            {
                yield return  Coro.Wait(Audio.Voice.Play("z_0x516d.seg/audio/voice/vxzliu001.ogg").Length + 0.3f);
            }
            StartChangeToDoctor();
           
        }

        void StartChangeToDoctor()
        {
            // The callback given to Init is what eventually starts EndTalk and leads to Finish.
            // StartInteraction is called only after this callback is registered.
            interactionControl.Init(() =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            interactionControl.StartInteraction();
        }

        /// <summary>
        /// Closing sequence: 1 s, hide the progress bar, 1.3 s, then the boy's talk animation for
        /// the length of the voice clip. It then switches to talk-idle, shows the finish effect,
        /// waits 0.5 s, hides the boy, returns the camera over 0.3 s and waits 0.8 s before Finish.
        /// </summary>
        IEnumerator EndTalk()
        {
            yield return Coro.Wait(1f);
            SendNotification("interactionstepcmds_hide_progress_bar");
            yield return Coro.Wait(1.3f);
            
            interactionControl.BoyPlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x516d.seg/audio/voice/vxzliu002.ogg").Length);
            
            interactionControl.BoyPlayTalkIdle();
            
            SendNotification("characterlearningcmds_show_finish_effect");
            
            yield return Coro.Wait(0.5f);
            interactionControl.HideBoy();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.3f);
            yield return Coro.Wait(0.8f);
            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Undoes the prop-camera switch made in StartInteraction.
            SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            AppCore.UI.Close(UIs.WndPartitionProgressBar);
        }
        
        public override void Finish()
        {
            base.Finish();
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            AppCore.UI.Close(UIs.WndPartitionProgressBar);
        }
    }
}
