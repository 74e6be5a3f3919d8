/*
 * Builds the character learning scene from the scene view: proxies and command types are handed
 * back to the base SceneMediator, and OnRegistered adds the blocks. The camera widget is made from
 * the view's MainCamera and given to SceneCameraBlock, while the join, learning and cheat blocks
 * get the view itself. The mediator answers no notices of its own; commands and blocks do the
 * work. A TV remote manifest is added on registration and removed on removal, and its item config
 * is dropped when disposal is prepared.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Scene mediator for the character learning lesson: registers its proxies and commands, and
    /// adds the camera, join, learning, speech and debug-only cheat blocks.
    /// </summary>
    public class CharacterLearningManagerSceneMediator : SceneMediator
    {
        public const string NAME = "CharacterLearningManagerSceneMediator";
        private readonly CharacterLearningManagerSceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// viewComponent is expected to be a CharacterLearningManagerSceneView; the as-cast leaves
        /// _view null for any other object, and OnRegistered then reads _view.MainCamera.
        /// </summary>
        public CharacterLearningManagerSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as CharacterLearningManagerSceneView;
            _sscene = scene;
        }

        public override List<IProxy> RegisterProxies()
        {
            // Registered with this mediator, so the blocks registered later find them.
            return new List<IProxy> { new CharacterLearningProxy(), new CharacterLearningJoinProxy() };
        }

        /// <summary>
        /// Maps each CharacterLearningCmds notice name to the command type that runs it, one pair
        /// per notice.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return new Dictionary<string, Type>
            {
                { CharacterLearningCmds.SKIP_LEARNING, typeof(SkipLearningCmd) },
                { CharacterLearningCmds.CHOSE_CHARACTER_PROGRESS_BAR_ITEM, typeof(ChoseCharacterProgressItemCmd) },
                { CharacterLearningCmds.MOVE_ON_LEARNING, typeof(MoveOnLearningCmd) },
                { CharacterLearningCmds.UNLOCK_STEP, typeof(UnlockStepCmd) },
                { CharacterLearningCmds.CLICK_LOCK_STEP, typeof(ClickLockStepCmd) }
            };
        }

        /// <summary>
        /// Null means no notices are listened to, so HandleNotices stays empty.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // The camera widget is built first, because SceneCameraBlock takes it as its view.
            var mainCameraWidget = AddWidget<MainCameraWidget>(_view.MainCamera.transform);
            RegisterBlock<SceneCameraBlock>(mainCameraWidget);
            RegisterBlock<CharacterLearningJoinBlock>(_view);
            RegisterBlock<CharacterLearningBlock>(_view);

            // Speech evaluation is skipped on low-performance iOS devices and on TV.
            if (!Sys.Info.IsIOSPlatform || Sys.Perf.Overall != Sys.PerfLevel.Low)
            {
                // The TV check applies on every platform, including those that pass the
                // performance test above.
                if (!ChineseCharacterUtility.IsTV())
                {
                    RegisterBlock<SpeechEvalBlock>();
                }
            }

            // The editor gets the cheat block too, not only debug builds.
            if (Sys.Info.IsDebugBuild || Sys.Info.IsEditor)
            {
                RegisterBlock<CheatBlock>(_view);
            }

            // Paired with the remove in OnRemoved, under the same default manifest name.
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, TVRemoteProxy.DefaultManifestName);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_MANIFEST, TVRemoteProxy.DefaultManifestName);
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            // The item config is dropped here under the same manifest name, apart from the
            // manifest removal in OnRemoved.
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName);
        }
    }
}
