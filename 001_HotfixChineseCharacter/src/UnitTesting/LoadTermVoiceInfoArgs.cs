using Cysharp.Threading.Tasks;
using System.Threading;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载词语识句信息args
    /// </summary,>
    public class LoadTermVoiceInfoArgs
    {
        //词语的显示文本
        public TextMeshProUGUI termTmp;
        //请求中断标志
        public CancellationToken token;
        //目标文本
        public string resTerm;
        //请求任务
        public UniTask resTask;
        //加载的词语句子音频
        public AudioClip resTermAudioClip;
        //加载的词语读音音频
        public AudioClip resWordAudioClip;
    }
}
