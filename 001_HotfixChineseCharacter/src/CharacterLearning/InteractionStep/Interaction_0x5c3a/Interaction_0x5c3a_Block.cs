/*
 * Runs one character-learning step built around a ruler mini-game. It names the prefab and page
 * texture to load, attaches a RulerGameManager to the widget's ruler object and hands it the
 * character. On start it enables the prop camera and awaits the manager's async setup. If the
 * block still exists afterwards, it shows the horizontal fill bar and, after a 0.3 s coroutine,
 * gives the manager OnFinish as its completion hook and enables dragging. Completion waits 1.1 s
 * and calls Finish. Finish and ForceFinish both turn off the up-UI camera and stop the tracked
 * coroutine, and CommonFinish closes the fill bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a {
    public class Interaction_0x5c3a_Block : InteractionBaseBlock {
        public const string NAME = "Interaction_0x5c3a_Block";

        /// <summary>
        /// Created in InitWidget and null before that, which is why ForceFinish checks it.
        /// </summary>
        public RulerGameManager rulerGameManager;

        /// <summary>
        /// Holds the coroutine started last (StartTalk, then EndTalk), so Finish and ForceFinish
        /// can remove it before the block ends.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _currentCorutine;
        
        public Interaction_0x5c3a_Block(string mediatorName) : base(mediatorName) {
        }

        public Interaction_0x5c3a_Block(string mediatorName, BaseView view) : base(mediatorName, view) {
        }

        protected override void SetInteractionInfo() {
            _interactionPrefabPath = "z_0x5c3a.seg/prefab/interaction_0x5c3a.prefab";
            _bookPageTexturePath   = "z_0x5c3a.seg/texture/bookpage.png";
        }

        protected override void InitWidget() {
            base.InitWidget();
            _interactionWidget            = AddWidget<Interaction_0x5c3a_Widget>(_interactionTrans);
            // The manager sits on the widget's RulerGame object but also receives the widget root
            // and the character before any game starts.
            rulerGameManager = AddWidget<RulerGameManager>(((Interaction_0x5c3a_Widget) _interactionWidget).RulerGame.transform);
            rulerGameManager.FindOutside(((Interaction_0x5c3a_Widget) _interactionWidget).transform);
            rulerGameManager.InitCharacter(_character);
        }

        protected override void InitPageItem() {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                             new PageItemInfo_0x5c3a().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady() {
            // Assigned before the base call, so base.GetAudioReady runs with this step's audio
            // type in place.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c3a.z_0x5c3a_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction() {
            base.InitInteraction();
            // Assigned after base.InitInteraction, so this is the value in effect once
            // initialisation returns.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction() {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            InitRulerGameManager();
        }

        private async void InitRulerGameManager() {
            // SuppressCancellationThrow turns a cancelled setup into a normal return, so the
            // Destroyed check below is what stops the rest.
            await rulerGameManager.InitGame().SuppressCancellationThrow();
            if (Destroyed) return;
            AppCore.UI.Show(UIs.WndHorizontalFillBar);
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk() {
            yield return Coro.Wait(0.3f);
            // The completion hook is set before dragging is enabled, so any finish the drag
            // produces reaches OnFinish.
            rulerGameManager.finishAction = OnFinish;
            rulerGameManager.SetStartDrag();
            SendNotification("scenecameracmds_enable_up_ui_camera");
        }
        
        private void OnFinish()
        {
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            
            yield return Coro.Wait(0.3f);
            // Two waits in a row, 0.3 s then 0.8 s, give 1.1 s before Finish.
            yield return Coro.Wait(0.8f);
            Finish();
        }
        
        public override void Finish() {
            SendNotification("scenecameracmds_disable_up_ui_camera");
            if (_currentCorutine != null) {
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            }
            base.Finish();
        }

        public override void ForceFinish() {
            SendNotification("scenecameracmds_disable_up_ui_camera");
            if (_currentCorutine != null) {
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            }
            if (rulerGameManager != null) {
                // Only the forced path resets the manager's camera.
                rulerGameManager.ResetCam();
            }
            base.ForceFinish();
        }

        protected override void CommonFinish() {
            base.CommonFinish();
            AppCore.UI.Close(UIs.WndHorizontalFillBar);
        }
    }
}
