/*
 * Runs one character-learning interaction step. It supplies the step's asset paths and audio type
 * to the base block, creates the interaction widget and shows its window. One second after start,
 * it hands control to the widget's game. When the widget invokes finishAction, a timed sequence
 * moves the camera, plays a voice line, replays the finish effect, hides the items, closes the
 * window and disables the cameras before calling Finish. ForceFinish does a shorter teardown
 * without the waits or effects. _interaction is assigned only in InitWidget, so StartTalk, EndTalk
 * and ForceFinish depend on InitWidget having run first.
 */
using System.Collections;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
    public class Interaction_0x8bfb_Block : InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x8bfb_Block);

        private Interaction_0x8bfb_Widget _interaction;

        public Interaction_0x8bfb_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x8bfb_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x8bfb.seg/prefab/interaction_0x8bfb.prefab";
            _bookPageTexturePath = "z_0x8bfb.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = this.AddWidget<Interaction_0x8bfb_Widget>(_interactionTrans);
            // The cast exposes widget-specific members such as CameraPoint and ChineseEF. If the
            // added widget were another type, the cast would yield null.
            _interaction = _interactionWidget as Interaction_0x8bfb_Widget;
            AppCore.UI.Show(UIs.Wnd0x8bfb);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Passes the page layout table from a fresh PageItemInfo_0x8bfb together with the
            // widget's PageItems, so each item can be paired with its layout entry.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,
                new PageItemInfo_0x8bfb().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8bfb.z_0x8bfb_seg.audio);//必须实现
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This is set after the base call, so this false value overrides anything the base
            // assigns.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            // finishAction is attached after InitGame and before StartGame, so it is in place
            // before the game can end.
            yield return Coro.Wait(1f);
            _interaction.InitGame(_character); 
            _interaction.finishAction = OnFinish;
            _interaction.StartGame();
        }
        
        private void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        
        private IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.3f);
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interaction.CameraPoint.transform, 0.5f);
            yield return Coro.Wait(0.5f);
            // Waits exactly the length of the clip that Play returns, so the finish effect starts
            // only after the voice line ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x8bfb.seg/audio/voice/vxzdu003.ogg", false).Length);
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            // Turning ChineseEF off and then on restarts it even if it is already active.
            _interaction.ChineseEF.SetActive(false);
            _interaction.ChineseEF.SetActive(true);
            yield return Coro.Wait(1.3f);
            _interaction.HideAllItemMethod();
            yield return Coro.Wait(0.2f);
            AppCore.UI.Close(UIs.Wnd0x8bfb);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            // Finish is called only after the window is closed and both cameras are disabled.
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            _interaction.HideAllItemMethod();
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            AppCore.UI.Close(UIs.Wnd0x8bfb);
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();

            // On TV builds it hides the remote-control cursor and unbinds the widget's buttons.
            // The null-conditional call covers a finish that happens before InitWidget has set
            // _interaction.
            if (ChineseCharacterUtility.IsTV())
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
                _interaction?.UnbindTVButton();
            }
        }
    }
}
