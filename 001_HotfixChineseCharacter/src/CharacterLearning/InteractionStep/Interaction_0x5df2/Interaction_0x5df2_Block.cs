/*
 * Drives the 0x5df2 building-block interaction step. It fills in the prefab, page texture and
 * audio settings. It wires an Already_GameTick mini-game onto the widget's SmallGame object and
 * moves the scene camera to PlayCamera. When the mini-game reports completion through
 * FinishPlayPart, it finishes the step after 0.8 seconds. InitWidget must run before StartTrigger,
 * because gameStepTick and playCameraTrans are only assigned there.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    /// <summary>
    /// Interaction_0x5df2-积木
    /// </summary>
    public class Interaction_0x5df2_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x5df2_Block";

        /// <summary>
        /// 小游戏Tick
        /// </summary>
        public Already_GameTick gameStepTick;

        /// <summary>
        /// Target the scene camera moves to when play starts, taken from the widget's PlayCamera.
        /// </summary>
        public Transform playCameraTrans;

        public Interaction_0x5df2_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5df2_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5df2.seg/prefab/interaction_0x5df2.prefab";
            _bookPageTexturePath = "z_0x5df2.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5df2_Widget>(_interactionTrans);
            // The cast uses "as", so a widget of another type gives null, and the next line
            // throws.
            Interaction_0x5df2_Widget _pfy = _interactionWidget as Interaction_0x5df2_Widget;

            gameStepTick = AddWidget<Already_GameTick>(_pfy.SmallGame.transform);
            playCameraTrans = _pfy.PlayCamera.transform;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,
                new PageItemInfo_0x5df2().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5df2.z_0x5df2_seg
                .audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so this step overrides whatever the base initialisation
            // chose and skips the interaction character.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // Waiting one frame defers the mini-game setup until after the base start and the
            // prop-camera notification have run.
            yield return null;
            {
                StartTrigger();
            }
        }

        protected void StartTrigger()
        {
            gameStepTick.Init(FinishPlayPart);
            // A null callback is passed, so nothing runs after the move; the mini-game's own
            // callback drives the rest.
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(null));
        }

        IEnumerator MoveCamera(System.Action callBack)
        {
            // The 0.5 second move time matches the wait below, so callBack fires once the camera
            // has arrived.
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, playCameraTrans, 0.5f);
            yield return Coro.Wait(0.5f);
            callBack?.Invoke();
        }

        void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            // The 0.8 second pause runs between the mini-game completing and the step finishing.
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
