/*
 * Runs one interaction step: it sets the prefab and book-page texture paths, builds the widget,
 * opens a window over it, then plays a scripted talk that sets up and enters the game. A finish
 * notice from the game starts a closing sequence, and that sequence ends the step. While the step
 * is active, Physics.defaultMaxDepenetrationVelocity is set to infinity. InitWidget saves the old
 * value, and both Finish and ForceFinish write it back, close the window and stop the tracked
 * coroutine.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{
    using ILRuntime.Redstone;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class Interaction_0x77f3_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x77f3_Block";
        /// <summary>
        /// Global physics value captured in InitWidget. InitWidget must therefore run before Finish
        /// or ForceFinish, or the field's initial 0 is written back instead.
        /// </summary>
        private float _currentMaxDepenetrationVelocity;
        /// <summary>
        /// Handle of the coroutine started most recently, by StartInteraction or OnFinish. The
        /// finish paths remove it when it is set.
        /// </summary>
        private ILRSCoroutine.CoroutineID _currentCorutine;
        public Interaction_0x77f3_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x77f3_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Returns the shared _listenNotices list as filled by the base call, with the game's
        /// finish notice added to it.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("interaction_0x77f3cmds_finish_game");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // The game sends this notice when it ends, which starts the closing sequence.
            if (name == "interaction_0x77f3cmds_finish_game")
            {
                OnFinish();
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x77f3.seg/prefab/interaction_0x77f3.prefab";
            _bookPageTexturePath = "z_0x77f3.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x77f3_Widget>(_interactionTrans);
            Interaction_0x77f3_Widget tempWidget = _interactionWidget as Interaction_0x77f3_Widget;
            // Save the current value before overriding it, so the finish paths can put it back.
            _currentMaxDepenetrationVelocity = Physics.defaultMaxDepenetrationVelocity;
            // Infinity removes the cap on how fast Unity pushes overlapping rigidbodies apart, for
            // every scene, until it is restored.
            Physics.defaultMaxDepenetrationVelocity = float.PositiveInfinity;
            AppCore.UI.Show(UIs.WndThinking77f3, tempWidget,_character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the per-index display settings together with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete",new PageItemInfo_0x77f3().pageItemInfoDic,_interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x77f3.z_0x77f3_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so it replaces whatever the base assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // Tracked so that Finish or ForceFinish can stop the talk if the step ends early.
            _currentCorutine = RefSObject.StartCor(StartTalk());
        }

        IEnumerator StartTalk()
        {
            SendNotification("interaction_0x77f3cmds_init_game");
            yield return Coro.Wait(0.3f);
            // Waits for the clip length plus 0.3 s. For example, a 2.0 s clip holds for 2.3 s
            // before the game is entered.
            yield return Coro.Wait(Audio.Voice.Play("z_0x77f3.seg/audio/voice/vxzshi006.ogg").Length+0.3f);
            SendNotification("interaction_0x77f3cmds_enter_game");
        }

        private void OnFinish()
        {
            _currentCorutine = RefSObject.StartCor(EndTalk());
        }

        IEnumerator EndTalk()
        {
            // The camera move takes 0.5 s, and the next wait lasts exactly that long. The whole
            // sequence lasts the clip length plus 1.9 s (0.5 + 0.3 + 0.3 + 0.8).
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point",0.5f);
            yield return Coro.Wait(0.5f);
            SendNotification("interaction_0x77f3cmds_set_end_show");
            yield return Coro.Wait(Audio.Voice.Play("z_0x77f3.seg/audio/voice/vxzshi001.ogg").Length+0.3f);
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(0.3f);
            SendNotification("interaction_0x77f3cmds_hide_show");
            yield return Coro.Wait(0.8f);
            Finish();
        }

        public override void Finish()
        {
            // Cleanup shared with ForceFinish: restore physics, close the window, stop the
            // coroutine, then run the base finish.
            Physics.defaultMaxDepenetrationVelocity = _currentMaxDepenetrationVelocity;
            AppCore.UI.Close(UIs.WndThinking77f3);
            if (_currentCorutine != null)
            {
                _currentCorutine.RemoveCor();
            }
            base.Finish();
        }

        /// <summary>
        /// Same cleanup as Finish, so an interrupted step also restores the physics value and
        /// closes the window.
        /// </summary>
        public override void ForceFinish()
        {
            Physics.defaultMaxDepenetrationVelocity = _currentMaxDepenetrationVelocity;
            AppCore.UI.Close(UIs.WndThinking77f3);
            if (_currentCorutine != null)
            {
                _currentCorutine.RemoveCor();
            }
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
