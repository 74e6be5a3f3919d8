/*
 * Runs a bag mini-game as one interaction step. InitWidget builds the step's widget, puts a
 * BagGameManager on its bag game node and shows a two-sided progress bar. StartInteraction enables
 * the prop camera and starts a coroutine that initializes the game, waits 0.3 s, hooks OnFinish
 * and starts play. When the game calls OnFinish, a second coroutine shows the finish effect, hides
 * the game mask and calls Finish 2.8 s later. Finish and ForceFinish share the same cleanup before
 * the base runs: close the mask and bar windows if showing, disable the up UI camera and stop the
 * tracked coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Timeline;
using static XPI.Res;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public class Interaction_0x5305_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5305_Block";

        private BagGameManager _bagGameManager;

        /// <summary>
        /// Handle of the latest coroutine this block started. OnFinish overwrites StartTalk's
        /// handle with EndTalk's, so Finish and ForceFinish stop only whichever was started last;
        /// it stays null until StartInteraction runs.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _currentCorutine;

        public Interaction_0x5305_Block(string mediatorName) : base(mediatorName)
        {
        }
        
        public Interaction_0x5305_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5305.seg/prefab/interaction_0x5305.prefab";
            _bookPageTexturePath = "z_0x5305.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // Created as the 0x5305 widget type, so the two casts below succeed: one reads its bag
            // game node and the other hands the widget to the manager.
            _interactionWidget = AddWidget<Interaction_0x5305_Widget>(_interactionTrans);
            // The game manager takes the bag game node from the interaction widget, so _interactionWidget must
            // already be created at this point.
            _bagGameManager = AddWidget<BagGameManager>((_interactionWidget as Interaction_0x5305_Widget).Bao__xiao_you_xi.transform);
            _bagGameManager.SetData(_interactionWidget as Interaction_0x5305_Widget, _character);
            InitBar();
        }

        private void InitBar()
        {
            AppCore.UI.Show(UIs.WndDoubleCompetitionBar);
            var texPath = "z_0x5305.seg/ui/冠军标识.png";
            var bagTexPath = "z_0x5305.seg/ui/蓝色书馆.png";
            var libTexPath = "z_0x5305.seg/ui/绿色书包.png";
            // Arguments go as texPath, libTexPath, bagTexPath, not in the order the variables are
            // declared above; the bar window is shown before this notification is sent.
            SendNotification("interactionstepcmds_init_progress_bar",texPath,libTexPath,bagTexPath);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // A new PageItemInfo_0x5305 is built on each call, and its dictionary is sent with the
            // widget's page items after the base has set them up.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5305().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the base method finds this step's audio type
            // already set.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5305.z_0x5305_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared after the base call, so this value wins over anything the base sets.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            _bagGameManager.InitGame();
            yield return Coro.Wait(0.3f);
            // The callback is hooked after InitGame and the 0.3 s pause but before StartGame, so a
            // finish raised by the game during play reaches OnFinish.
            _bagGameManager.finishAction = OnFinish;
            _bagGameManager.StartGame();
        }

        private void OnFinish()
        {
            // Replaces the stored handle, so later cleanup stops EndTalk rather than StartTalk.
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(2f);
            _bagGameManager.HideMask();
            // Timing from OnFinish: the effect starts at 0 s, the mask is hidden at 2 s and Finish
            // runs at 2.8 s.
            yield return Coro.Wait(0.8f); 
            Finish();
        }

        public override void Finish()
        {
            // Each close is guarded by IsShowing, so Finish can run whether or not the mask or bar
            // is up.
            if (AppCore.UI.IsShowing(UIs.WndMask))
            {
                AppCore.UI.Close(UIs.WndMask);
            }

            SendNotification("scenecameracmds_disable_up_ui_camera");
            if(_currentCorutine!=null)
                ChineseCharacterUtility.RemoveCor(_currentCorutine);

            if (AppCore.UI.IsShowing(UIs.WndDoubleCompetitionBar))
                AppCore.UI.Close(UIs.WndDoubleCompetitionBar);
            base.Finish();
        }

        public override void ForceFinish()
        {
            if (AppCore.UI.IsShowing(UIs.WndMask))
            {
                AppCore.UI.Close(UIs.WndMask);
            }
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            if (AppCore.UI.IsShowing(UIs.WndDoubleCompetitionBar))
                AppCore.UI.Close(UIs.WndDoubleCompetitionBar);
            // Same cleanup as Finish, but the notification goes through AppCore.Facade and the bar
            // is closed before the coroutine is removed; neither path clears the stored handle.
            if(_currentCorutine!=null)
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
