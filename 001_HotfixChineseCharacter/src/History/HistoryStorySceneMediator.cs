/*
 * Runs the history story scene. It registers the story and learning proxies and reads the entry
 * method to decide whether an opening dialogue plays. It then starts showing the UI frames, the
 * dialogue and the interaction prefab side by side. Four flags gate GameStart, which sends the
 * adapt, open-cloud and start-game notices only when all four are true; they are set by LoadUI, by
 * CreatGoPrefab, and by the dialogue-end and prefab-loaded notices. The back and complete notices
 * are passed on to the shared history proxy.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using XPI;
using static XPI.Res;
using UnityEngine;
using Hotfix.ChineseCharacter.Misc;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HistoryStorySceneMediator : SceneMediator
    {
        public const string NAME = "HistoryStorySceneMediator";

        private const string HistoryStoryCmds_BackScene = "historystorycmds_back_scene";
        private const string HistoryStoryCmds_CompleteGame = "historystorycmds_complete_game";
        private const string HistoryStoryCmds_DialogueEnd = "historystorycmds_dialogue_end";
        private const string HistoryStoryCmds_FinishLoadPrefab = "historystorycmds_finish_load_prefab";
        private const string HistoryStoryCmds_FinishLoadPrefabUI = "historystorycmds_finish_load_prefab_ui";
        private const string HistoryStoryCmds_OpenCloud = "historystorycmds_open_cloud";
        private const string HistoryStoryCmds_StartGame = "historystorycmds_start_game";
        private const string ScreenAdaptiveCmds_AdaptChange = "screenadaptivecmds_adapt_change";

        private readonly HistoryStorySceneView _view;

        private readonly SScene _sscene;

        private HistoryStoryProxy _proxy;

        /// <summary>
        /// True only when the story was entered through the 课外拓展 entry method; it decides whether
        /// CreatGoPrefab tries to show a dialogue first.
        /// </summary>
        private bool _hasDialogue;
        /// <summary>
        /// This flag and the next three are the conditions GameStart checks. The shown code sets
        /// them to true and never resets them.
        /// </summary>
        private bool _hasFinishedLoadUI;
        private bool _hasFinishedLoadoPrefab;
        private bool _hasFinishedLoadoPrefabUI;
        private bool _isStartTalkingEnd;

        public HistoryStorySceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as HistoryStorySceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxyList = new List<IProxy>();

            proxyList.Add(new HistoryStoryProxy());
            proxyList.Add(new LearningProxy());

            return proxyList;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Only incoming notices are listed; open-cloud, start-game and adapt are only sent from
        /// here.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>
            {
                HistoryStoryCmds_BackScene,
                HistoryStoryCmds_CompleteGame,
                HistoryStoryCmds_DialogueEnd,
                HistoryStoryCmds_FinishLoadPrefab,
                HistoryStoryCmds_FinishLoadPrefabUI,
            };

            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HistoryStoryCmds_BackScene:
                    OnBackScene();
                    break;
                case HistoryStoryCmds_CompleteGame:
                    // The notice must carry a bool and an int as its first two arguments, or these
                    // casts throw.
                    OnCompleteGame((bool)args[0], (int)args[1]);
                    break;
                case HistoryStoryCmds_DialogueEnd:
                    // The dialogue window's end notice completes the talking step; GameStart runs
                    // only if the other three steps are already done.
                    _isStartTalkingEnd = true;
                    GameStart();
                    break;
                case HistoryStoryCmds_FinishLoadPrefab:
                    _hasFinishedLoadoPrefab = true;
                    GameStart();
                    break;
                case HistoryStoryCmds_FinishLoadPrefabUI:
                    _hasFinishedLoadoPrefabUI = true;
                    GameStart();
                    break;

            }
        }

        public override void OnInitData()
        {
            // The screen adaptive block is registered only when its proxy is not already present,
            // so it is not registered twice.
            if (!AppCore.Facade.HasProxy("ScreenAdaptiveProxy"))
            {
                RegisterBlock<ScreenAdaptiveBlock>();
            }

            _proxy = AppCore.Facade.GetProxy<HistoryStoryProxy>("HistoryStoryProxy");

            // Cheat returns false, so the base info is always loaded and _hasDialogue set.
            // CreatGoPrefab depends on both.
            if (!Cheat())
            {
                _proxy.InitBaseInfo();

                _hasDialogue = _proxy.EnterMethod == EnterStoryCheckpointMethod.课外拓展;
            }
        }

        protected override void OnRegistered()
        {
            Load();
        }

        bool Cheat()
        {
            return false;
        }

        async void Load()
        {
            // SuppressCancellationThrow turns a cancelled show into a result instead of an
            // exception, so loading continues either way.
            await AppCore.UI.ShowAsync(UIs.FrmHistoryStory).SuppressCancellationThrow();

            // Both calls are async void and are not awaited. They run alongside each other, and
            // READY is sent as soon as each reaches its first await, not when they finish.
            LoadUI();
            CreatGoPrefab();

            AppCore.Caster.Send(HistoryStoryScene.READY, (object)null);
        }

        private async void LoadUI()
        {
            await AppCore.UI.ShowAsync(UIs.FrmBackButton).SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(UIs.FrmGuide).SuppressCancellationThrow();

            // Skips setting state when the scene was destroyed while the frames were loading.
            if (!Destroyed)
            {
                _hasFinishedLoadUI = true;
                GameStart();
            }
        }

        private async void CreatGoPrefab()
        {
            if (_hasDialogue)
            {
                int idx = 0;
                // Takes the first Process step that equals the prefab's GameType; if none matches,
                // idx stays 0. For example, Process {A, B, C} with GameType B gives idx 1.
                for (int i = 0; i < _proxy.StoryData.Process.Length; i++)
                {
                    if (_proxy.StoryData.Process[i] == _proxy.PrefabData.GameType)
                    {
                        idx = i;
                        break;
                    }
                }

                // A missing entry or the literal string "Null" means this step has no dialogue, so
                // the talking step counts as done at once.
                if (_proxy.StoryData.Dialog.Length > idx && _proxy.StoryData.Dialog[idx] != "Null")
                {
                    await AppCore.UI.ShowAsync(UIs.WndDialogue, _proxy.StoryData.Dialog[idx], TalkingCharacterCount.多宝小滴答, _proxy.Checkpoint).SuppressCancellationThrow();
                }
                else
                {
                    _isStartTalkingEnd = true;
                }
            }
            else
            {
                _isStartTalkingEnd = true;
            }

            string abName = _proxy.PrefabData.PrefabName;
            // Drops the last four characters of the prefab name to form the bundle name. For
            // example, "Abc0102" gives "hscharacterabc.seg/prefab/abc0102.prefab" after
            // lowercasing. A name shorter than four characters makes Remove throw.
            string abPath = "HsCharacter" + abName.Remove(abName.Length - 4, 4) + ".seg/Prefab/" + abName + ".prefab";
            abPath = abPath.ToLower();
            IRes<GameObject> pre = await AppCore.Res.LoadAsync<GameObject>(abPath, Token);

            // A destroyed mediator neither instantiates the prefab nor sends the back notice.
            if (!Destroyed)
            {
                if (pre != null && pre.Result != null)
                {
                    _view.SetGamePrefab(GameObject.Instantiate(pre.Result));
                    //根据方案实例化一个负责服务于当前方案逻辑的Block
                    var blockTypeName = "Hotfix.ChineseCharacter.History.Hs" + abName + "Block";
                    // The block class is found by name from the prefab name, for example
                    // HsAbc0102Block. If no such type exists, Type.GetType returns null and
                    // CreateInstance throws.
                    BlockMediator blockMediator = Activator.CreateInstance(Type.GetType(blockTypeName)) as BlockMediator;
                    blockMediator.ViewComponent = this.ViewComponent;
                    PureMVCUtil.RegisterBlockMediator(blockMediator);
                    _blocks.Add(blockMediator);
                }
                else
                {
                    XPI.Log.Error("互动预制体加载失败" + abPath);
                    // On a failed load the scene sends the back notice, which this mediator
                    // handles itself through OnBackScene.
                    SendNotification(HistoryStoryCmds_BackScene);
                }
            }
        }

        void GameStart()
        {
            // Each of the four completion paths calls here, so the notices go out from whichever
            // path finishes last. Any later call with all flags set sends them again.
            if (!_hasFinishedLoadUI || !_hasFinishedLoadoPrefab || !_isStartTalkingEnd || !_hasFinishedLoadoPrefabUI)
            {
                return;
            }
            SendNotification(ScreenAdaptiveCmds_AdaptChange);                   // 适配
            SendNotification(HistoryStoryCmds_OpenCloud);
            SendNotification(HistoryStoryCmds_StartGame);
        }

        private void OnBackScene()
        {
            var historyProxy = AppCore.Facade.GetProxy<HistoryCommonProxy>("HistoryCommonProxy");
            historyProxy.GameBackScene(_proxy.EnterMethod);
        }

        private void OnCompleteGame(bool isClickPassButton, int answerCount)
        {
            // Stops sounds and blocks the enter voice before the shared proxy finishes the game
            // for this entry method.
            Audio.Sound.StopAll(false, true);
            _proxy.canPlayEnterVoice = false;
            var historyProxy = AppCore.Facade.GetProxy<HistoryCommonProxy>("HistoryCommonProxy");
            historyProxy.FinishGame(_proxy.EnterMethod);
        }
    }
}
