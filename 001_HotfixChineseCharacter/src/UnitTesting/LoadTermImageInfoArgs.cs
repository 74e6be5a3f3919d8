using Cysharp.Threading.Tasks;
using System.Threading;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载词语识图信息args
    /// </summary,>
    public class LoadTermImageInfoArgs
    {
        //词语的显示文本
        public TextMeshProUGUI termTmp;
        //请求中断标志
        public CancellationToken token;
        //题目
        public string resTerm;
        //请求任务
        public UniTask resTask;
        //词语的识图
        public Sprite resSprite;
        //词语的音频
        public AudioClip resTermAudioClip;
    }
}
