/*
 * Coordinates the premium interaction step of a character lesson as a block mediator. It registers
 * the step proxy, an effect proxy and a pronunciation command. On registration it picks the
 * interaction block type for the current lesson index, creates that block under a unique key and
 * registers it as a child that shares this view. Incoming notices are relayed in sequence: prepare
 * marks a story step and asks for timeline setup, environment-ready starts it, part-loaded signals
 * that the first interaction is ready, and finish removes the child, resets the camera and moves
 * the lesson on.
 */
using System;
using System.Collections.Generic;
using App.Main;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class PremiumInteractionStepBlock : BlockMediator
    {
        public const string NAME = "PremiumInteractionStepBlock";
        private CharacterLearningPremiumProxy _characterLearningPremiumProxy;
        private PremiumInteractionStepProxy _stepProxy;
        private string _curPremiumInteractionBlockGuid;
        /// <summary>
        /// Fixed camera pose sent with SET_TO_POS_AND_ROTATION when the step finishes.
        /// </summary>
        private readonly UnityEngine.Vector3 _endCameraLocalPos = new UnityEngine.Vector3(-0.07f, -0.855f, 17.16f);
        private readonly UnityEngine.Vector3 _endCameraLocalRotation = new UnityEngine.Vector3(0f,0f,0f);

        public PremiumInteractionStepBlock() : base(NAME, null)
        {
        }
       
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> list = new List<IProxy>();
            list.Add(new PremiumInteractionStepProxy());
            list.Add(new CharacterEffectProxy());
            return list;   
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            Dictionary<string, Type> list = new Dictionary<string, Type>();
            list.Add(PremiumInteractionStepCmds.PLAY_CHARACTER_PRONOUNCIATION, typeof(PremiumPlayCharacterPronunciationCmd));
            return list;
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add(PremiumInteractionStepCmds.PREMIUM_INTERACTION_STEP_PREPARE);
            list.Add(PremiumInteractionStepCmds.INTERACTION_ENVIRONMENT_READY);
            list.Add(PremiumInteractionStepCmds.PART_PREFAB_AND_BOOKPAGE_LOADED);
            list.Add(PremiumInteractionStepCmds.PREMIUM_INTERACTION_STEP_FINISH);
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case PremiumInteractionStepCmds.PREMIUM_INTERACTION_STEP_PREPARE:
                    // The flag is set before the prepare notice goes out and is cleared again in
                    // RemovePremiumInteractionBlock.
                    _stepProxy.IsPremiumStoryStep = true;
                    SendNotification(PremiumInteractionBaseCmds.TIMELINE_AND_INTERACTION_PREPARE);
                    break;
                case PremiumInteractionStepCmds.INTERACTION_ENVIRONMENT_READY:
                    SendNotification(PremiumInteractionBaseCmds.START_TIMELINE_OR_INTERACTION);
                    break;
                case PremiumInteractionStepCmds.PART_PREFAB_AND_BOOKPAGE_LOADED:
                    SendNotification("characterlearningpremiumcmds_first_premium_interaction_ready");
                    break;
                case PremiumInteractionStepCmds.PREMIUM_INTERACTION_STEP_FINISH:
                    // The child block is removed first, so the camera reset and MoveOnLearning run
                    // after the interaction is unregistered.
                    RemovePremiumInteractionBlock();
                    AppCore.Facade.SendNotification(SceneCameraCmds.SET_TO_POS_AND_ROTATION,new object[]{_endCameraLocalPos,_endCameraLocalRotation});
                    _characterLearningPremiumProxy.MoveOnLearning();
                    break;
            }
        }
        
        protected override void OnRegistered()
        {
            _characterLearningPremiumProxy = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>(CharacterLearningPremiumProxy.NAME);
            // The step proxy builds its block-type map in its own OnRegistered, so it must already
            // be registered when GetDataAndRegisterBlock looks up the type.
            _stepProxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>(PremiumInteractionStepProxy.NAME);
            GetDataAndRegisterBlock();
            AppCore.UI.ShowAsync(UIs.WndStepProgressPremiumBar);
        }

        private void GetDataAndRegisterBlock()
        {
            int curPremiumLessonId = _characterLearningPremiumProxy.CurPremiumLessonIndex;
            _curPremiumInteractionBlockGuid = RegisterInteractionBlock(_stepProxy.GetPremiumInteractionBlockType(curPremiumLessonId));
        }
        private string RegisterInteractionBlock(Type type)
        {
            // The key joins the type name with a 32-digit hex GUID (format N), for example
            // PremiumInteraction_001_Block_ followed by the digits, so each registration gets a
            // distinct mediator name.
            string blockKey = $"{type.Name}_{System.Guid.NewGuid():N}";
            // The block type needs a constructor that takes the key string.
            var block = Activator.CreateInstance(type, blockKey) as BlockMediator;
            block.ViewComponent = ViewComponent;
            PureMVCUtil.RegisterBlockMediator(block);
            // Adding the block to _blocks lets RemoveBlock find it later under the same key.
            _blocks.Add(block);
            return blockKey;
        }

        private void RemovePremiumInteractionBlock()
        {
            //关掉预制体的UI

            if(_curPremiumInteractionBlockGuid!=null)
            {
                RemoveBlock(_curPremiumInteractionBlockGuid);
                _curPremiumInteractionBlockGuid = null;
            }
            SendNotification(GuideCmds.HIDE_GUIDE);
            // Restores the lesson's own background music from BgmKey once the interaction ends.
            SendNotification(AudioPlayManagerCmds.PLAY_BGM,_characterLearningPremiumProxy.BgmKey,BgmAudioType.None);
            _stepProxy.IsPremiumStoryStep = false;
        }

        protected override void OnRemoved()
        {
        }
    }
}
