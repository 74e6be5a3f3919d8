/*
 * Holds the list of learned words and a hasSet flag, loaded from JSON or merged from another list.
 * UpdateWord adds words to this list and also records each word it adds in a separate temp list
 * that the caller passes by ref.
 */
using System.Collections.Generic;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class LearnedWordList : IServerResult
    {
        public List<string> words; //已学习的生字
        public bool hasSet; //已学过生存字之后，哪怕清空了数据也不能播放第一次光效了

        public LearnedWordList()
        {
            hasSet = false;
            words = new List<string>();
        }

        public LearnedWordList(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            hasSet = dic["hasSet"].AsBool();
            words = ConvertList(dic["words"].AsList<string>());
        }

        /// <summary>
        /// Copies the JSON list into a new List&lt;string&gt;, so the field is a mutable List
        /// rather than the returned IList.
        /// </summary>
        List<string> ConvertList(IList<string> list)
        {
            List<string> outList = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                outList.Add(list[i]);
            }
            return outList;
        }

        public void UpdateWord(LearnedWordList data, ref LearnedWordList temp)
        {
            if (!hasSet && data.hasSet)
            {
                hasSet = true;
            }
            if (words.Count == 0)
            {
                //服务器没数据
                if (data.words?.Count > 0)
                {
                    // words now refers to the same list object as data.words, while temp gets its
                    // own copy.
                    words = data.words;
                    temp.words = new List<string>(data.words);
                }
            }
            else
            {
                // Otherwise, each incoming word not already present is appended to both lists, so
                // duplicates are skipped. For example, words {A,B} and data {B,C} add only C.
                int dataLength = data.words.Count;
                for (int i = 0; i < dataLength; i++)
                {
                    if (!words.Contains(data.words[i]))
                    {
                        words.Add(data.words[i]);
                        temp.words.Add(data.words[i]);
                    }
                }
            }
        }
    }
}
