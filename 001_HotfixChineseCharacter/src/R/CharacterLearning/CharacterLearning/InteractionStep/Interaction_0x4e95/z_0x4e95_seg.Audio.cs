/*
 * Lists the audio keys of the 0x4e95 interaction as const strings grouped into sound, voice and
 * bgm classes nested in audio, inside the partial class z_0x4e95_seg. Sound and voice each have an
 * all array that mirrors their constants; bgm has a single key and no such array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e95
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4e95_seg
    {
		public  static class audio
		{
			/// <summary>
			/// Sound keys use the sfxcgxzjin prefix and sit under audio/sound.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// 声效那个字是“井”，拉动屏幕的拖动块可以切换层数。@_Hotfix/CharacterLearning/Res/target/z_0x4e95.seg/audio/sound/sfxcgxzjin11001.ogg
				/// </summary>
				public const string sfxcgxzjin11001_ogg = "z_0x4e95.seg/audio/sound/sfxcgxzjin11001.ogg";
	
				/// <summary>
				/// 声效现在是第一层。@_Hotfix/CharacterLearning/Res/target/z_0x4e95.seg/audio/sound/sfxcgxzjin11002.ogg
				/// </summary>
				public const string sfxcgxzjin11002_ogg = "z_0x4e95.seg/audio/sound/sfxcgxzjin11002.ogg";
	
				/// <summary>
				/// 声效点动图标可以补全笔顺。@_Hotfix/CharacterLearning/Res/target/z_0x4e95.seg/audio/sound/sfxcgxzjin11003.ogg
				/// </summary>
				public const string sfxcgxzjin11003_ogg = "z_0x4e95.seg/audio/sound/sfxcgxzjin11003.ogg";
	
				/// <summary>
				/// 声效点动屏幕查看隐藏拼音。@_Hotfix/CharacterLearning/Res/target/z_0x4e95.seg/audio/sound/sfxcgxzjin11004.ogg
				/// </summary>
				public const string sfxcgxzjin11004_ogg = "z_0x4e95.seg/audio/sound/sfxcgxzjin11004.ogg";

				/// <summary>
				/// Four entries in declaration order, built once by the type initializer of sound.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4e95.seg/audio/sound/sfxcgxzjin11001.ogg", "z_0x4e95.seg/audio/sound/sfxcgxzjin11002.ogg", "z_0x4e95.seg/audio/sound/sfxcgxzjin11003.ogg", "z_0x4e95.seg/audio/sound/sfxcgxzjin11004.ogg" };
			}
			public static class voice
			{
				/// <summary>
				/// 声效井@_Hotfix/CharacterLearning/Res/target/z_0x4e95.seg/audio/voice/vxzjing001.ogg
				/// </summary>
				public const string vxzjing001_ogg = "z_0x4e95.seg/audio/voice/vxzjing001.ogg";
	
				/// <summary>
				/// 声效井井有条@_Hotfix/CharacterLearning/Res/target/z_0x4e95.seg/audio/voice/vxzjing002.ogg
				/// </summary>
				public const string vxzjing002_ogg = "z_0x4e95.seg/audio/voice/vxzjing002.ogg";

				/// <summary>
				/// Two entries, vxzjing001 then vxzjing002.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4e95.seg/audio/voice/vxzjing001.ogg", "z_0x4e95.seg/audio/voice/vxzjing002.ogg" };
			}
			/// <summary>
			/// Holds one background music path. No all array contains it, so code that gathers keys
			/// through those arrays never sees it, and it must be referenced by its constant.
			/// </summary>
			public static class bgm
			{
				/// <summary>
				/// bgmxz009@_Hotfix/CharacterLearning/Res/target/z_0x4e95.seg/audio/bgm/bgmxz009.ogg
				/// </summary>
				public const string bgmxz009_ogg = "z_0x4e95.seg/audio/bgm/bgmxz009.ogg";
			}
		}
    }
}
