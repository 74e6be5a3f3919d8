// Stand-in for UniTask's DOTween support: tweens bound to a cancellation token and awaited.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using DG.Tweening;

namespace Cysharp.Threading.Tasks
{
    public static class DOTweenAsyncExtensions
    {
        static readonly ConditionalWeakTable<Tween, StrongBox<CancellationToken>> _tokens = new ConditionalWeakTable<Tween, StrongBox<CancellationToken>>();

        /// <summary>Kills the tween when token is cancelled (at once if it already is); awaiting it then throws OperationCanceledException.</summary>
        public static T SetToken<T>(this T tween, CancellationToken token) where T : Tween
        {
            if (tween == null)
            {
                return null;
            }
            _tokens.Remove(tween);
            _tokens.Add(tween, new StrongBox<CancellationToken>(token));
            if (token.IsCancellationRequested)
            {
                tween.Kill();
            }
            else if (token.CanBeCanceled)
            {
                token.Register(() => PlayerLoopHelper.RunOnMainThread(() => tween.Kill()));
            }
            return tween;
        }

        /// <summary>Completes when the tween completes or is killed, checked each frame.</summary>
        public static TweenAwaiter GetAwaiter(this Tween tween) => new TweenAwaiter(tween, false);

        /// <summary>As GetAwaiter; with suppressCancellationThrow a kill by the tween's token does not throw either.</summary>
        public static TweenAwaiter GetAwaiter(this Tween tween, bool suppressCancellationThrow) => new TweenAwaiter(tween, suppressCancellationThrow);

        static bool IsDone(Tween tween) => tween == null || !tween.IsActive() || tween.ElapsedPercentage(true) >= 1f;

        /// <summary>Is its own awaitable, so both `await tween` and `await tween.GetAwaiter()` work.</summary>
        public readonly struct TweenAwaiter : ICriticalNotifyCompletion
        {
            readonly Tween _tween;
            readonly bool _suppressCancellationThrow;

            public TweenAwaiter(Tween tween, bool suppressCancellationThrow)
            {
                _tween = tween;
                _suppressCancellationThrow = suppressCancellationThrow;
            }

            public TweenAwaiter GetAwaiter() => this;

            public bool IsCompleted => IsDone(_tween);

            public void GetResult()
            {
                if (!_suppressCancellationThrow && _tween != null && _tokens.TryGetValue(_tween, out var token) && token.Value.IsCancellationRequested)
                {
                    throw new OperationCanceledException(token.Value);
                }
            }

            public void OnCompleted(Action continuation) => UnsafeOnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation)
            {
                var tween = _tween;
                UniTask.WaitOnLoop(() => IsDone(tween), false, PlayerLoopTiming.Update, default).GetAwaiter().UnsafeOnCompleted(continuation);
            }
        }
    }
}
