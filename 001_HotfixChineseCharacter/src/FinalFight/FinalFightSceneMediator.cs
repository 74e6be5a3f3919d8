/*
 * Scene mediator for the final fight. It supplies the data and enemy-skill proxies for the scene.
 * Once registered, it attaches the game manager block and sends the scene-init notice. In debug
 * builds and in the editor it also adds a cheat group with a button that skips the final battle,
 * and it removes that group again on removal.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Scene;
using static XPI.Sys;
using ILRuntime.Redstone;
using static XPI.Cheat;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class FinalFightSceneMediator : SceneMediator
    {
        public const string NAME = "FinalFightSceneMediator";

        private readonly FinalFightSceneView _view;
        private readonly SScene _sscene;
        private ICheatGroup _iCheatGroup;
        
        public FinalFightSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent) 
        {
            // The "as" cast leaves _view null if the component is not a FinalFightSceneView, and
            // that null view would then reach RegisterBlock.
            _view = viewComponent as FinalFightSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI() { }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(new FinalFightDataProxy());
            proxies.Add(new FinalFightEnemySkillProxy());
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // The block is registered before the notice is sent, so it is already in place when
            // FINAL_FIGHT_INIT_GAME_SCENE goes out.
            this.RegisterBlock<FinalFightGameManagerBlock>(_view);
            SendNotification(FinalFightCmds.FINAL_FIGHT_INIT_GAME_SCENE);
        }

        public override void OnInitData()
        {
            // The same build check guards creation here and removal in OnRemove, so the group is
            // only touched in builds that created it.
            if(Info.IsDebugBuild || Info.IsEditor)
            {
                _iCheatGroup = GetGroup("FinalFightGroup", true);
            
                _iCheatGroup.AddCheats(new Entry[]
                    {
                        Entry.Button("跳过终点战斗环节", () => 
                        {
                            FinalFightDataProxy _dataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>(FinalFightDataProxy.NAME);
                            // Skips the battle by sending the map-unlock notice with the current
                            // map index, read from the data proxy at click time.
                            SendNotification("appcmd_unlock_map_loading", _dataProxy.GetCurrentMapIndex()); 
                        })
                    }
                );
            }
        }

        public override void OnInitWidget()
        {
                
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Expects OnInitData to have run first, because _iCheatGroup is assigned only there.
            if(Info.IsDebugBuild || Info.IsEditor)
            {
                _iCheatGroup.Clear();
                RemoveGroup(_iCheatGroup);
            }
        }
    }
}
