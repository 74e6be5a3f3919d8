/*
 * Options view contract: async Show and Hide, a bubble list, an awaitable and cancellable error
 * effect, and a void correct effect, with each effect taking a clicked index.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using XPI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public interface IOptions
    {
        UniTask Show();
        UniTask Hide();
        List<OptionBubble> GetAllOptionBubbles();
        UniTask PlayWordErrorEffect(int clickOptionIndex, CancellationToken token);
        void PlayWordCorrectEffect(int clickOptionIndex);
    }
}
