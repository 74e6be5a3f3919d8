/*
 * Question widget contract whose create and play steps are awaitable with cancellation, while
 * CloseQuestion returns UniTaskVoid and so cannot be awaited by callers.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public interface IQuestionWidget
    {
        UniTask CreateQuestion(CancellationToken token);
        UniTaskVoid CloseQuestion(CancellationToken token);
        GameObject GetGameObject();
        UniTask PlayQuestion(CancellationToken token);
        void OnAnswerError();
    }
}
