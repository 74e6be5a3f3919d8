using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载汉字识图信息args
    /// </summary,>
    public class LoadCharacterImageInfoArgs
    {
        //请求中断标志
        public CancellationToken token;
        //请求任务
        public UniTask resTask;
        //词语的图像
        public Texture resTexture;
        //词语的音频
        public AudioClip resWordAudioClip;
    }
}
