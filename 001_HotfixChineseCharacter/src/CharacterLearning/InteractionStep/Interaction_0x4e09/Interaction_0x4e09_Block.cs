/*
 * Runs interaction step 0x4e09 on top of the base block. InitWidget creates the
 * Interaction_0x4e09Widget, and the screen-down notice is forwarded to its DownScreen.
 * StartInteraction hands the widget Finish as its completion callback and then starts it.
 * Meanwhile InitInteraction loads a character effect asynchronously, styles it, hides it and
 * passes it to the widget once it is ready.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e09;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e09
{
    public class Interaction_0x4e09_Block : InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x4e09_Block);

        public Interaction_0x4e09_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x4e09_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // Registering the notice name here is what lets HandleNotices receive it.
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "screendowncmds_down_screen_event_triggered":
                    (_interactionWidget as Interaction_0x4e09Widget).DownScreen();
                    break;
            }
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x4e09Widget>(_interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // The dictionary stays empty, so the configuration notice carries no per-item settings
            // for this step.
            Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
            SendNotification(
                "interactionstepcmds_page_items_configuration_complete",
                pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the value is already in place when the base
            // preparation runs.
            _audioType = typeof(z_0x4e09_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
            LoadCharacterEffect();
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            Interaction_0x4e09Widget _interactionWidget = this._interactionWidget as Interaction_0x4e09Widget;
            // Init comes before Start so the widget already holds the Finish callback when it
            // begins.
            _interactionWidget.Init(Finish);
            _interactionWidget.Start();
        }

        private async void LoadCharacterEffect()
        {
            var prefab = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", this.Token);
            
            // The block can be destroyed while the load is awaited, so it returns before touching
            // the result or the widget.
            if(Destroyed) return;

            // Vector3.up * -100 is (0, -100, 0), the world position the effect is created at under
            // the widget's transform.
            GameObject characterEffect = GameObject.Instantiate(prefab.Result, Vector3.up * -100, Quaternion.identity, this._interactionWidget.transform);
            var comp = this.AddWidget<CharacterEffectWidget>(characterEffect.transform);
            comp.GetCharacterEffect(_character, CharacterEffectType.叠字);
            comp.SetFaceColor(ColorType.粉色);
            comp.SetOutLineColor(Color.white);
            ChineseCharacterUtility.ChangeLayer(comp.transform, 13);
            // SuppressCancellationThrow turns cancellation into a normal return. Destroyed is
            // therefore checked again before the effect is deactivated and handed to the widget.
            await UniTask.Delay(100).SuppressCancellationThrow();
            if(Destroyed) return;
            characterEffect.SetActive(false);
            
            (_interactionWidget as Interaction_0x4e09Widget).InitCharacterEffect(characterEffect);
        }
    }
}
