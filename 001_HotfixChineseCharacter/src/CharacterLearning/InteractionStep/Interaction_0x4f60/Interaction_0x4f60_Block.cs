/*
 * Runs one interaction step on top of InteractionBaseBlock. The override hooks set the prefab,
 * page texture and audio type, create the Interaction_0x4f60_Widget and publish the page item
 * settings. StartInteraction turns on the prop camera and starts StartTalk. StartTalk opens the
 * interaction window, gives four elf colliders and four numbered stakes to the game manager, plays
 * an intro voice and starts the game. When the game manager invokes FinishAction, EndTalk plays
 * the closing camera move, effects and voice, then closes the window, disables both cameras and
 * calls Finish. ForceFinish does the same teardown without the closing sequence.
 */
using System.Collections;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60
{
    public class Interaction_0x4f60_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4f60_Block";

        /// <summary>
        /// Typed view of _interactionWidget, set in InitWidget; StartTalk, EndTalk and ForceFinish
        /// all reach the game manager through it.
        /// </summary>
        private Interaction_0x4f60_Widget _interaction;

        public Interaction_0x4f60_Block(string mediatorName)
            : base(mediatorName)
        {
        }

        public Interaction_0x4f60_Block(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            // Both paths point into the z_0x4f60.seg bundle, which also holds the voice clips
            // played in StartTalk and EndTalk.
            _interactionPrefabPath = "z_0x4f60.seg/prefab/interaction_0x4f60.prefab";
            _bookPageTexturePath = "z_0x4f60.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget must be set here because InitPageItem reads _interactionWidget.PageItems.
            _interactionWidget = AddWidget<Interaction_0x4f60_Widget>(_interactionTrans);
            // Keeps the typed reference so that the coroutines need no cast to reach the game
            // manager and the scene objects.
            _interaction = _interactionWidget as Interaction_0x4f60_Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4f60().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before base.GetAudioReady() so that the base call runs with this
            // interaction's audio type already in place.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4f60.z_0x4f60_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so this step's false is the value left in place, whatever
            // the base initialisation assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            // The coroutine is started against RefSObject through ChineseCharacterUtility, and the
            // current _character is passed on as the word given to InitGame.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk(_character));
        }

        private IEnumerator StartTalk(string word)
        {
            yield return Coro.Wait(0.6f);
            UI.Show(UIs.WndInteraction0x4f60);
            // Collider and stake arrays are matched by position, so entry i of each belongs
            // together; the stakes are numbered 1 to 4, not from 0.
            _interaction.NiGameManager_Widget.SetData(new Collider[4]
            {
                _interaction.Elf_Location1.transform.GetComponent<Collider>(),
                _interaction.Elf_Location2.transform.GetComponent<Collider>(),
                _interaction.Elf_Location3.transform.GetComponent<Collider>(),
                _interaction.Elf_Location4.transform.GetComponent<Collider>()
            }, new NiWoodenItem[4]
            {
                AddWidget<NiWoodenItem>(_interaction.Wooden_stakes1.transform).SetIndex(1),
                AddWidget<NiWoodenItem>(_interaction.Wooden_stakes2.transform).SetIndex(2),
                AddWidget<NiWoodenItem>(_interaction.Wooden_stakes3.transform).SetIndex(3),
                AddWidget<NiWoodenItem>(_interaction.Wooden_stakes4.transform).SetIndex(4)
            });
            _interaction.NiGameManager_Widget.InitGame(word);
            // Together with the next wait, the game starts clip length + 0.6 s after the voice
            // begins; for example, a 2 s clip gives 2.6 s.
            yield return Coro.Wait(Voice.Play("z_0x4f60.seg/audio/voice/vxzni001.ogg").Length + 0.3f);
            yield return Coro.Wait(0.3f);
            // FinishAction is assigned before StartGame so that the game ending at any point after
            // it starts leads into EndTalk.
            _interaction.NiGameManager_Widget.FinishAction = delegate
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            };
            _interaction.NiGameManager_Widget.StartGame();
        }

        private IEnumerator EndTalk()
        {
            // The 0.3 s camera move matches the 0.3 s wait that follows, so the fly and happy
            // effects start once the camera has arrived.
            SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interaction.NiGameManager_Widget.CameraPosTF.transform, 0.3f);
            yield return Coro.Wait(0.3f);
            _interaction.NiGameManager_Widget.ShowAllFly();
            _interaction.NiGameManager_Widget.ShowHappyEf();
            // The three waits add up to clip length + 1.9 s; for example, a 3 s clip means 4.9 s
            // before the finish effect is requested.
            yield return Coro.Wait(Voice.Play("z_0x4f60.seg/audio/voice/vxzni002.ogg").Length + 0.3f);
            yield return Coro.Wait(0.3f);
            yield return Coro.Wait(1.3f);
            SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            _interaction.NiGameManager_Widget.HideAllElf();
            yield return Coro.Wait(1.1f);
            UI.Close(UIs.WndInteraction0x4f60);
            SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            // The normal path reaches Finish only after the whole closing sequence; ForceFinish
            // ends the step without it.
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // The null-conditional calls skip unbinding when the game manager widget is absent,
            // and the window and cameras are still shut.
            _interaction.NiGameManager_Widget?.UnbindTVButton();
            _interaction.NiGameManager_Widget?.UnbindEatTVButton();
            SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            UI.Close(UIs.WndInteraction0x4f60);
        }
    }
}
