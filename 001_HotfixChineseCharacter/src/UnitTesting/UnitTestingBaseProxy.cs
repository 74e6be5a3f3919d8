/*
 * Holds the state of one unit test that the term-loading commands and other callers share. This
 * state covers the question type, four option words with the correct index, counters, cameras and
 * the latest term audio. Init must run first, because it caches the UnitTestingProxy that
 * LoadNextAnswerInfo and the reward checks read. Init also loads the first question's answer. The
 * reward checks combine the entry type, the first-entry flag and whether a required wardrobe tool
 * is still locked.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingBaseProxy : BaseProxy
    {
        public new const string NAME = "UnitTestingBaseProxy";

        public AnswerQuestionType AnswerQuestionType { get; private set; }

        /// <summary>
        /// This is the index of the current word in CurrentOptionWords. It keeps its old value when
        /// no option matches or the question type skips options.
        /// </summary>
        public int correctIndex;

        public string[] CurrentOptionWords { get; private set; }

        public int remainQuestionCount;

        public int continuousCorrectCounter = 0;

        public ISObject refSObject;

        public Camera mainCamera;

        public bool isAR;

        UnitTestingProxy _unitTestingProxy;

        public bool isFirstEnterUnitTest;

        public AudioClip wordAudioClip;

        public readonly string isTestAwardKey = "测试有奖励物";

        public UnitTestingBaseProxy() : base(NAME)
        { }

        protected override void OnRegistered()
        { }

        public void Init()
        {
            _unitTestingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME);
            remainQuestionCount = _unitTestingProxy.TestCount;
            LoadNextAnswerInfo(); // 刚进来先存好第一个提问的答案
        }

        public void LoadNextAnswerInfo()
        {
            AnswerQuestionType = _unitTestingProxy.GetCurrentQuestionTypes();
            // For these two types, CurrentOptionWords and correctIndex still hold the previous
            // question's values.
            if (AnswerQuestionType == AnswerQuestionType.听音辫字判断 || AnswerQuestionType == AnswerQuestionType.NULL) // 听音辨字题不需要再显示4个选项
            {
                return;
            }
            // 获取当前选项文字
            CurrentOptionWords = _unitTestingProxy.GetCurrentOptionWords(4);
            // 花式找到当前文字对应的下标为正确下标
            for (int i = 0; i < CurrentOptionWords.Length; i++)
            {
                if (CurrentOptionWords[i] == _unitTestingProxy.GetCurrentWord()) // 当前对应与所选形近字
                {
                    correctIndex = i;
                    break;
                }
            }
        }

        public bool IsDrawCard()
        {
            // 如果是调试模式，判断是否需要出奖
            if (XPI.Sys.Info.IsDebugBuild && !AppCore.TempData.GetBool(isTestAwardKey, true))
            {
                return false;
            }
            // 测试间入口是大地图的、衣柜道具未解锁、且第一次进入测试间、或者测试间入口是精灵岛的必定出奖
            if (_unitTestingProxy.EntranceType == EntranceType.大地图 && IsHlWardrobeLockTools() && isFirstEnterUnitTest || _unitTestingProxy.EntranceType == EntranceType.精灵岛推送)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// These are the same checks as IsDrawCard without the 精灵岛推送 branch.
        /// </summary>
        public bool IsUnitTesting()
        {
            if (XPI.Sys.Info.IsDebugBuild && !AppCore.TempData.GetBool(isTestAwardKey, true))
            {
                return false;
            }
            // 测试间入口是大地图的、衣柜道具未解锁、且第一次进入测试间
            if (_unitTestingProxy.EntranceType == EntranceType.大地图 && IsHlWardrobeLockTools() && isFirstEnterUnitTest)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public Vector3 WordToUIPosition(Vector3 wordPos)
        {
            wordPos = mainCamera.WorldToScreenPoint(wordPos);
            // Fixing z at 1 puts the point one unit in front of the UI camera, and mainCamera must
            // be assigned before this is called.
            wordPos.z = 1f;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }

        /// <summary>
        /// 衣柜道具是否还没解锁
        /// </summary>
        private bool IsHlWardrobeLockTools()
        {
            var sheetDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            var drawWardrobeTools = sheetDataProxy.GetHlNeedDrawWardrobeTool();
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            var unlockWardrobes = gameProxy.HlGetUnlockTools(HlToolType.衣柜道具, true);
            // Returns true once any required tool is missing from the unlocked set; an empty
            // required list gives false.
            for (int i = 0; i < drawWardrobeTools.Count; i++)
            {
                if (!unlockWardrobes.Contains(drawWardrobeTools[i]))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnRemoved()
        {
            refSObject?.Dispose();
        }
    }
}
