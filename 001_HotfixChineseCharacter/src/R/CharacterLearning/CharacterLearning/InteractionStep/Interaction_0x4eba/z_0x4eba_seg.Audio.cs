/*
 * Maps the audio files of the 0x4eba interaction to const string keys in audio.sound and
 * audio.voice of the partial class z_0x4eba_seg, which the prefab and texture files also extend.
 * Each key is a path relative to the segment root, made by dropping the
 * _Hotfix/CharacterLearning/Res/target/ prefix shown in its doc comment. Each group ends with an
 * all array that repeats its values in declaration order, so a constant and its array entry must
 * be edited together.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4eba_seg
    {
		/// <summary>
		/// Has no members of its own besides the sound and voice classes; the full path to a key is
		/// z_0x4eba_seg.audio.sound.name or z_0x4eba_seg.audio.voice.name.
		/// </summary>
		public  static class audio
		{
			/// <summary>
			/// Twenty-two sound keys. Suffixes belong to the file name, so sfxcgxzren00101_ogg and
			/// sfxcgxzren00101_1_ogg are two separate files. sfxcgxzren00121 and sfxcgxzren00122
			/// are also separate files even though both carry the same summary label, so pick a key
			/// by its constant name, not its label. Because the members are const, their values are
			/// compiled into every call site, and a changed path takes effect only where the
			/// referencing code is rebuilt.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// 声效谁有敬畏之心，谁就有了高贵的品德。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00101.ogg
				/// </summary>
				public const string sfxcgxzren00101_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00101.ogg";
	
				/// <summary>
				/// 声效越往后越亮@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00101_1.ogg
				/// </summary>
				public const string sfxcgxzren00101_1_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00101_1.ogg";
	
				/// <summary>
				/// 声效拉动屏幕的拖动卡，跟着影子写一遍。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00102.ogg
				/// </summary>
				public const string sfxcgxzren00102_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00102.ogg";
	
				/// <summary>
				/// 声效敬字象人含在口内。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00103.ogg
				/// </summary>
				public const string sfxcgxzren00103_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00103.ogg";
	
				/// <summary>
				/// 声效尊敬人要从拱手开始。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00104.ogg
				/// </summary>
				public const string sfxcgxzren00104_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00104.ogg";
	
				/// <summary>
				/// 声效我们要学会用笔敬引工具，恭敬跟随文字脚本的轨迹一气呵成。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00105.ogg
				/// </summary>
				public const string sfxcgxzren00105_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00105.ogg";
	
				/// <summary>
				/// 声效点动书页继续学习。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00107.ogg
				/// </summary>
				public const string sfxcgxzren00107_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00107.ogg";
	
				/// <summary>
				/// 声效慎字象人在门内。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00108.ogg
				/// </summary>
				public const string sfxcgxzren00108_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00108.ogg";
	
				/// <summary>
				/// 声效待人要有谨而慎之的态度。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00109.ogg
				/// </summary>
				public const string sfxcgxzren00109_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00109.ogg";
	
				/// <summary>
				/// 声效谨慎地举起手中的笔托住书页。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00110.ogg
				/// </summary>
				public const string sfxcgxzren00110_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00110.ogg";
	
				/// <summary>
				/// 声效我们已经看到了准确的笔顺了。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00111.ogg
				/// </summary>
				public const string sfxcgxzren00111_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00111.ogg";
	
				/// <summary>
				/// 声效点击💡，可以查看字卡拼音。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00112.ogg
				/// </summary>
				public const string sfxcgxzren00112_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00112.ogg";
	
				/// <summary>
				/// 声效我们已经看到了准确的笔顺啦~@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00113.ogg
				/// </summary>
				public const string sfxcgxzren00113_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00113.ogg";
	
				/// <summary>
				/// 声效让文字球碰撞雕像吧。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00114.ogg
				/// </summary>
				public const string sfxcgxzren00114_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00114.ogg";
	
				/// <summary>
				/// sfxcgxzren00115@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00115.ogg
				/// </summary>
				public const string sfxcgxzren00115_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00115.ogg";
	
				/// <summary>
				/// 声效点击书页可以重新练习。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00116.ogg
				/// </summary>
				public const string sfxcgxzren00116_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00116.ogg";
	
				/// <summary>
				/// 声效点击书页可以学习下个知识。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00117.ogg
				/// </summary>
				public const string sfxcgxzren00117_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00117.ogg";
	
				/// <summary>
				/// 声效继续学习吧@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00120.ogg
				/// </summary>
				public const string sfxcgxzren00120_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00120.ogg";
	
				/// <summary>
				/// 声效再见@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00121.ogg
				/// </summary>
				public const string sfxcgxzren00121_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00121.ogg";
	
				/// <summary>
				/// 声效再见@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00122.ogg
				/// </summary>
				public const string sfxcgxzren00122_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00122.ogg";
	
				/// <summary>
				/// 声效音效右滑翻页@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00123.ogg
				/// </summary>
				public const string sfxcgxzren00123_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00123.ogg";
	
				/// <summary>
				/// 音效重写@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/sound/sfxcgxzren00124.ogg
				/// </summary>
				public const string sfxcgxzren00124_ogg = "z_0x4eba.seg/audio/sound/sfxcgxzren00124.ogg";

				/// <summary>
				/// Twenty-two entries in the same order as the constants. An entry's position
				/// cannot be computed from the number in its file name: sfxcgxzren00101_1 takes
				/// index 1, so sfxcgxzren00102 is at index 2, sfxcgxzren00107 at 6, sfxcgxzren00120
				/// at 17 and sfxcgxzren00124 at 21. Any code that indexes this array by position
				/// has to be rechecked whenever a constant is inserted above another. The type
				/// initializer builds the array once, and readonly fixes only the field, so an
				/// element written by one caller is seen by all the others.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4eba.seg/audio/sound/sfxcgxzren00101.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00101_1.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00102.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00103.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00104.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00105.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00107.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00108.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00109.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00110.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00111.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00112.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00113.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00114.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00115.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00116.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00117.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00120.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00121.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00122.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00123.ogg", "z_0x4eba.seg/audio/sound/sfxcgxzren00124.ogg" };
			}
			/// <summary>
			/// Nine voice keys under audio/voice with the vxzren prefix, numbered from 002. Two
			/// pairs share a summary label, vxzren003 with vxzren007 and vxzren004 with vxzren008,
			/// yet each key names its own file.
			/// </summary>
			public static class voice
			{
				/// <summary>
				/// 声效敬字@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/voice/vxzren002.ogg
				/// </summary>
				public const string vxzren002_ogg = "z_0x4eba.seg/audio/voice/vxzren002.ogg";
	
				/// <summary>
				/// 声效字形分析@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/voice/vxzren003.ogg
				/// </summary>
				public const string vxzren003_ogg = "z_0x4eba.seg/audio/voice/vxzren003.ogg";
	
				/// <summary>
				/// 声效文化解读@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/voice/vxzren004.ogg
				/// </summary>
				public const string vxzren004_ogg = "z_0x4eba.seg/audio/voice/vxzren004.ogg";
	
				/// <summary>
				/// 声效字义辨析@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/voice/vxzren005.ogg
				/// </summary>
				public const string vxzren005_ogg = "z_0x4eba.seg/audio/voice/vxzren005.ogg";
	
				/// <summary>
				/// 声效慎字@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/voice/vxzren006.ogg
				/// </summary>
				public const string vxzren006_ogg = "z_0x4eba.seg/audio/voice/vxzren006.ogg";
	
				/// <summary>
				/// 声效字形分析@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/voice/vxzren007.ogg
				/// </summary>
				public const string vxzren007_ogg = "z_0x4eba.seg/audio/voice/vxzren007.ogg";
	
				/// <summary>
				/// 声效文化解读@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/voice/vxzren008.ogg
				/// </summary>
				public const string vxzren008_ogg = "z_0x4eba.seg/audio/voice/vxzren008.ogg";
	
				/// <summary>
				/// 声效字义辩析@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/voice/vxzren009.ogg
				/// </summary>
				public const string vxzren009_ogg = "z_0x4eba.seg/audio/voice/vxzren009.ogg";
	
				/// <summary>
				/// 声效事实从字形出发，有理有据。@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/audio/voice/vxzren010.ogg
				/// </summary>
				public const string vxzren010_ogg = "z_0x4eba.seg/audio/voice/vxzren010.ogg";

				/// <summary>
				/// Nine entries. Here the index does follow the file number, being the number minus
				/// 2: vxzren002 is at index 0, vxzren006 at 4 and vxzren010 at 8. That holds only
				/// while the voice files stay consecutive and in this order.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4eba.seg/audio/voice/vxzren002.ogg", "z_0x4eba.seg/audio/voice/vxzren003.ogg", "z_0x4eba.seg/audio/voice/vxzren004.ogg", "z_0x4eba.seg/audio/voice/vxzren005.ogg", "z_0x4eba.seg/audio/voice/vxzren006.ogg", "z_0x4eba.seg/audio/voice/vxzren007.ogg", "z_0x4eba.seg/audio/voice/vxzren008.ogg", "z_0x4eba.seg/audio/voice/vxzren009.ogg", "z_0x4eba.seg/audio/voice/vxzren010.ogg" };
			}
		}
    }
}
