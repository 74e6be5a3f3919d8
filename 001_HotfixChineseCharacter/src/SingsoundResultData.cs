/*
 * Plain data classes for a speech evaluation result: the reference text, a result with overall,
 * timing, precision, tone and pronunciation scores, and a list of per-character details each with
 * its own scores, duration and confidence values.
 */
using System;
using System.Collections.Generic;
namespace Hotfix.ChineseCharacter
{

    public class SingsoundResultData
    {
        public string refText;
        public SingsoundResultDataResult result;
    }
    [Serializable]
    public class SingsoundResultDataResult
    {
        public int overall;
        public int wavetime;
        public int precision;
        public int phn;
        public string res;

        public int rank;

        public int delaytime;
        public int systime;

        public int tone;
        public int pron;

        public List<SingsoundResultDataResultDetail> details;
    }

    [Serializable]
    public class SingsoundResultDataResultDetail
    {
        public int pron;
        public int dur;
        public string chn_char;
        public int phn;
        public List<int> confidence;
        public int overall;
        public int tone;
        public int tonescore;
    }
}
