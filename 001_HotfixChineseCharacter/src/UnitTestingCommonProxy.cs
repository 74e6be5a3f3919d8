/*
 * Records how and with which words a unit test is entered, then loads its scene. Each Enter method
 * sets CurrentEnterType, CurrentSceneType and SelectCharacterDatas, looking word entries up
 * through TableDataProxy when only strings are given. It then calls EnterScene, which collects
 * asset segments for those words and for the scene and loads the scene at ConfigProxy's path.
 * StartUnitTestingFromMapPanel only records the scene and clears selections, without loading
 * anything. Load success and failure are reported through the callbacks each caller passes.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter
{
    public class UnitTestingCommonProxy : BaseProxy
    {
        public const string NAME = "UnitTestingCommonProxy";
        /// <summary>
        /// Starts as 大地图 and is overwritten by every entry method. EnterScene passes whether it
        /// equals AR字卡 to the catalog-path lookup.
        /// </summary>
        public EntranceType CurrentEnterType { get; private set; } = EntranceType.大地图;
        public UnitTestingCommonProxy() : base(NAME) { }
        protected override void OnRegistered(){}
        protected override void OnRemoved(){}
        /// <summary>
        /// 单测场景
        /// </summary>
        public SceneType CurrentSceneType{get;private set;}

        /// <summary>
        /// 单测类型
        /// </summary>
        public AnswerQuestionType[] SelectUnitTestTypes{get;private set;}
        
        /// <summary>
        /// 选中的汉字
        /// </summary>
        public WordLibrary[] SelectCharacterDatas{get;private set;}
        
        
        /// <summary>
        /// 最小检查点
        /// </summary>
        public int MinCheckpoint { get; private set; }

        /// <summary>
        /// Set only by EnterFromStageReview, as are MinCheckpoint and SelectUnitTestTypes apart
        /// from being cleared on the map panel. Other entry paths leave these values as last set.
        /// </summary>
        public string[] StageWord { get; private set; }

        
        /// <summary>
        /// 在地图集界面开始单测
        /// </summary>
        public void StartUnitTestingFromMapPanel(SceneType sceneType)
        {   
            // Records the map entrance and scene only; no scene is loaded here.
            CurrentEnterType = EntranceType.大地图;
            CurrentSceneType = sceneType;

            // 清除掉路途数据
            SelectCharacterDatas = null;
            SelectUnitTestTypes = null;
        }
        
        /// <summary>
        /// 从训练大厅进入单测
        /// </summary>
        /// <param name="sceneType"></param>
        /// <param name="characterDataset"></param>
        public void EnterFromTrainRoom(SceneType sceneType, WordLibrary[] characterDataset, Action failCallback = null)
        {
            CurrentEnterType = EntranceType.训练大厅;
            SelectCharacterDatas = characterDataset;
            CurrentSceneType = sceneType;

            EnterScene(null, failCallback);
        }

        /// <summary>
        /// 阶段复习进入单测
        /// </summary>
        /// <param name="sceneType"></param>
        /// <param name="characterDataset"></param>
        /// <param name="selectUnitTestTypes">需要选中的单测类型</param>
        /// <param name="minCheckpoint">最小检查点</param>
        public void EnterFromStageReview(SceneType sceneType, WordLibrary[] characterDataset,
            string[] stageWord,
            AnswerQuestionType[] selectUnitTestTypes,
            int minCheckpoint,
            Action failCallback)
        {
            CurrentEnterType = EntranceType.阶段复习;
            SelectCharacterDatas = characterDataset;
            StageWord = stageWord;
            CurrentSceneType = sceneType;
            SelectUnitTestTypes = selectUnitTestTypes;
            MinCheckpoint = minCheckpoint;
            // TrainingProxy.hasEnterStage is set only once the scene has loaded, through the
            // success callback, so a failed load leaves it unchanged.
            EnterScene(() =>
            {
                AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME).hasEnterStage = true;
            }, failCallback);
        }

        /// <summary>
        /// AR字卡包
        /// </summary>
        /// <param name="sceneType"></param>
        /// <param name="words"></param>
        public void EnterFromAR(SceneType sceneType,string[] words, Action failCallback = null)
        {
            CurrentEnterType = EntranceType.AR字卡;
            SelectCharacterDatas = new WordLibrary[words.Length];

            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
           
            for (int i = 0; i < words.Length; i++)
            {
                SelectCharacterDatas[i] = tableDataProxy.GetWordData(words[i]);
            }
            
            CurrentSceneType = sceneType;
            EnterScene(null, failCallback);
        }
        
        /// <summary>
        /// Unlike the other entries, this passes the caller's successAction through to EnterScene.
        /// </summary>
        public void EnterFromConnectingcourse(SceneType sceneType, string[] words, Action successAction, Action failAction)
        {
            CurrentEnterType = EntranceType.幼小衔接;
            WordLibrary[] wordData = new WordLibrary[words.Length];
            CurrentSceneType = sceneType;

            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
           
            for (int i = 0; i < words.Length; i++)
            {
                wordData[i] = tableDataProxy.GetWordData(words[i]);
            }
            // The list is shuffled before the first 8 are taken, so each entry gets a random
            // subset. With fewer than 8 entries, all of them are taken.
            ListExtension.OutOfOrder(wordData);
            SelectCharacterDatas = new WordLibrary[Math.Min(8, wordData.Length)];
            for (int i = 0; i < SelectCharacterDatas.Length; i++)
            {
                SelectCharacterDatas[i] = wordData[i];
            }
            EnterScene(successAction, failAction);
        }
        
        /// <summary>
        /// Same lookup as EnterFromAR, but the 精灵岛推送 entrance makes EnterScene ask for the non-AR
        /// catalog path.
        /// </summary>
        public void EnterFromHomeland(SceneType sceneType,string[] words, Action failCallback = null)
        {
            CurrentEnterType = EntranceType.精灵岛推送;
            SelectCharacterDatas = new WordLibrary[words.Length];

            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
           
            for (int i = 0; i < words.Length; i++)
            {
                SelectCharacterDatas[i] = tableDataProxy.GetWordData(words[i]);
            }
            
            CurrentSceneType = sceneType;
            EnterScene(null, failCallback);
        }
        /// <summary>
        /// 进入场景
        /// </summary>
        private void EnterScene(Action successCallback = null, Action failCallback = null)
        {
            AssetUtilityProxy assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            // ConfigProxy is fetched under the name "CommonProxy" rather than a NAME constant.
            ConfigProxy configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);

            var words = new string[SelectCharacterDatas.Length];

            for (int i = 0; i < SelectCharacterDatas.Length; i++)
            {
                words[i] = SelectCharacterDatas[i].WORD;
            }

            var segmentNames = segmentProxy.GetWordSegmentName(words);
            segmentNames.AddRange(segmentProxy.GetUnitTestingCatalogPath(CurrentSceneType,
                CurrentEnterType.Equals(EntranceType.AR字卡)));
            assetUtilityProxy.LoadScene(configProxy.GetUnitTestScenePath(CurrentSceneType), segmentNames.ToArray(), ProjectID.Main, successCallback, failCallback);
        }
    }
}
