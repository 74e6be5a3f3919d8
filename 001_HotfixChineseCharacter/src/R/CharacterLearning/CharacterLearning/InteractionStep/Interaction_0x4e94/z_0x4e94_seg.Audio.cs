/*
 * Defines the audio resource keys of the 0x4e94 interaction as const strings in audio.sound and
 * audio.voice of the partial class z_0x4e94_seg, whose prefab and texture groups come from the
 * sibling files. Each group pairs its constants with an all array that repeats their values in the
 * same order, so both must be kept in step when a file is added or renamed.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e94
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4e94_seg
    {
		/// <summary>
		/// Only a container; callers address these keys as members of z_0x4e94_seg.audio.sound or
		/// z_0x4e94_seg.audio.voice.
		/// </summary>
		public  static class audio
		{
			/// <summary>
			/// Sound keys sit in audio/sound. sfxcgxzwu01801 and sfxcgxzwu01802 share one summary
			/// label but are separate files, so choose a key by its constant name, not its label.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// 声效敲击声@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/sound/sfxcgty01010.ogg
				/// </summary>
				public const string sfxcgty01010_ogg = "z_0x4e94.seg/audio/sound/sfxcgty01010.ogg";
	
				/// <summary>
				/// 声效钉声@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/sound/sfxcgty01011.ogg
				/// </summary>
				public const string sfxcgty01011_ogg = "z_0x4e94.seg/audio/sound/sfxcgty01011.ogg";
	
				/// <summary>
				/// 声效wu0180@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/sound/sfxcgxzwu01801.ogg
				/// </summary>
				public const string sfxcgxzwu01801_ogg = "z_0x4e94.seg/audio/sound/sfxcgxzwu01801.ogg";
	
				/// <summary>
				/// 声效wu0180@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/sound/sfxcgxzwu01802.ogg
				/// </summary>
				public const string sfxcgxzwu01802_ogg = "z_0x4e94.seg/audio/sound/sfxcgxzwu01802.ogg";

				/// <summary>
				/// Four entries in the same order as the constants above. The array is built once
				/// by the type initializer, and readonly does not stop writes to elements, which
				/// every reader would then see.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4e94.seg/audio/sound/sfxcgty01010.ogg", "z_0x4e94.seg/audio/sound/sfxcgty01011.ogg", "z_0x4e94.seg/audio/sound/sfxcgxzwu01801.ogg", "z_0x4e94.seg/audio/sound/sfxcgxzwu01802.ogg" };
			}
			/// <summary>
			/// Voice keys use the vxzwu prefix and live in audio/voice; each value is the part of
			/// its doc comment path after Res/target/.
			/// </summary>
			public static class voice
			{
				/// <summary>
				/// 声效接着跟老师写字@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/voice/vxzwu001.ogg
				/// </summary>
				public const string vxzwu001_ogg = "z_0x4e94.seg/audio/voice/vxzwu001.ogg";
	
				/// <summary>
				/// 声效直横曲横@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/voice/vxzwu002.ogg
				/// </summary>
				public const string vxzwu002_ogg = "z_0x4e94.seg/audio/voice/vxzwu002.ogg";
	
				/// <summary>
				/// 声效最后跟老师打一笔@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/voice/vxzwu003.ogg
				/// </summary>
				public const string vxzwu003_ogg = "z_0x4e94.seg/audio/voice/vxzwu003.ogg";
	
				/// <summary>
				/// 声效自己动动手吧@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/voice/vxzwu004.ogg
				/// </summary>
				public const string vxzwu004_ogg = "z_0x4e94.seg/audio/voice/vxzwu004.ogg";
	
				/// <summary>
				/// 声效奖章获得归属于干饭人@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/voice/vxzwu005.ogg
				/// </summary>
				public const string vxzwu005_ogg = "z_0x4e94.seg/audio/voice/vxzwu005.ogg";
	
				/// <summary>
				/// 声效钉@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/voice/vxzwu006.ogg
				/// </summary>
				public const string vxzwu006_ogg = "z_0x4e94.seg/audio/voice/vxzwu006.ogg";
	
				/// <summary>
				/// 声效这个字外形就像一枚钉子，底部是古时候的“人”字。@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/voice/vxzwu007.ogg
				/// </summary>
				public const string vxzwu007_ogg = "z_0x4e94.seg/audio/voice/vxzwu007.ogg";
	
				/// <summary>
				/// 声效“钉”字构造合理，妙趣横生，意境深远。@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/audio/voice/vxzwu008.ogg
				/// </summary>
				public const string vxzwu008_ogg = "z_0x4e94.seg/audio/voice/vxzwu008.ogg";

				/// <summary>
				/// Eight entries, vxzwu001 through vxzwu008 in order, so index 0 holds vxzwu001 and
				/// index 7 holds vxzwu008.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4e94.seg/audio/voice/vxzwu001.ogg", "z_0x4e94.seg/audio/voice/vxzwu002.ogg", "z_0x4e94.seg/audio/voice/vxzwu003.ogg", "z_0x4e94.seg/audio/voice/vxzwu004.ogg", "z_0x4e94.seg/audio/voice/vxzwu005.ogg", "z_0x4e94.seg/audio/voice/vxzwu006.ogg", "z_0x4e94.seg/audio/voice/vxzwu007.ogg", "z_0x4e94.seg/audio/voice/vxzwu008.ogg" };
			}
		}
    }
}
