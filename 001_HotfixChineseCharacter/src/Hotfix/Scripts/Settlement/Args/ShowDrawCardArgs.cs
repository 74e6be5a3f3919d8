/*
 * Bundles a draw type, a completion callback and rightNum, which defaults to -1.
 */
using System;
namespace Hotfix.Scripts.Settlement.Args
{
    public class ShowDrawCardArgs
    {
        public ChineseCharacter.DrawCardType drawType;
        public Action drawFinishAction;
        public int rightNum = -1;
    }
}
