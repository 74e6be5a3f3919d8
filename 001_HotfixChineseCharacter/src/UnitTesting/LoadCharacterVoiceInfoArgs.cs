using Cysharp.Threading.Tasks;
using System.Threading;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载汉字识图信息args
    /// </summary,>
    public class LoadCharacterVoiceInfoArgs
    {
        //词语的显示文本
        public TextMeshProUGUI termTmp;
        //请求中断标志
        public CancellationToken token;
        //请求任务
        public UniTask resTask;
        //词语的音频
        public AudioClip resWordAudioClip;
    }
}
