/*
 * Wires the premium character-learning scene into the scene framework, with the view as the
 * component it controls. It supplies two proxies and three command types keyed by notification
 * name. It also shows or hides the view's background when the background-switch notice arrives. On
 * registration it adds a camera widget and scene blocks, adding speech evaluation and cheats only
 * under platform and build conditions. It then announces the default TV remote manifest, and the
 * removal and dispose hooks send matching remove notifications.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterLearningPremiumManagerSceneMediator:SceneMediator
    {
        public const string NAME = "CharacterLearningPremiumManagerSceneMediator";
        private readonly CharacterLearningPremiumManagerSceneView _view;
        private readonly SScene _sscene;
        public CharacterLearningPremiumManagerSceneMediator(object viewComponent,SScene scene) : base(NAME, viewComponent)
        {
            // The `as` cast leaves _view null for any other component type, so HandleNotices and
            // OnRegistered would then throw when they read it.
            _view = viewComponent as CharacterLearningPremiumManagerSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            // Fresh proxy instances are built on every call, so the list is not cached between
            // calls.
            List<IProxy> proxies = new List<IProxy> {new CharacterLearningPremiumProxy(),new CharacterLearningJoinProxy()};
            return proxies;
        }
        
        public override System.Collections.Generic.Dictionary<string, Type> RegisterCommandTypes()
        {
            // Each key is a notification name and each value the command type paired with it.
            System.Collections.Generic.Dictionary<string, System.Type> commands = new System.Collections.Generic.Dictionary<string, System.Type>
            {
                { "characterlearningpremiumcmds_skip_learning",typeof(SkipPremiumLearningCmd)},
                { "characterlearningpremiumcmds_unlock_step",typeof(UnlockStepCmd)},
                { "characterlearningpremiumcmds_click_lock_step",typeof(ClickLockStepCmd)}
            };
            return commands;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>
            {
                "characterlearningpremiumcmds_scene_background_switch"
            };
            return list;
        }
        public override void HandleNotices(string name, params object[] args)
        {
            // args[0] is unboxed to bool, so a missing argument, a null or a non-bool value throws
            // instead of switching the background.
            if (name == "characterlearningpremiumcmds_scene_background_switch")
            {
                _view.BackgroundObj.SetActive((bool)args[0]);
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            Log.Info("OnRegistered: ",Color.magenta);
            // The camera widget is created first because SceneCameraBlock is registered with it
            // rather than with the view.
            var mainCameraWidget = AddWidget<MainCameraWidget>(_view.MainCamera.transform);
            RegisterBlock<SceneCameraBlock>(mainCameraWidget);
            RegisterBlock<CharacterLearningPremiumJoinBlock>(_view);
            RegisterBlock<CharacterLearningPremiumBlock>(_view);
            
            
            // Speech evaluation is skipped on TV and on iOS devices whose overall performance
            // level is Low. For example, a Low-level Android phone still gets it, but a Low-level
            // iOS device does not.
            if (!Sys.Info.IsIOSPlatform || Sys.Perf.Overall != Sys.PerfLevel.Low)
            {
                if (!ChineseCharacterUtility.IsTV())
                {
                    RegisterBlock<SpeechEvalBlock>();
                }
            }

            if (Sys.Info.IsDebugBuild || Sys.Info.IsEditor)
            {
                RegisterBlock<CheatBlock>(_view);
            }
            
            // The same manifest name is removed in OnRemoved, and OnPrepareDispose sends a
            // separate remove-item-config notice for it.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_manifest", TVRemoteProxy.DefaultManifestName);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_manifest", TVRemoteProxy.DefaultManifestName);
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
        }
    }
    
}
