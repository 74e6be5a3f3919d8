/*
 * Adds debug tools to the character-learning scene. On registration it takes the scene view and
 * the learning proxy, runs a per-frame key check tied to _refObj, and builds three cheat menu
 * groups. The groups cover save on/off, loading a single character's interaction block by name,
 * and starting a learn step with values chosen in the menu. The menu fields only store values in
 * this block's fields; they reach the learn step proxy when the load button is pressed. On
 * removal, in debug or editor builds, each group is cleared and removed, and _refObj is disposed.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Cheat;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CheatBlock : BlockMediator
    {
        public const string NAME = "CheatBlock";

        /// <summary>
        /// Owner handle passed to AddFrameLoop and disposed in OnRemoved.
        /// </summary>
        private ISObject _refObj;
        private CharacterLearningProxy _characterLearningProxy;
        private CharacterLearningManagerSceneView _view;
        private bool _isDebuggerHide;
        /// <summary>
        /// Collects every group made in AddCheats so OnRemoved can clear and remove each one.
        /// </summary>
        List<ICheatGroup> _iCheatGroups;
        
        #region 新字的作弊菜单
        /// <summary>
        /// Values chosen in the learn step menu; they are copied into LearnStepProxy only when the
        /// load button is pressed.
        /// </summary>
        private LearnStepBumperCarType _learnStepBumperCarType ;
        private int _learnStepBumperCarMapIndex ;
        private int _learnMazeIndex ;
        
        private LearnStep.LearnType _learnType = LearnStep.LearnType.None;
        private int _lessonID = 1;
        private LearnStep.CardAnimationType _cardAniType = LearnStep.CardAnimationType.瓢虫;
        /// <summary>
        /// Name typed into the interaction menu, used as the key for the bind type lookup.
        /// </summary>
        private string _characterName = "二";

        private bool _isTestLoadWord ;
        private string _cheatLoad = "A";
        #endregion
        
        public CheatBlock() : base(NAME)
        {
        }
        
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            // Listens to nothing; all of its actions come from key presses and menu entries.
            return new List<string>();
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as CharacterLearningManagerSceneView;
            _refObj = new SObjectInternal();
            _characterLearningProxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            SGlobal.CurrentScene.Time.AddFrameLoop(_refObj, Update);
            AddCheats();
        }

        protected override void OnRemoved()
        {
            if (XPI.Sys.Info.IsDebugBuild || XPI.Sys.Info.IsEditor)
            {
                for (int i = 0; i < _iCheatGroups.Count; i++)
                {
                    ICheatGroup iCheatGroup = _iCheatGroups[i];
                    iCheatGroup.Clear();
                    XPI.Cheat.RemoveGroup(iCheatGroup);
                }
            }
            _refObj.Dispose();
        }

        /// <summary>
        /// The else-if chain handles at most one key per frame. K sends SKIP_LEARNING. P sets both
        /// Unity's time scale and the scene's time scale to 0, and U sets both back to 1.
        /// </summary>
        private void Update(float obj)
        {
            if (Input.GetKeyDown(KeyCode.K)) //跳过接下来所有学习
            {
                SendNotification(CharacterLearningCmds.SKIP_LEARNING);
            }
            else if (Input.GetKeyDown(KeyCode.P))
            {
                Time.timeScale = 0;
                SGlobal.CurrentScene.Time.TimeScale = 0;
            }
            else if (Input.GetKeyDown(KeyCode.U))
            {
                Time.timeScale = 1;
                SGlobal.CurrentScene.Time.TimeScale = 1;
            }
        }

        private void AddCheats()
        {
            _iCheatGroups = new List<ICheatGroup>();
            
            ICheatGroup cheatGroup = XPI.Cheat.GetGroup("CharacterLearningGroup");
            _iCheatGroups.Add(cheatGroup);
            // These two buttons only set IsSave on the learning proxy.
            cheatGroup.AddCheat(Entry.Button("新字学习保存数据", () =>
            {
                _characterLearningProxy.IsSave = true;
            }));
            cheatGroup.AddCheat(Entry.Button("新字学习不保存数据", () =>
            {
                _characterLearningProxy.IsSave = false;
            }));
            InteractionStepCheats();
            LearnStepCheats();
        }

        private void InteractionStepCheats()
        {
            ICheatGroup cheatGroup = XPI.Cheat.GetGroup("InteractionStepGroup");
            _iCheatGroups.Add(cheatGroup);
            Entry[] cheats = {
                Entry.StringField("block", _characterName, value => { _characterName = value; }),
                Entry.Button("测试加载字配置",() =>
                {
                    InteractionBindProxy interactionBindProxy = AppCore.Facade.GetProxy<InteractionBindProxy>(InteractionBindProxy.NAME);
                    Type characterBindType = interactionBindProxy.GetCharacterBlockType(_characterName);
                    // With no bind type for the name, an error is logged and nothing is
                    // registered.
                    if (characterBindType == null)
                    {
                        XPI.Log.Error("未找到类型，请先去配置InteractionBindProxy脚本添加InitBindDic配置");
                        return;
                    }
                    // The "N" format gives 32 hex digits without hyphens, so each press builds a
                    // new mediator name such as TypeName_ followed by the digits, and repeated
                    // presses do not share a name.
                    string guid = $"{characterBindType.Name}_{Guid.NewGuid():N}";
                    BlockMediator characterBindBlock =
                       Activator.CreateInstance(characterBindType, guid) as BlockMediator;
                     PureMVCUtil.RegisterBlockMediator(characterBindBlock);
                     _blocks.Add(characterBindBlock);
                     // After the block is registered, the step is asked to get the interaction
                     // ready for the typed name, with a null second argument and the view's
                     // interaction transform as parent.
                     SendNotification(InteractionStepCmds.GET_INTERACTION_READY,_characterName, null,_view.InteractionStep_Transform);
                })
            };
            cheatGroup.AddCheats(cheats);
        }

        private void LearnStepCheats()
        {
            ICheatGroup cheatGroup = XPI.Cheat.GetGroup("LearnStepGroup");
            _iCheatGroups.Add(cheatGroup);
            Entry[] cheats = {
                Entry.BoolField("测试加载字配置", _isTestLoadWord, value => { _isTestLoadWord = value; }),
                Entry.IntField("修改课程号", _lessonID, value => { _lessonID = value; }, false, 1),
                Entry.ListOptionsField("学类型",
                    _learnType.ToString(),
                    Enum.GetNames(typeof(LearnStep.LearnType)),
                    type =>
                    {
                        _learnType = (LearnStep.LearnType)Enum.Parse(typeof(LearnStep.LearnType), type);
                    }
                    ),
                Entry.ListOptionsField("拼字卡动画类型",
                    _cardAniType.ToString(),
                    Enum.GetNames(typeof(LearnStep.CardAnimationType)),
                    type =>
                    {
                        _cardAniType = (LearnStep.CardAnimationType)Enum.Parse(typeof(LearnStep.CardAnimationType), type);
                    }
                ),
                Entry.ListOptionsField("碰碰车地图类型",
                    _learnStepBumperCarType.ToString(),
                    Enum.GetNames(typeof(LearnStepBumperCarType)),
                    type =>
                    {
                        _learnStepBumperCarType = (LearnStepBumperCarType)Enum.Parse(typeof(LearnStepBumperCarType), type);
                    }
                ),
                Entry.ListOptionsField("碰碰车地图障碍物类型",
                    _learnStepBumperCarMapIndex.ToString(),
                    new []{"0","1","2"},
                    index =>
                    {
                        // The obstacle options are the fixed strings 0 to 2, and the maze options
                        // are 0 to 5; Convert.ToInt32 turns the choice into the stored index.
                        _learnStepBumperCarMapIndex = Convert.ToInt32(index);
                    }
                ),
                Entry.ListOptionsField("迷宫虚影地图下标",
                    _learnMazeIndex.ToString(),
                    new string[]{"0","1","2","3","4","5"},
                    index =>
                    {
                        _learnMazeIndex = Convert.ToInt32(index);
                    }
                ),
                Entry.Button("加载学环节", () =>
                {
                    // The current learn step block is removed before a new one is registered. The
                    // proxy is fetched afterwards, and the menu values are applied before
                    // START_LEARN_STEP so the new step starts with them.
                    SendNotification(LearnStepCmds.REMOVE_BLOCK_SELF);
                    RegisterBlock<LearnStepBlock>(_view);
                    LearnStepProxy learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME);
                    learnStepProxy.CheatSetCurrentAniType(_cardAniType);
                    learnStepProxy.LearnType = _learnType;
                    learnStepProxy.bumperCarCheatIndex = _learnStepBumperCarMapIndex;
                    learnStepProxy.bumperCarCheatType = _learnStepBumperCarType;
                    learnStepProxy.mazeCheatIndex = _learnMazeIndex;
                    SendNotification(LearnStepCmds.START_LEARN_STEP);
                }),
                Entry.BoolField("作弊加载视频失败（须在开始学环节之前使用）",false,value=>
                {
                    // Passes the toggle's value on at once; the label says it must be set before
                    // the learn step starts.
                    SendNotification(LearnStepCmds.CHEAT_LOAD_VIDEO_FAIL,value);
                })
            };
            cheatGroup.AddCheats(cheats);
        }
    }
}
