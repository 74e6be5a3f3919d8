/*
 * Holds the audio resource keys of the 0x4e91 interaction as compile-time string constants in the
 * nested classes audio.sound and audio.voice of the partial class z_0x4e91_seg, which the Prefab
 * and Texture files extend with further groups. Each value is a path relative to the segment
 * folder: the doc comment's path with the leading _Hotfix/CharacterLearning/Res/target/ removed.
 * Each group also has an all array listing the same paths in declaration order, so a constant and
 * its array entry have to be edited together.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public  static partial class z_0x4e91_seg
    {
		/// <summary>
		/// Has no keys of its own, only the sound and voice classes, so a path is reached as
		/// z_0x4e91_seg.audio.sound.name or z_0x4e91_seg.audio.voice.name.
		/// </summary>
		public  static class audio
		{
			/// <summary>
			/// Const values are copied into the code that reads them at compile time, so changing a
			/// path here takes effect only after every assembly that references the constant is
			/// rebuilt.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// 声效这个字念yún，云朵的云。台词声效单字声效@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/sound/sfxcgxzyun02001.ogg
				/// </summary>
				public const string sfxcgxzyun02001_ogg = "z_0x4e91.seg/audio/sound/sfxcgxzyun02001.ogg";
	
				/// <summary>
				/// 声效拉动屏幕的拖动卡，跟着影子写一遍。@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/sound/sfxcgxzyun02002.ogg
				/// </summary>
				public const string sfxcgxzyun02002_ogg = "z_0x4e91.seg/audio/sound/sfxcgxzyun02002.ogg";
	
				/// <summary>
				/// 声效画板橡皮擦工具声效@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/sound/sfxcgxzyun02003.ogg
				/// </summary>
				public const string sfxcgxzyun02003_ogg = "z_0x4e91.seg/audio/sound/sfxcgxzyun02003.ogg";

				/// <summary>
				/// Three entries in the same order as the constants above. The type initializer
				/// builds the array once, and readonly fixes only the field, so writing to an
				/// element changes it for every reader.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4e91.seg/audio/sound/sfxcgxzyun02001.ogg", "z_0x4e91.seg/audio/sound/sfxcgxzyun02002.ogg", "z_0x4e91.seg/audio/sound/sfxcgxzyun02003.ogg" };
			}
			/// <summary>
			/// Voice keys are kept in the segment's audio/voice folder, separate from sound.
			/// vxzyun002 and vxzyun005 share a summary label but point to different files.
			/// </summary>
			public static class voice
			{
				/// <summary>
				/// 云@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/voice/vxzyun001.ogg
				/// </summary>
				public const string vxzyun001_ogg = "z_0x4e91.seg/audio/voice/vxzyun001.ogg";
	
				/// <summary>
				/// 字形分析@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/voice/vxzyun002.ogg
				/// </summary>
				public const string vxzyun002_ogg = "z_0x4e91.seg/audio/voice/vxzyun002.ogg";
	
				/// <summary>
				/// 文化解读@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/voice/vxzyun003.ogg
				/// </summary>
				public const string vxzyun003_ogg = "z_0x4e91.seg/audio/voice/vxzyun003.ogg";
	
				/// <summary>
				/// 字义辨析@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/voice/vxzyun004.ogg
				/// </summary>
				public const string vxzyun004_ogg = "z_0x4e91.seg/audio/voice/vxzyun004.ogg";
	
				/// <summary>
				/// 字形分析@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/voice/vxzyun005.ogg
				/// </summary>
				public const string vxzyun005_ogg = "z_0x4e91.seg/audio/voice/vxzyun005.ogg";
	
				/// <summary>
				/// 文化解读@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/voice/vxzyun006.ogg
				/// </summary>
				public const string vxzyun006_ogg = "z_0x4e91.seg/audio/voice/vxzyun006.ogg";
	
				/// <summary>
				/// 字义辩析@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/voice/vxzyun007.ogg
				/// </summary>
				public const string vxzyun007_ogg = "z_0x4e91.seg/audio/voice/vxzyun007.ogg";
	
				/// <summary>
				/// 谈及“云”时，昼夜分明。@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/audio/voice/vxzyun008.ogg
				/// </summary>
				public const string vxzyun008_ogg = "z_0x4e91.seg/audio/voice/vxzyun008.ogg";

				/// <summary>
				/// Eight entries, vxzyun001 through vxzyun008 in order, so the index equals the
				/// file number minus one; vxzyun008, for example, is at index 7.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4e91.seg/audio/voice/vxzyun001.ogg", "z_0x4e91.seg/audio/voice/vxzyun002.ogg", "z_0x4e91.seg/audio/voice/vxzyun003.ogg", "z_0x4e91.seg/audio/voice/vxzyun004.ogg", "z_0x4e91.seg/audio/voice/vxzyun005.ogg", "z_0x4e91.seg/audio/voice/vxzyun006.ogg", "z_0x4e91.seg/audio/voice/vxzyun007.ogg", "z_0x4e91.seg/audio/voice/vxzyun008.ogg" };
			}
		}
    }
}
