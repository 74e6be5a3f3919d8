/*
 * Drives interaction step 0x5927: it sets the prefab and page texture paths, attaches the macaron
 * game widget to the prefab and scripts the sequence around play. StartInteraction enables the
 * prop camera and runs StartTalk, which starts the game, plays the intro voice, prepares the elf
 * and then enables dragging. The elf calls back through finishAction, and that runs EndTalk to
 * move the camera, play the closing voice, hide the elf and call Finish. Finish and ForceFinish
 * both close the normal bar and disable the up UI camera before the base handling.
 */
using UnityEngine;
using System.Collections;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    public class Interaction_0x5927_Block : InteractionBaseBlock
    {
        public Transform playCameraTrans;
        public BigElfEatMacarons bigElfEatMacarons;
        public BigElfNavMove bigElfNavMove;
        public const string NAME = "Interaction_0x5927_Block";
        

        public Interaction_0x5927_Block(string mediatorName) : base(mediatorName)
        {
        }
        
        public Interaction_0x5927_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            //互动prefab连接
            _interactionPrefabPath = "z_0x5927.seg/prefab/interaction_0x5927.prefab";
            //页面材质连接
            _bookPageTexturePath = "z_0x5927.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // The interaction widget is added on the loaded prefab root after the base setup. Its
            // BigGame and CameraPoint children then supply the game widget and the camera target
            // used at the end.
            _interactionWidget = AddWidget<Interaction_0x5927_Widget>(_interactionTrans);
            var temInterction = _interactionWidget as Interaction_0x5927_Widget;
            bigElfEatMacarons = AddWidget<BigElfEatMacarons>(temInterction.BigGame.transform);
            playCameraTrans = temInterction.CameraPoint.transform;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's page item table together with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5927().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // _audioType is set before the base call runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5927.z_0x5927_seg.audio);
            base.GetAudioReady();
        }


        protected override void InitInteraction()
        {
            base.InitInteraction();

            //听读
            _isNeedInteractionCharacter = false;
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // Waits are in seconds. The game is initialised before the intro voice, so its
            // positions and elf are reset, and the coroutine then waits out the clip's length.
            yield return Coro.Wait(0.6f);
            bigElfEatMacarons.InitGame();
            yield return Coro.Wait(0.3f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x5927.seg/audio/voice/vxzda001.ogg", false).Length);
            // The elf widget is taken from the game, which created it in its own Initialize.
            bigElfNavMove = bigElfEatMacarons.bigElfNavMove;
            bigElfNavMove.SetAnim("Idle");
            bigElfNavMove.LoadCharacter(_character);
            yield return Coro.Wait(0.3f);
            OnClickStartTrigger();
        }

        void OnClickStartTrigger()
        {
            // finishAction is set before dragging is enabled, so the callback is already in place
            // when play starts.
            bigElfNavMove.finishAction = OnFinish;
            bigElfNavMove.SetStartDrag();
        }

        void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            // The camera move is given 0.5 seconds, and the coroutine waits the same time before
            // the elf speaks.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",playCameraTrans,0.5f);
            yield return Coro.Wait(0.5f);
            bigElfNavMove.SpeakShowEnd();
            yield return Coro.Wait(Audio.Voice.Play("z_0x5927.seg/audio/voice/vxzda003.ogg", false).Length);
            // The 0.2 passed here matches the following wait before Finish.
            bigElfNavMove.SetSpeakStopAndDisappear(0.2f);
            yield return Coro.Wait(0.2f);
            Finish();
        }
        
        public override void Finish()
        {
            AppCore.UI.Close(UIs.WndNormalBar);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            base.Finish();
        }
        
        public override void ForceFinish()
        {
            AppCore.UI.Close(UIs.WndNormalBar);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            base.ForceFinish();
        }
    }
}
