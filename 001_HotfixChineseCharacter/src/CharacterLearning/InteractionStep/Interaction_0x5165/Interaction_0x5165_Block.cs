/*
 * Runs one interaction step. The overridden setup hooks supply the prefab path, the page texture
 * path, the audio type and the page-item layout, and StartInteraction enables the prop camera.
 * After a 0.6 second coroutine wait, the step loads a character effect under the widget. It then
 * attaches an In_GameTick to the mini-game object, passing the house transform, the hidden effect
 * and FinishPlayPart as callback, and moves the camera to the play point. When the tick calls
 * FinishPlayPart, the step waits 0.8 seconds and calls Finish.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5165
{
    public class Interaction_0x5165_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5165_Block";
        /// <summary>
        /// Created only in OnClickStartTrigger, so it stays null until the effect load has finished
        /// and the step is still alive.
        /// </summary>
        public In_GameTick gameStepTick;

        private Interaction_0x5165_Widget _interaction0X5165Widget;
        private Transform _house;

        /// <summary>
        /// Container child of the widget, assigned at the start of LoadCharacterEffect even when
        /// the asset load fails; the loaded effect is parented under it.
        /// </summary>
        private GameObject _characterEffect;

        public Interaction_0x5165_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5165_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5165.seg/prefab/interaction_0x5165.prefab";
            _bookPageTexturePath = "z_0x5165.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5165_Widget>(_interactionTrans);
            _interaction0X5165Widget = _interactionWidget as Interaction_0x5165_Widget;
            // Looked up by name under the page items; Transform.Find returns null when no such
            // child exists, and this value is handed to the tick unchanged.
            _house = _interaction0X5165Widget.PageItems.transform.Find("房子");
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x5165().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the base method runs with this step's audio type
            // already in place.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning
                .CharacterLearning.InteractionStep.Interaction_0x5165.z_0x5165_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so it replaces any value the base assigned.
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
            yield return Coro.Wait(0.6f);
            OnClickStartTrigger();
        }

        async void OnClickStartTrigger()
        {
            // Cancellation through Token ends the wait without throwing, and the Destroyed check
            // below then stops the remaining setup.
            await LoadCharacterEffect(_character).SuppressCancellationThrow();

            if (Destroyed)
                return;

            gameStepTick = AddWidget<In_GameTick>(_interaction0X5165Widget.Ru__xiao_you_xi.transform);
            gameStepTick.Init(FinishPlayPart, _house, _characterEffect);
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(null));
        }

        async UniTask LoadCharacterEffect(string character)
        {
            _characterEffect = _interaction0X5165Widget.transform.Find("字特效").gameObject;
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (res == null || res.Result == null)
                return;
            var effect = Object.Instantiate(res.Result, _characterEffect.transform);
            effect.transform.ChangeLayer(12);
            var widget = AddWidget<CharacterEffectWidget>(effect.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            widget.SetFaceColor(ColorType.粉色);
            widget.SetOutLineColor(Color.white);
            // Left inactive once configured; the tick receives it in this state.
            _characterEffect.SetActive(false);
        }

        IEnumerator MoveCamera(System.Action callBack)
        {
            // The 0.5 second move matches the wait below, so callBack runs once the camera has
            // arrived; its only caller here passes null.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",
                _interaction0X5165Widget.PlayCameraPoint.transform,0.5f);
            yield return Coro.Wait(0.5f);
            callBack?.Invoke();
        }

        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.8f);
            Finish();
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
        }
    }
}
