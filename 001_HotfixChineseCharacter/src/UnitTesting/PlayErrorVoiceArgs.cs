using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载词语识别信息args
    /// </summary,>
    public class PlayErrorVoiceArgs
    {
        //请求中断标志
        public CancellationToken token;
        //请求任务
        public UniTask resTask;
    }
}
