/*
 * Runs one learning step whose play is driven by a Wood_GameTick widget. The block loads the
 * step's prefab, page texture and audio, builds the interaction widget and attaches the tick to
 * that widget's GameManage object. On start it enables the prop camera and hands control to the
 * tick after one frame. The tick reports the end of play through FinishPlayPart, which finishes
 * the step 0.8 s later. On low-performance devices the global physics timing is loosened for the
 * step and put back in CommonFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.R.CharacterLearning;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public class Interaction_0x6728_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x6728_Block";
        /// <summary>
        /// Created in InitWidget and null before that, so the notice handler and StartTalk rely on
        /// InitWidget having run.
        /// </summary>
        public Wood_GameTick gameStepTick;
        private float _oriFixedDeltaTime;
        private float _oriMaximumAllowedTimeStep;
        /// <summary>
        /// Set only when StartInteraction changed the global Time settings, so CommonFinish
        /// restores the saved values only then, and only once.
        /// </summary>
        private bool _isResetTime;
        
        public Interaction_0x6728_Block(string mediatorName) : base(mediatorName){}
        public Interaction_0x6728_Block(string mediatorName, BaseView view) : base(mediatorName, view){} //有界面初始化接口
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("z_0x6728cmds_destory_wood");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "z_0x6728cmds_destory_wood")
            {
                // Senders must put a Transform at args[0]; any other type throws
                // InvalidCastException on this cast.
                gameStepTick.DelWoodControllerByTrans((Transform)args[0]);
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x6728.seg/prefab/interaction_0x6728.prefab";
            _bookPageTexturePath = "z_0x6728.seg/texture/bookpage.png";
        }
        
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x6728_Widget>(_interactionTrans);
            // Must follow the line above, because the tick goes on the GameManage object of the
            // widget just created. The cast assumes _interactionWidget is an
            // Interaction_0x6728_Widget.
            gameStepTick = this.AddWidget<Wood_GameTick>((_interactionWidget as Interaction_0x6728_Widget).GameManage.transform);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x6728().pageItemInfoDic,_interactionWidget.PageItems );
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6728.z_0x6728_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            // On the low level, the fixed step becomes about 0.033 s and the largest allowed frame
            // delta is doubled, for example 0.3333 s to 0.6667 s. The originals are saved first so
            // CommonFinish can restore them.
            if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.LOW)
            {
                _oriFixedDeltaTime = Time.fixedDeltaTime;
                Time.fixedDeltaTime = 0.0333333351f;
                _oriMaximumAllowedTimeStep = Time.maximumDeltaTime;
                Time.maximumDeltaTime = _oriMaximumAllowedTimeStep * 2;
                _isResetTime = true;
            }
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            if (_isResetTime)
            {
                Time.fixedDeltaTime = _oriFixedDeltaTime;
                Time.maximumDeltaTime = _oriMaximumAllowedTimeStep;
                _isResetTime = false;
            }
        }


        private IEnumerator StartTalk()
        {
            // Waits one frame so the tick is configured only after StartInteraction has returned.
            yield return null;
            gameStepTick.SetAudioHint(this.AddWidget<AudioHintManagerWidget>(_interactionTrans));
            gameStepTick.SetCharacter(_character);
            gameStepTick.Init(FinishPlayPart);
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera());
        }

        private IEnumerator MoveCamera(Action callBack = null)
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, (_interactionWidget as Interaction_0x6728_Widget).PlayCameraPoint.transform, 0.5f);
            yield return Coro.Wait(0.5f);
            // StartTalk passes no callback, so only SetScreenOut runs after the 0.5 s camera move.
            callBack?.Invoke();
            gameStepTick.SetScreenOut();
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
    }
}
