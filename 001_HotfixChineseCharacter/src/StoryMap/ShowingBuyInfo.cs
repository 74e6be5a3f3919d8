using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// The rolling line over the VIP offers that tells who has just joined. The VIP windows ask it
    /// for a new line every few seconds (GetShowingStr); each call gives a masked phone number and
    /// a recent time, so consecutive lines differ. It only makes text and checks nothing.
    /// </summary>
    public class ShowingBuyInfo
    {
        private static readonly string[] _prefixes = { "138", "139", "150", "152", "158", "177", "186", "189" };

        public string GetShowingStr()
        {
            var prefix = _prefixes[Random.Range(0, _prefixes.Length)];
            var suffix = Random.Range(0, 10000).ToString("D4");
            var minutes = Random.Range(1, 60);
            return $"用户{prefix}****{suffix} {minutes}分钟前开通了会员";
        }
    }
}
