/*
 * Declares the audio keys of the 0x4ee4 interaction in the partial class z_0x4ee4_seg: five sound
 * paths and three voice paths as const strings. Each group is followed by an all array that
 * repeats its values in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4ee4_seg
    {
		public  static class audio
		{
			/// <summary>
			/// Sound keys use the sfxcgxzling prefix. sfxcgxzling14101 and sfxcgxzling14102 share
			/// one summary label but are separate files, so callers choose by constant name.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// 音效全过关@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/audio/sound/sfxcgxzling14101.ogg
				/// </summary>
				public const string sfxcgxzling14101_ogg = "z_0x4ee4.seg/audio/sound/sfxcgxzling14101.ogg";
	
				/// <summary>
				/// 音效全过关@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/audio/sound/sfxcgxzling14102.ogg
				/// </summary>
				public const string sfxcgxzling14102_ogg = "z_0x4ee4.seg/audio/sound/sfxcgxzling14102.ogg";
	
				/// <summary>
				/// sfxcgxzling14103@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/audio/sound/sfxcgxzling14103.ogg
				/// </summary>
				public const string sfxcgxzling14103_ogg = "z_0x4ee4.seg/audio/sound/sfxcgxzling14103.ogg";
	
				/// <summary>
				/// sfxcgxzling14104@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/audio/sound/sfxcgxzling14104.ogg
				/// </summary>
				public const string sfxcgxzling14104_ogg = "z_0x4ee4.seg/audio/sound/sfxcgxzling14104.ogg";
	
				/// <summary>
				/// sfxcgxzling14105@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/audio/sound/sfxcgxzling14105.ogg
				/// </summary>
				public const string sfxcgxzling14105_ogg = "z_0x4ee4.seg/audio/sound/sfxcgxzling14105.ogg";

				/// <summary>
				/// Five entries, 14101 to 14105 in order, so the index equals the file number minus
				/// 14101; sfxcgxzling14104, for example, is at index 3.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4ee4.seg/audio/sound/sfxcgxzling14101.ogg", "z_0x4ee4.seg/audio/sound/sfxcgxzling14102.ogg", "z_0x4ee4.seg/audio/sound/sfxcgxzling14103.ogg", "z_0x4ee4.seg/audio/sound/sfxcgxzling14104.ogg", "z_0x4ee4.seg/audio/sound/sfxcgxzling14105.ogg" };
			}
			/// <summary>
			/// Voice keys use the vxzling prefix under the segment's audio/voice folder.
			/// </summary>
			public static class voice
			{
				/// <summary>
				/// 声效稽考———“稽”字在这本书里。@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/audio/voice/vxzling001.ogg
				/// </summary>
				public const string vxzling001_ogg = "z_0x4ee4.seg/audio/voice/vxzling001.ogg";
	
				/// <summary>
				/// 声效“稽”字部首是“秃秃秃禾”，它有1画。@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/audio/voice/vxzling002.ogg
				/// </summary>
				public const string vxzling002_ogg = "z_0x4ee4.seg/audio/voice/vxzling002.ogg";
	
				/// <summary>
				/// 声效“稽”字一共有14画。@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/audio/voice/vxzling003.ogg
				/// </summary>
				public const string vxzling003_ogg = "z_0x4ee4.seg/audio/voice/vxzling003.ogg";

				/// <summary>
				/// Three entries, vxzling001 to vxzling003; the type initializer of voice builds
				/// the shared array once.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4ee4.seg/audio/voice/vxzling001.ogg", "z_0x4ee4.seg/audio/voice/vxzling002.ogg", "z_0x4ee4.seg/audio/voice/vxzling003.ogg" };
			}
		}
    }
}
