/*
 * Holds a lookup of PremiumBgmInfo entries for this interaction's background tracks, which the
 * constructor fills once. Each key is the lower-case form of the first PremiumBgmInfo argument;
 * "bgmHZJQ05001" is stored under "bgmhzjq05001".
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class PremiumBgmAudio_001
    {
        /// <summary>
        /// Public and already filled when the constructor returns; callers read it by the
        /// lower-case key.
        /// </summary>
        public Dictionary<string, PremiumBgmInfo> bgmItemInfoDic = new Dictionary<string, PremiumBgmInfo>();

        public PremiumBgmAudio_001()
        {
            SetBgmAudioInfo();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so calling this public
        /// method again on the same instance throws on its first entry.
        /// </summary>
        public void SetBgmAudioInfo()
        {
            PremiumBgmInfo bgmItem = null;
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05001", "1", "1", 2, 1);
            bgmItemInfoDic.Add("bgmhzjq05001", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05002", "1", "1", 2, 1);
            bgmItemInfoDic.Add("bgmhzjq05002", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05003", "1", "1", 2, 1);
            bgmItemInfoDic.Add("bgmhzjq05003", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05004", "1", "1", 2, 1);
            bgmItemInfoDic.Add("bgmhzjq05004", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05005", "1", "1", 2, 1);
            bgmItemInfoDic.Add("bgmhzjq05005", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05006", "1", "1", 2, 1);
            bgmItemInfoDic.Add("bgmhzjq05006", bgmItem);

            bgmItem = new PremiumBgmInfo("bgmHZJQ05010", "1", "3", 2, 1);
            bgmItemInfoDic.Add("bgmhzjq05010", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05008", "1", "1", 2, 1);
            bgmItemInfoDic.Add("bgmhzjq05008", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05009", "1", "3", 2, 1);
            bgmItemInfoDic.Add("bgmhzjq05009", bgmItem);

            // The entries passing "2-0.5" and -1 are the four whose file names the proxy assigns
            // to its game prefabs (05011, 05012, 05013, 05016). The other entries match the
            // timeline tracks.
            bgmItem = new PremiumBgmInfo("bgmHZJQ05011", "1", "2-0.5", 1, -1);
            bgmItemInfoDic.Add("bgmhzjq05011", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05012", "1", "2-0.5", 1, -1);
            bgmItemInfoDic.Add("bgmhzjq05012", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05013", "1", "2-0.5", 1, -1);
            bgmItemInfoDic.Add("bgmhzjq05013", bgmItem);
            
            bgmItem = new PremiumBgmInfo("bgmHZJQ05016", "1", "2-0.5", 2, -1);
            bgmItemInfoDic.Add("bgmhzjq05016", bgmItem);
        }
    }
}
