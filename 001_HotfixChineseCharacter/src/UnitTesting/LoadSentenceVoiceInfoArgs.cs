using Cysharp.Threading.Tasks;
using System.Threading;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载看句子
    /// </summary,>
    public class LoadSentenceVoiceInfoArgs
    {
        //拼音x轴偏移
        public float pinYinTextLength;
        //汉字x轴偏移
        public float charTextLength;
        //词语的显示文本
        public TextMeshProUGUI tmp;
        //请求中断标志
        public CancellationToken token;
        //请求任务
        public UniTask resTask;
        //句子背景的偏移
        public float resBgLengthOffset;
        //是否要拼音带颜色
        public bool isUsePinYinColor = true;
        //词语的句子
        public string resSentence;
        //词语的问题句子
        public string resQuestSentence;
        //词语的拼音
        public string resPinYin;
        //词组的音频
        public AudioClip resSentenceAudioClip;
    }
}
