/*
 * Holds settlement state in plain public fields. The proxy keeps a word list and a percentage, and
 * SettlementData carries one result's counts, words with per-word correctness, flower totals,
 * share type and show type.
 */
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class SettlementProxy : BaseProxy
    {
        public new const string NAME = "SettlementProxy";

        public string[] words;
        public int percentage;

        public SettlementProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }

    public class SettlementData
    {
        public int rightCount;
        public int sum;
        public string[] words;
        public bool[] isRights;
        public int flowerSum;
        public int oriFlowers;
        public ShareType shareType;
        public int showType;
    }
}
