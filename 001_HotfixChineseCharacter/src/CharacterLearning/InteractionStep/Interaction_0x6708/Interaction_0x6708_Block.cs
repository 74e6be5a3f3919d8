/*
 * Runs this interaction step from start to finish. SetInteractionInfo supplies the prefab and
 * page-texture paths. InitWidget builds the interaction widget and hangs a MoonControl and a
 * MoonChangeToThingsInteraction on its children, and gives the controller OnFinish as its
 * completion callback. StartInteraction runs the intro coroutine, which ends by starting the
 * controller. When the controller calls OnFinish, the closing coroutine plays, shows the finish
 * effect and calls Finish. The panel-shown notice, sent by the change-moon window's mediator,
 * hands the window's pen to the controller.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.ScriptEngine;
using ILRuntime.Redstone;
using UnityEngine;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6708.z_0x6708_seg;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class Interaction_0x6708_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x6708_Block";

        public Interaction_0x6708_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x6708_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // The entry is added to the shared list after the base call, so the base notices stay
            // in the list too.
            _listenNotices.Add("interaction_0x6708cmds_change_moon_panel_showed");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interaction_0x6708cmds_change_moon_panel_showed":
                    // The cast gives null if the argument is not a GameObject, and that null goes
                    // straight to SetPen.
                    chanageMoonCtrl.SetPen(args[0] as GameObject);
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x6708.seg/prefab/interaction_0x6708.prefab";
            _bookPageTexturePath = "z_0x6708.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x6708_Widget>(_interactionTrans);
            var w = _interactionWidget as Interaction_0x6708_Widget;
            this.moon = AddWidget<MoonControl>(w.Moon.transform);
            this.chanageMoonCtrl = AddWidget<MoonChangeToThingsInteraction>(w.ChangeMoon.transform);

            // FindOutside is called before Init on the same controller.
            chanageMoonCtrl.FindOutside(w.transform);
            // OnFinish is the only route to the closing sequence, so the controller must invoke it
            // to end the step.
            chanageMoonCtrl.Init(moon, w.transform, w.ChangeThings.transform, OnFinish);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page-item table together with the widget's page items so listeners can
            // match them.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x6708().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the type is already set when the base runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6708.z_0x6708_seg.audio);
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

            // The coroutine runs on RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        #region 玩法逻辑

        public MoonControl moon;
        public MoonChangeToThingsInteraction chanageMoonCtrl;

        private IEnumerator StartTalk()
        {
            moon.PlayIdle();
            moon.ShowInScale();
            // Gives the scale-in time to play: the wait is 600 times the millisecond constant.
            yield return Coro.Wait(600 * ConstDefine.MILLISECOND_TO_SECOND_FLOAT);
            moon.PlayTalk();
            // Waits for the clip's full length, so the talk animation lasts exactly as long as the
            // voice.
            yield return Coro.Wait(Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue001.ogg").Length);
            moon.PlayIdle();
            StartChangeMoon();
        }

        private void StartChangeMoon()
        {
            chanageMoonCtrl.StartInteraction();
        }

        private void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // The moon is shown again with false passed, then talks over the closing voice.
            moon.Show(false);
            moon.PlayIdle();
            yield return Coro.Wait(200 * ConstDefine.MILLISECOND_TO_SECOND_FLOAT);
            moon.PlayTalk();
            // Wait time is the clip length plus 300 times the millisecond constant, a short pause
            // after the voice ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue009.ogg").Length +
                                   300 * ConstDefine.MILLISECOND_TO_SECOND_FLOAT);
            moon.PlayIdle();
            moon.Hide(true);

            SendNotification("characterlearningcmds_show_finish_effect");
            // Leaves one second for the finish effect before Finish ends the step.
            yield return Coro.Wait(1);
            Finish();
        }

        #endregion

        protected override void CommonFinish()
        {
            // Disables the prop camera after the base finish work.
            base.CommonFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
