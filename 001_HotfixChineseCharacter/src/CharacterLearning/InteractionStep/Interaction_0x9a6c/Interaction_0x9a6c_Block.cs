/*
 * Runs one learning step. It loads its prefab and page texture, attaches a horse controller and a
 * grass-juice controller to the loaded widget, and plays a scripted sequence. An intro coroutine
 * shows the horse, plays a voice line, then hands the horse and the OnFinish callback to the juice
 * controller. When that callback fires, an outro coroutine shows and hides the bottle, plays a
 * closing line and calls Finish. Only one coroutine handle is kept, and both finish paths pass it
 * to RemoveCor before the base finish runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9a6c
{
    public class Interaction_0x9a6c_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x9a6c_Block";

        public HorseControl horse;
        public MakeGrassJuiceControl makeGrassJuiceControl;
        private ILRSCoroutine.CoroutineID _curCor;

        public Interaction_0x9a6c_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x9a6c_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x9a6c.seg/prefab/interaction_0x9a6c.prefab";

            _bookPageTexturePath = "z_0x9a6c.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget must be added first, because both controllers attach to objects that it
            // finds by name.
            _interactionWidget = AddWidget<Interaction_0x9a6c_Widget>(_interactionTrans);

            var dragGrassView = _interactionWidget as Interaction_0x9a6c_Widget;

            horse = AddWidget<HorseControl>(dragGrassView.Horse.transform);

            makeGrassJuiceControl = AddWidget<MakeGrassJuiceControl>(dragGrassView.TrampleGrass.transform);
            makeGrassJuiceControl.FindOutside(dragGrassView.transform);
            makeGrassJuiceControl.InitGrasses(_character);
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzren00120.ogg", false);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x9a6c().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // The audio type is set before the base call so that the base call sees it.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9a6c.z_0x9a6c_seg.audio);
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
            // The handle is kept so that Finish or ForceFinish can remove this coroutine if the
            // step ends early.
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);

            horse.Show();

            yield return Coro.Wait(0.6f);

            horse.PlayTalk();
            var auPlay = Audio.Voice.Play("z_0x9a6c.seg/audio/voice/vxzma001.ogg", false);
            // The wait matches the clip length, so the talk animation lasts until the voice ends
            // and only then switches to idle.
            yield return Coro.Wait(auPlay.Length);

            horse.PlayIdle();

            StartMakeGrassJuice();
        }

        private void StartMakeGrassJuice()
        {
            // Init must come before StartInteraction, so the controller has the horse and OnFinish
            // before play begins.
            makeGrassJuiceControl.Init(horse, OnFinish);
            makeGrassJuiceControl.StartInteraction();
        }

        private void OnFinish()
        {
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            makeGrassJuiceControl.ShowBottle();
            SendNotification("interactionstepcmds_hide_interaction_character");

            yield return Coro.Wait(0.5f);

            horse.PlayTalk();
            var auPlay = Audio.Voice.Play("z_0x9a6c.seg/audio/voice/vxzma002.ogg", false);
            // After the closing line ends, a further 0.3 s passes before the finish effect.
            yield return Coro.Wait(auPlay.Length + 0.3f);

            SendNotification("characterlearningcmds_show_finish_effect");
            horse.PlayIdle();
            horse.Hide();
            makeGrassJuiceControl.HideBottle();

            yield return Coro.Wait(0.8f);

            // Finish is called from inside EndTalk, so the handle it removes belongs to the
            // coroutine making the call, and this is that coroutine's last step.
            Finish();
        }

        public override void Finish()
        {
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }

            base.Finish();
        }

        public override void ForceFinish()
        {
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }

            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
