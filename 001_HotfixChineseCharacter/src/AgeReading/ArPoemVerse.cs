/*
 * Turns one poem record of parallel string arrays into playback data: a list of verses whose
 * characters each carry a pinyin syllable, and a list of timed lyric cues sorted by time.
 * ArPoemPlayData does all the work in its constructor, so its public lists are complete once it is
 * built. Pinyins and times for verse i are slash-separated strings at index i of their arrays.
 * Where an entry is missing, that verse's characters get empty pinyins or the verse gets no cues,
 * and nothing throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArPoemData
    {
        /// <summary>
        /// Every array defaults to empty, so the Length checks in SetPlayData need no null guard
        /// unless a field is later set to null.
        /// </summary>
        public string title = "";
        public string[] titlePinyins = Array.Empty<string>();
        public string translation = "";
        public string dynasty = "";
        public string[] dynastyPinyins = Array.Empty<string>();
        public string author = "";
        public string[] authorPinyins = Array.Empty<string>();
        public string[] verses = Array.Empty<string>();
        public string[] versePinyins = Array.Empty<string>();
        public string[] verseTimes = Array.Empty<string>();
    }

    public class ArPoemPlayData
    {
        public System.Collections.Generic.List<ArPoemVerse> verses;
        public List<ArPoemLyric> lyrics;

        public ArPoemPlayData(ArPoemData poemData)
        {
            verses = new List<ArPoemVerse>();
            lyrics = new List<ArPoemLyric>();
            SetPlayData(poemData);
        }
        /// <summary>
        /// 根据serverpoemdata设置播放数据
        /// </summary>
        /// <param name="data"></param>
        private void SetPlayData(ArPoemData data)
        {
            //设置当前播放的诗词数据
            Regex regex = new Regex(@"[，。；？~ ！：‘“ ”’【 】（ ）…]");
            for (int i = 0; i < data.verses.Length; i++)
            {
                ArPoemVerse playVerse = new ArPoemVerse();
                playVerse.verse = data.verses[i];
                playVerse.versePoemWords = new System.Collections.Generic.List<ArPoemWord>(); //新建当前句子的字词读音数据
                // If no pinyin entry exists for this verse, the array is empty and every character
                // gets "". For example, "床前明月光，" with "chuáng/qián/míng/yuè/guāng" gives five
                // syllables, and the comma gets "".
                string[] pyArray = data.versePinyins.Length > i ? data.versePinyins[i].Split('/') : new string[]{};
                int pyIndex = 0; //拼音下标
                for (int j = 0; j < playVerse.verse.Length; j++)
                {
                    //当前的字词附带读音数据添加到诗句的数据中去
                    var playVersePoemWord = new ArPoemWord
                    {
                        word = playVerse.verse[j].ToString()
                    };
                    // Characters matched by the punctuation regex do not use up a syllable, so
                    // syllables line up only with the non-punctuation characters in order. Extra
                    // characters beyond the syllable count get "".
                    if (!regex.IsMatch(playVerse.verse[j].ToString()))
                    {
                        if (pyIndex < pyArray.Length)
                        {
                            playVersePoemWord.pinyin = pyArray[pyIndex]; //将当前的字做匹配
                            pyIndex++; //调取index的下一位拼音
                        }
                        else
                        {
                            //防止下标越界 把所有的标点符号设置为空
                            playVersePoemWord.pinyin = "";
                        }
                    }
                    else
                    {
                        //处理所有的标点符号
                        playVersePoemWord.pinyin = "";
                    }
                    playVerse.versePoemWords.Add(playVersePoemWord);
                }
                verses.Add(playVerse);
                //设置播放中用于检测的字词音调
                if (data.verseTimes.Length > i)
                {
                    // A verse may have several cue times, and each becomes its own lyric with the
                    // same verseIndex. After all verses are processed, the whole list is sorted by
                    // time, so cues from different verses interleave. Parsing uses the invariant
                    // culture, so "1.5" reads the same in every locale. A malformed number throws
                    // and aborts the constructor.
                    var stringArray = data.verseTimes[i].Split('/');
                    for (int j = 0; j < stringArray.Length; j++)
                    {
                        var playLrc = new ArPoemLyric
                        {
                            verse = data.verses[i],
                            verseIndex = i,
                            time = Convert.ToSingle(stringArray[j], CultureInfo.InvariantCulture)
                        };
                        lyrics.Add(playLrc);
                    }
                }
            }
            //归档所有的读音字词数据
            lyrics.Sort((p1, p2) => p1.time.CompareTo(p2.time));
        }
    }

    /// <summary>
    /// 诗词正在播放的句子
    /// </summary>
    public class ArPoemVerse
    {
        public string verse;

        public List<ArPoemWord> versePoemWords;
    }

    /// <summary>
    /// 诗词播放控制信息
    /// </summary>
    public class ArPoemLyric
    {
        public float time;
        public string verse;
        /// <summary>
        /// Index into ArPoemPlayData.verses for the verse this cue belongs to.
        /// </summary>
        public int verseIndex;
    }
}
