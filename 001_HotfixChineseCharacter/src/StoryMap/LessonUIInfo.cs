/*
 * Builds one lesson's display state: task and word data from the storage proxy, the lesson's words
 * from the table proxy, and three finish flags. Skip records from the common storage proxy can
 * count as finished. The proxies are fetched when the object is built, so they must already be
 * registered. Every property stays unset until SetBaseInfo runs.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class LessonUIInfo
    {
        private StorageLessonTaskDataProxy _lessonTaskDataProxy;//任务数据
        private TableDataProxy _tableDataProxy;// 表格数据
        private StorageCommonDataProxy _storageCommonDataProxy;//跳过课程数据
        /// <summary>
        /// 课程单词
        /// </summary>
        public List<string> CourseWords { get; private set; }
        /// <summary>
        /// 课程序号
        /// </summary>
        public int CourseIndex { get; private  set; }
        public LessonTaskData Data { get; private  set; }

        public float clickTime;
        public List<LessonWordData> WordDatas { get; private set; }
        
        /// <summary>
        /// 任务是否完成
        /// </summary>
        public bool IsFinish { get; private set; }
        /// <summary>
        /// 是否完成单词学习
        /// </summary>
        public bool IsFinishWord{ get; private set; }
        /// <summary>
        /// 是否完成游戏
        /// </summary>
        public bool IsFinishGame{ get; private set; }

        public LessonUIInfo()
        {
            _lessonTaskDataProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME);
            _storageCommonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
        }

    
        /// <summary>
        /// Finish flags are reset on each call and then set from this lesson's tasks, so
        /// a reused instance does not carry over state.
        /// </summary>
        public void SetBaseInfo(int lesson)
        {
            var data = _lessonTaskDataProxy.GetTaskData(lesson, true);
            Log.Info("课程数据"+data.SerializeString(),Color.green);
            // The index comes from the returned data's lessonID, not from the argument, and all
            // later lookups use it.
            CourseIndex = data.lessonID;
            //Task
            Data = data;
            
            //task单词数据
            WordDatas = _lessonTaskDataProxy.GetLessonWordData(lesson);
            IsFinish = data.IsFinish();
            IsFinishWord = false;
            IsFinishGame = false;
            // If several tasks share a type the last one decides, and a lesson with no task of a
            // type leaves that flag false.
            for (int i = 0; i < data.tasks.Count; i++)
            {
                if (data.tasks[i].type == DailyTaskType.新字学习)
                    IsFinishWord = data.tasks[i].IsFinish();
                
                else if (data.tasks[i].type == DailyTaskType.新字巩固)
                    IsFinishGame = data.tasks[i].IsFinish();
            }

            // A skipped lesson counts as word study done, but game completion has no such
            // fallback.
            if (IsFinishWord == false)
            {
                IsFinishWord = _storageCommonDataProxy.IsSkipCourse(CourseIndex);
            }
            
            //课程单词
            CourseWords ??= new();
            // The same list instance is cleared and refilled, so a caller holding CourseWords sees
            // the new lesson's words.
            CourseWords.Clear();
            CourseWords.AddRange(_tableDataProxy.GetLessonWords(CourseIndex));
            
            //仅服务器数据更新单词完成
            if (IsFinishWord == false)
            {
                // Assume done, then any word with neither word data nor a skip record clears it;
                // e.g. words A and B where only A has data gives false, and an empty word list
                // stays true.
                IsFinishWord = true;
                foreach (var t in CourseWords)
                {
                    //Task数据未完成：callback数据未完成 && skip课程记录表未找到跳过对应单词
                    if (_lessonTaskDataProxy.GetWordData(t) == null && !_storageCommonDataProxy.IsSkipWord(t))
                    {
                        IsFinishWord = false;
                        break;
                    }
                }
            }

        }
    }
}
