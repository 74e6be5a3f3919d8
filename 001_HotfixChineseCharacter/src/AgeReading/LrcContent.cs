/*
 * Parses timed lyric lines of the form [mm:ss.xx]words and gives each line a duration. LrcData
 * builds one LrcContent per non-empty line. It keeps the ones that have words and treats a line
 * without words as the end marker. Each kept line's length is the gap to the next line's start;
 * the last line runs to the end marker. GetEndTime returns the latest start-plus-length.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using App.Main;

namespace Hotfix.ChineseCharacter.AgeReading {
  
     
    public class LrcData {
        public List<LrcContent> contents;

        public LrcData(string[] textArr) {
            contents = new List<LrcContent>();
            if (textArr==null) {
                return;
            }

            var endLength = 0f;
            for (int i = 0; i < textArr.Length; i++) {
                if (!string.IsNullOrEmpty(textArr[i])) {
                    var content = new LrcContent(textArr[i]);
                    if (content.words.IsNullOrEmpty()) {
                        // The last word-less line wins. If there is none, endLength stays 0, the
                        // last entry's negative length is ignored, and its audioLength stays 0.
                        endLength = content.time;
                    } else {
                        contents.Add(content);
                    }
                }
            }
            
            var len = contents.Count;
            // For example, starts of 0 and 3.5 with an end marker at 7 give lengths 3.5 and 3.5.
            for (int i = 0; i < contents.Count; i++) {
                if (i < len - 1) {
                    contents[i].SetAudioLength(contents[i + 1].time - contents[i].time);
                } else {
                    contents[i].SetAudioLength(endLength - contents[i].time);
                }
            }
        }
        public float GetEndTime() {
            var maxT = 0f;
            for (int i = contents.Count-1; i>=0; i--) {
                if (contents[i].GetEndTime()>maxT) {
                    maxT=contents[i].GetEndTime();
                }                
            }
            return maxT;
        }
    }
    

    public class LrcContent {
        //当前歌词开始的时间
        public float time;
        //当前歌词
        public string words;
        //当前歌词播放的时的长度
        public float audioLength;

        public LrcContent(string text) {
            try {
                var arrAll = text.Split("]");
                if (arrAll.Length<1) {
                    return;                    
                }
                if (arrAll.Length==2) {
                    words = arrAll[1];
                }
                            
                // For example, "[01:02.5]hi" splits into "[01:02.5" and "hi", then into "01" and
                // "02.5", giving 62.5 seconds. A line with a second "]" splits into more than two
                // parts and leaves words null. A parse error is logged, and fields keep whatever
                // was already set.
                var arr = arrAll[0].Replace("[","").Split(":");
                if (arr.Length == 2) {
                    var min = float.Parse(arr[0]);
                    var sec = float.Parse(arr[1], CultureInfo.InvariantCulture);
                    time = min * 60 + sec;
                } else {
                    time = 0;
                }
            } catch (Exception e) {
                XPI.Log.Exception(e);
            }
        }
        public void SetAudioLength(float len) {
            // Negative gaps from out-of-order times are dropped, leaving the previous length,
            // which starts at 0.
            if (len<0) {
                return;
            }
            audioLength = len;
        }

        public float GetEndTime() {
            return time + audioLength;
        }
    }
}
