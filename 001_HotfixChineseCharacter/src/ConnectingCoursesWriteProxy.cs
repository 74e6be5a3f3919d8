/*
 * Holds the state of one writing course: course id, a word list with a shared progress index,
 * stroke counts, textures and a learning-state counter. FinishCourseState moves the counter
 * through a two-step sequence and raises FINISH_COURSE_LEARN once at the end. The getters read
 * this state with fallbacks for empty lists or a counter past the end, and OnRegistered resets the
 * counters.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class ConnectingCoursesWriteProxy : BaseProxy
    {
        public const string NAME = "ConnectingCoursesWriteProxy";

        public int curCourseId; //当前的课程id
        public string curStrokes;
        public string curExampleCharacter;
        public string curWritingInteractionType;
        public string[] writeWordList; //组词的词汇列表
        public int writeIndex; //当前组词的词汇列表的进度
        public bool isFinishCourse; //当前课程是否已经学完
        public List<int> writeStrokesList = new();

        public Texture curTex;
        public Texture nextTex;
        public GameProxy gameProxy;
        public int curLearnState; //当前学习课程的状态 “听调拼起承转合学写组词用词写句造句”

        private readonly LearningState[] _courseLearningStates = new[]
        {
            LearningState.学,
            LearningState.写
        };

        public ConnectingCoursesWriteProxy() : base(NAME) { }

        //读取当前课程数据
        public ConnectingCoursesData GetCourseData() { return Finder.Get<ConnectingCoursesData>(curCourseId); }

        /// <summary> 学习完当前的状态 </summary>
        public void FinishCourseState()
        {
            if (isFinishCourse)
            {
                return;
            }

            // Example: from 0 (学) one call gives 1 (写); a second call gives 2, which equals the
            // array length, so the course is marked finished and the notice is sent; any later
            // call stops at the guard above.
            curLearnState++;
            if (curLearnState >= _courseLearningStates.Length)
            {
                isFinishCourse = true;
                SendNotification(ConnectingCoursesWriteCmds.FINISH_COURSE_LEARN);
            }
        }

        //获取当前的学习状态
        public LearningState GetCurLearningState()
        {
            if (curLearnState >= _courseLearningStates.Length)
            {
                // Past the end, the last state 写 is returned instead of indexing out of range.
                return _courseLearningStates[^1];
            }

            return _courseLearningStates[curLearnState];
        }

        //获取当前的示范文字
        public string GetCurExampleCharacter()
        {
            if (writeWordList.Length == 0)
            {
                return "人";
            }

            return writeWordList[writeIndex];
        }

        public int GetCurStrokeCount()
        {
            if (writeStrokesList.Count <= 0)
            {
                return 1;
            }

            // Indexed by writeIndex like writeWordList, so the two lists are read in parallel.
            return writeStrokesList[writeIndex];
        }

        protected override void OnRegistered()
        {
            gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            writeIndex = 0;
            curLearnState = 0;
        }

        protected override void OnRemoved() { }
    }
}
