/*
 * Payload classes sent with driving notifications. The sender builds one, the handler fills in a
 * result task, and the sender awaits that task to know when the handler is done.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class PlayCorrectEffectArgs
    {
        public int optionIndex;
        public UniTask resTask;
    }

    public class PlayErrorEffectArgs
    {
        public int optionIndex;
        public UniTask resTask;
    }

    public class PlayFlashArgs
    {
        public float duration = 2;
        public bool needClose = true;
        /// <summary>
        /// The default is a one-frame delay, created when each args object is constructed.
        /// </summary>
        public UniTask waitTask = UniTask.DelayFrame(1);
        public Action onStartFadeOut;
        public CancellationToken token;

        public bool onlyClose;
        public UniTask resFlashTask;
    }

    public class SceneReadyArgs
    {
        /// <summary>
        /// A completed task by default, so awaiting it returns at once unless a handler replaces
        /// it.
        /// </summary>
        public UniTask afterReadyTask = UniTask.CompletedTask;
        public CancellationToken token;
    }

    public class ShowCurrentQuestionUIArgs
    {
        public float delayShowUISeconds;
        public UniTask resTask;
    }
}
