/*
 * Holds per-child progress records parsed from server JSON: a daily task's finished flag and
 * exercise count, a lesson's flower count, and a word's flower and exercise counts. Each type
 * fills itself from a BBJsonObject by reading fixed keys. Its setters only ever raise a value, so
 * merging a local and a server copy keeps the larger count and never clears a finished flag.
 */
using Babybus.Uno;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class KidTaskInfo : IServerResult
    {
        public DailyTaskType type;
        public int isFinished;
        public int freq;

        public KidTaskInfo() { }

        public KidTaskInfo(DailyTaskType type)
        {
            this.type = type;
            this.freq = 0;
            this.isFinished = 0;
        }

        public KidTaskInfo(DailyTaskType type, bool isFinish,int freq)
        {
            this.type = type;
            this.freq = freq;
            // isFinished is stored as an int, 1 for finished and 0 otherwise, matching the field
            // that Format reads from JSON.
            this.isFinished = isFinish ? 1 : 0;
        }
        
        public KidTaskInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);    
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            if(jsonObject == null) return;
            var data = jsonObject.AsDictionary();
            type = (DailyTaskType)data["type"].AsInt();
            freq = data["freq"].AsInt();
            isFinished = data["isFinished"].AsInt();
            
        }

        public bool IsFinish()
        {
            return isFinished == 1;
        }

        /// <summary>
        /// Only moves from unfinished to finished. With isFinished 0, SetFinish(true) sets 1 and
        /// returns true, and any later call, including SetFinish(false), changes nothing and
        /// returns false.
        /// </summary>
        public bool SetFinish(bool isFinish)
        {
            if (isFinished == 0 && isFinish)
            {
                isFinished = isFinish ? 1 : 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raises freq only when count is larger and reports whether it changed; equal or smaller
        /// counts are ignored.
        /// </summary>
        public bool SetExerciseCount(int count)
        {
            if (count > freq)
            {
                freq = count;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置值
        /// </summary>
        /// <param name="info"></param>
        /// <returns>true:不需要保存  false:需要保存</returns>
        public bool SetValue(KidTaskInfo info)
        {
            // Merges info into this record through the raise-only setters, then checks whether
            // this record now matches info. Example: local freq 5 with info freq 3 leaves freq at
            // 5, so the records differ and false is returned; info freq 7 lifts freq to 7 and,
            // with the same finished state, true is returned.
            SetFinish(info.IsFinish());
            SetExerciseCount(info.freq);
            if (IsFinish() == info.IsFinish() && freq == info.freq)
            {
                return true;
            }
            return false;
        }
    }

    public class LessonTestData : IServerResult
    {
        /// <summary>
        /// 课时ID
        /// </summary>
        public int lessonID;
        /// <summary>
        /// 鲜花
        /// </summary>
        public int flower;
        public LessonTestData() { }

        public LessonTestData(int lesson, int flower)
        {
            this.lessonID = lesson;
            this.flower = flower;
        }
        
        public LessonTestData(BBJsonObject jsonObject)
        {
            Format(jsonObject);    
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            if(jsonObject == null) return;
            var data = jsonObject.AsDictionary();
            lessonID = data["lessonID"].AsInt();
            flower = data["flower"].AsInt();
        }

        public bool SetFlower(int num)
        {
            // Keeps the higher flower count: returns true only when num exceeds the current value
            // and replaces it.
            if (num > flower)
            {
                flower = num;
                return true;
            }
            return false;
        }
    }

    public class LessonWordData : IServerResult
    {
        /// <summary>
        /// 生字
        /// </summary>
        public string word;
        /// <summary>
        /// 小红花
        /// </summary>
        public int flower;

        /// <summary>
        /// 总学习次数
        /// </summary>
        public int freq;
        
        public LessonWordData() { }

        public LessonWordData(string word, int flower,int exerciseCount)
        {
            this.word = word;
            // Negative flower counts are clamped to 0; the exercise count is taken as given.
            this.flower = flower < 0 ?0:flower;
            freq = exerciseCount;
        }

        public LessonWordData(BBJsonObject jsonObject)
        {
            Format(jsonObject);    
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            var data = jsonObject.AsDictionary();
            word = data["word"].AsString();
            flower = data["flower"].AsInt();
            freq = data["freq"].AsInt();
        }
        
        public bool SetFlower(int num)
        {
            if (num > flower)
            {
                flower = num;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 拓展次数,只能增加，不能减少
        /// </summary>
        /// <param name="count"></param>
        public bool SetExerciseCount(int count)
        {
            if (count > freq)
            {
                freq = count;
                return true;
            }
            return false;
        }
    }
}
