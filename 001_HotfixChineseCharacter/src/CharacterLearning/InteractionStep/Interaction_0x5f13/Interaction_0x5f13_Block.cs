/*
 * Hosts the bow interaction inside the character-learning flow. Base-class hooks set the prefab
 * and page texture paths and the audio type, and build the widgets: the main widget, a
 * Bow_GameTick under its GameController with a shared audio hint manager, and the character
 * effect. On start, the block enables the prop camera, moves the camera to the play point and
 * waits 0.5 s before starting the game tick. When the tick finishes, it waits 0.8 s and calls
 * Finish. It listens for the option-item notification and forwards the picked index to the
 * choose-bow stage.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;
using R = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5f13.z_0x5f13_seg.audio;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13
{
    public class Interaction_0x5f13_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5f13_Block";

        public Bow_GameTick gameStepTick;

        public Interaction_0x5f13_Widget _interactionWidget;

        public Interaction_0x5f13_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5f13_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // Adds to the list the base call just filled, so base notices stay subscribed.
            _listenNotices.Add("interactionstepcmds_up_common_option_item");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // args[1] carries the picked option index. parts[0] is the choose-bow stage that
            // Bow_GameTick.OnInit created.
            if (name == "interactionstepcmds_up_common_option_item")
            {
                (gameStepTick.parts[0] as ChooseBowPart).OnHit((int)args[1]);
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5f13.seg/prefab/interaction_0x5f13.prefab";

            _bookPageTexturePath = "z_0x5f13.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5f13_Widget>(_interactionTrans);
            gameStepTick = AddWidget<Bow_GameTick>(_interactionWidget.GameController.transform);
            // Passes the whole interaction root, because the stages use FindOutside to reach
            // objects outside their own subtree.
            gameStepTick.OnInit(_interactionTrans, AddWidget<AudioHintManagerWidget>(_interactionTrans));
            // This call is async and not awaited, so InitWidget returns before the effect is
            // loaded.
            LoadCharacterEffect(_character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x5f13().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5f13.z_0x5f13_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so this value wins over whatever the base assigns.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            StartTalk();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }

        private void StartTalk()
        {
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                gameStepTick.Init(FinishPlayPart);
            }));
        }

        private System.Collections.IEnumerator MoveCamera(Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",
                _interactionWidget.PlayCameraPoint.transform, 0.5f);
            // The wait matches the 0.5 s camera move, so the game tick starts once the camera
            // arrives.
            yield return Coro.Wait(0.5f);
            callBack?.Invoke();
        }

        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private System.Collections.IEnumerator EndTalk()
        {
            // A short pause after the last stage before the interaction finishes.
            yield return Coro.Wait(0.8f);
            Finish();
        }

        public async void LoadCharacterEffect(string character)
        {
            // The container is active while the effect is created and configured, and hidden
            // after. If the load gives no result, the container stays active.
            _interactionWidget.Zi_te_xiao.SetActive(true);
            var wei = await AppCore.Res.LoadAsync<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab", Token);
            if (wei != null && wei.Result != null)
            {
                var spine = UnityEngine.Object.Instantiate(wei.Result, _interactionWidget.Zi_te_xiao.transform);
                CharacterEffectWidget ceff = AddWidget<CharacterEffectWidget>(spine.transform);
                // Builds the effect for the given character as the 叠字 type, with a pink face and a
                // white outline.
                ceff.GetCharacterEffect(character, CharacterEffectType.叠字);
                ceff.SetFaceColor(ColorType.粉色);
                ceff.SetOutLineColor(Color.white);
                _interactionWidget.Zi_te_xiao.SetActive(false);
            }
        }
    }
}
