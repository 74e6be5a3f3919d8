/*
 * Pairs the string from column 0 (ORIWORD) with the string from column 1 (ReuseWord).
 * PropertyCount reports those two columns, and both values start as empty strings.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    /// <summary>
    /// 所用通用表结构
    /// </summary>
    public class ReuseInteractionConfig : BaseSheet
    {
        public string ORIWORD { get; private set; }= "";
        public string ReuseWord { get; private set; }= "";

        public override int PropertyCount()
        {
            return 2;
        }
        public override void SetValues(IReadOnlyList<string> values)
        {
            ORIWORD = Finder.ToString(values[0]);
            ReuseWord = Finder.ToString(values[1]);
        }
    }
}
