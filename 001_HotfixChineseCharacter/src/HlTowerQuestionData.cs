/*
 * Plain data for the tower game: a question type with its target words, and one word with its word
 * type.
 */
using UnityEngine;
using App.Main;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class HlTowerQuestionData
    {
        //题型
        public HlTowerQuestionType questionType;
        
        //目标字
        public string[] targetWords;
    }

    public class HlTowerWordData
    {
        //字
        public string word;
        //字类型
        public HlTowerWordType wordType;
    }
}
