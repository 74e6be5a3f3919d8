/*
 * Builds a fixed table of background-music entries, filled once by the constructor and keyed by
 * the lower-case form of each entry's first argument. The step 002 block reads the table through
 * bgmItemInfoDic.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{

using System.Collections.Generic;

public class PremiumBgmAudio_002 {
	public Dictionary<string, PremiumBgmInfo> bgmItemInfoDic = new();

	public PremiumBgmAudio_002() {
		SetBgmAudioInfo();
	}

	/// 设置背景音乐的信息
	public void SetBgmAudioInfo() {
		// Dictionary.Add throws ArgumentException on a key that is already present, so a second
		// call on the same instance fails at the first entry. Any new entry needs a key not yet
		// used.
		PremiumBgmInfo itemAudio = null;

		itemAudio = new PremiumBgmInfo("bgmHZJQ04002", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04002", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04003", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04003", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04004", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04004", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04001", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04001", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04005", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04005", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04006", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04006", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04007", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04007", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04008", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04008", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04009", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04009", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04010", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04010", itemAudio);

		itemAudio = new PremiumBgmInfo("bgmHZJQ04011", "1", "2-0.5", 1, 1);
		bgmItemInfoDic.Add("bgmhzjq04011", itemAudio);

		// Unlike the eleven entries above, this one passes -1 as its last argument.
		itemAudio = new PremiumBgmInfo("bgmHZJQ05014", "1", "2-0.5", 1, -1);
		bgmItemInfoDic.Add("bgmhzjq05014", itemAudio);
	}
}
}
