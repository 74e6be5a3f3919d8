/*
 * Drives the RecoverSprite scene. RegisterProxies supplies RecoverSpriteProxy, and the mediator
 * stores its glue and merge block ids on that proxy so that cheats and OnRemove can remove
 * whichever blocks exist. OnInitData plays the music, opens the UI chain and, in debug or editor
 * builds, adds cheats that rebuild the glue or merge step or skip to the end. OnInitWidget calls
 * SharjahEnter, picks a random glue type, starts the audio preload, registers the matching glue
 * block and starts the glue step. A back notice finishes the game and opens the map, but only
 * until the end-panel notice has been seen.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Res;
using static XPI.Sys;
using Info = XPI.Sys.Info;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public class RecoverSpriteSceneMediator : SceneMediator
    {
        public new const string NAME = "RecoverSpriteSceneMediator";

        private readonly RecoverSpriteSceneView _view;
        private readonly SScene _sscene;
        private global::XPI.Cheat.ICheatGroup _iCheatGroup;
        private ISObject _refObj;
        /// <summary>
        /// Set true in OnInitData and false once the end panel is shown, so back only exits early
        /// while the game is running.
        /// </summary>
        private bool _isListenBack;
        private RecoverSpriteProxy _recoverSpriteProxy;
        /// <summary>
        /// Set by the sprite-id cheat field (default "T02") and sent by the load-sprite cheat
        /// button.
        /// </summary>
        private string _spriteID;

        public RecoverSpriteSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as RecoverSpriteSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            var proxies = new List<IProxy>();
            proxies.Add(new RecoverSpriteProxy());
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "appcmd_back",
                "_segmentcmds_accept_player_info_widget",
                "_segmentsettlementcmds_is_show_end_panel",
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "_segmentsettlementcmds_is_show_end_panel":
                    _isListenBack = false;
                    break;
                case "appcmd_back":
                {
                    if (_isListenBack)
                    {
                        // On back the mask is switched off, SharjahFinish gets true (CheatSkip
                        // passes false), and the map opens.
                        AppCore.Facade.SendNotification(RecoverSpriteCmds.MASK_SWITCH, false);
                        _recoverSpriteProxy.SharjahFinish(true);
                        SendNotification(AppCmd.OPEN_MAP);
                    }

                    break;
                }
                case "_segmentcmds_accept_player_info_widget":
                    // Another part sends the widget as args[0], and the proxy keeps it.
                    _recoverSpriteProxy.PlayerInfoWidget = (PlayerInfoWidget)args[0];
                    break;
            }
        }

        public override void OnInitData()
        {
            _isListenBack = true;
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, "recoversprite.seg/audio/bgmcggg01004.ogg",
                BgmAudioType.None);
            ShowUI();
            _recoverSpriteProxy = AppCore.Facade.GetProxy<RecoverSpriteProxy>(RecoverSpriteProxy.NAME);
            // The same condition guards cleanup in OnRemove, so _iCheatGroup is set whenever it is
            // cleared there.
            if (Info.IsDebugBuild || Info.IsEditor)
            {
                _iCheatGroup = global::XPI.Cheat.GetGroup("RecoverSpriteGroup");
                _iCheatGroup.AddCheats(
                    global::XPI.Cheat.Entry.BoolField("需要结束", true, ChangOver),
                    global::XPI.Cheat.Entry.IntField("0挤胶水1双面胶2刷胶水", 0, ChangIndex, false, 1),
                    global::XPI.Cheat.Entry.Button("加载上胶环节", () =>
                     {
                         // Removes both current blocks and then registers the glue block for the
                         // current GlueType, which the index cheat field may have changed.
                         string block = _recoverSpriteProxy.GlueBlock;
                         DoRemoveBlock(block);
                         DoRemoveBlock(_recoverSpriteProxy.MergeBlock);
                         switch (_recoverSpriteProxy.GlueType)
                         {
                             case 0:
                                 block = this.RegisterBlock<SqueezeGlueBlock>(_view);
                                 break;
                             case 1:
                                 block = this.RegisterBlock<PasteGlueBlock>(_view);
                                 break;
                             case 2:
                                 block = this.RegisterBlock<BrushGlueBlock>(_view);
                                 break;
                         }
        
                         _recoverSpriteProxy.GlueBlock = block;
                         SendNotification(RecoverSpriteCmds.START_APPLY_GLUE);
                     }),
                    global::XPI.Cheat.Entry.IntField("设置关卡", 0, ChangLevel, false, 1),
                    global::XPI.Cheat.Entry.StringField("加载精灵ID","T02", ChangSpriteID),
                    global::XPI.Cheat.Entry.Button("加载精灵", () =>
                    {
                        SendNotification("recoverspritecmds_test", _spriteID);
                    }),
                    global::XPI.Cheat.Entry.Button("加载粘贴环节", () =>
                    {
                        // Replaces both current blocks with a new merge block and starts the
                        // paper-merge step.
                        string block = _recoverSpriteProxy.MergeBlock;
                        DoRemoveBlock(block);
                        DoRemoveBlock(_recoverSpriteProxy.GlueBlock);
                        _recoverSpriteProxy.MergeBlock = this.RegisterBlock<MergePaperBlock>(_view);
                        SendNotification(RecoverSpriteCmds.START_MERGE_PAPER);
                    }),
                    global::XPI.Cheat.Entry.Button("跳过完成", CheatSkip)
                );
            }
        }

        /// <summary>
        /// Finishes with false and records the checkpoint only when the proxy is not in test mode.
        /// It then sends the end-panel notice itself, which this mediator also listens for, so back
        /// stops exiting early.
        /// </summary>
        private async void CheatSkip()
        {
            _recoverSpriteProxy.SharjahFinish(false);
            if(!_recoverSpriteProxy.IsTest)
            {
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
                gameProxy.SpriteGameCheckpointFinish(_recoverSpriteProxy.SpriteId, 5, null);
            }
            
            await AppCore.UI.ShowAsync(UIs.WndCharacterConsolidate);
            SendNotification("_segmentsettlementcmds_is_show_end_panel", _recoverSpriteProxy.LevelWords, true);
        }

        public override void OnInitWidget()
        {
            _recoverSpriteProxy.SharjahEnter();
            // The integer overload of Random.Range excludes its upper bound, so GlueType is 0, 1
            // or 2, matching the three cases below.
            _recoverSpriteProxy.GlueType = UnityEngine.Random.Range(0, 3);
            // async void and not awaited, so the glue block is registered while the clips are
            // still loading.
            LoadAllAudioClip();
            switch (_recoverSpriteProxy.GlueType)
            {
                case 0:
                    _recoverSpriteProxy.GlueBlock = this.RegisterBlock<SqueezeGlueBlock>(_view);
                    break;
                case 1:
                    _recoverSpriteProxy.GlueBlock = this.RegisterBlock<PasteGlueBlock>(_view);
                    break;
                case 2:
                    _recoverSpriteProxy.GlueBlock = this.RegisterBlock<BrushGlueBlock>(_view);
                    break;
            }
        
            SendNotification(RecoverSpriteCmds.START_APPLY_GLUE);
        }

        private async void ShowUI()
        {
            await AppCore.UI.ShowAsync(UIs.FrmBack, new object[] { true });
            await AppCore.UI.ShowAsync(UIs.FrmRecoverSprite);
            // The answer panel opens only when the proxy's isHasSamePinYin is false.
            if (!_recoverSpriteProxy.isHasSamePinYin)
            {
                await AppCore.UI.ShowAsync(UIs.WndRecoverSpriteAnswerPanel);
                
            }

            await LoadContinuousLinkes();
            // Projects a point 5 units left of and 1.7 units above Path through the scene camera;
            // Path at (10, 0, 0) gives world point (5, 1.7, 0) before projection.
            var namePanelPos =
                _view.Path.transform.parent.Find("相机/Main Camera").GetComponent<Camera>().WorldToScreenPoint(
                    _view.Path.transform.position - new Vector3(5f,-1.7f,0));
            SendNotification(RecoverSpriteCmds.SET_QUEST_BOARD_POS,namePanelPos);
        }

        /// <summary>
        /// Lists the music, one shared effect, then every generated sound and voice address for
        /// this segment.
        /// </summary>
        private List<string> GetAllAudioAddress()
        {
            List<string> AllAudioAddress = new List<string>();
            AllAudioAddress.Add("recoversprite.seg/audio/bgmcggg01004.ogg");
            AllAudioAddress.Add("_com/audio/sound/sfxcgty01010.ogg");
            AllAudioAddress.AddRange(global::Hotfix.ChineseCharacter.R.Main.RecoverSprite.recoversprite_seg.audio.sound.all);
            AllAudioAddress.AddRange(global::Hotfix.ChineseCharacter.R.Main.RecoverSprite.recoversprite_seg.audio.voice.all); 
            return AllAudioAddress;
        }

        private async UniTask LoadContinuousLinkes()
        {
            await AppCore.UI.ShowAsync(UIs.WndContinuousLikes);
        }

        private async void LoadAllAudioClip()
        {
            var pathList = GetAllAudioAddress();
            List<UniTask<IRes<AudioClip>>> tasks = new List<UniTask<IRes<AudioClip>>>();

            int index = 0;
            // Loads in batches of up to three and waits for each batch to finish before starting
            // the next: seven paths give batches of 3, 3 and 1.
            while (index < pathList.Count)
            {
                tasks.Clear();
                for (int i = 0; i < 3; i++)
                {
                    // Token lets the scene cancel loads that are still pending.
                    tasks.Add(AppCore.Res.LoadAsync<AudioClip>(pathList[index], Token).AsUniTask());
                    index++;
                    // Stops filling the batch at the end of the list, so the last batch can be
                    // shorter than three.
                    if (index >= pathList.Count)
                    {
                        break;
                    }
                }

                await UniTask.WhenAll(tasks);
            }
        }
        
        protected override void OnRegistered()
        {
            // Registration and removal in OnRemove use the same IsTV check, so the handler is
            // never removed without having been added.
            if (ChineseCharacterUtility.IsTV())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        public override void OnRemove()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            if (Info.IsDebugBuild || Info.IsEditor)
            {
                _iCheatGroup.Clear();
                global::XPI.Cheat.RemoveGroup(_iCheatGroup);
            }

            DoRemoveBlock(_recoverSpriteProxy.GlueBlock);
            DoRemoveBlock(_recoverSpriteProxy.MergeBlock);
        }

        private bool OnPressEscape()
        {
            return true;
        }

        /// <summary>
        /// Skips null or empty ids, so OnRemove and the cheats can remove both blocks even when
        /// only one was registered.
        /// </summary>
        private void DoRemoveBlock(string block)
        {
            if (block != null && block != string.Empty)
            {
                RemoveBlock(block);
            }
        }

        private void ChangSpriteID(string spriteID)
        {
            _spriteID = spriteID;
        }

        private void ChangLevel(int level)
        {
            _recoverSpriteProxy.SetLessonID(level);
        }
        
        /// <summary>
        /// Glue type from the cheat field; it affects only the next glue-block load cheat.
        /// </summary>
        private void ChangIndex(int index)
        {
            _recoverSpriteProxy.GlueType = index;
        }
        
        private void ChangOver(bool value)
        {
            _recoverSpriteProxy.IsNeedOver = value;
        }
    }
}
