/*
 * Collects the audio keys of the 0x4ed6 interaction as const strings in audio.sound and
 * audio.voice of the partial class z_0x4ed6_seg; the sibling files add the prefab and texture
 * groups. Each value is the doc comment path after Res/target/, and each group ends with an all
 * array that repeats its values in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4ed6_seg
    {
		/// <summary>
		/// Container for the two audio groups; it declares no keys or arrays itself.
		/// </summary>
		public  static class audio
		{
			/// <summary>
			/// Fifteen sound keys, sfxcgxzta13501 through sfxcgxzta13515 with consecutive numbers.
			/// As const members, their values are compiled into each call site, so a renamed file
			/// needs both this value changed and every dependent assembly rebuilt.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// 声效那个字是“仓”，拉动屏幕的拖动块可以切换层数。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13501.ogg
				/// </summary>
				public const string sfxcgxzta13501_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13501.ogg";
	
				/// <summary>
				/// 声效现在是第一层。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13502.ogg
				/// </summary>
				public const string sfxcgxzta13502_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13502.ogg";
	
				/// <summary>
				/// 声效点动图标可以补全笔顺。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13503.ogg
				/// </summary>
				public const string sfxcgxzta13503_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13503.ogg";
	
				/// <summary>
				/// 声效现在是第二层。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13504.ogg
				/// </summary>
				public const string sfxcgxzta13504_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13504.ogg";
	
				/// <summary>
				/// 声效点动屏幕查看隐藏拼音。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13505.ogg
				/// </summary>
				public const string sfxcgxzta13505_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13505.ogg";
	
				/// <summary>
				/// 声效第二层有猫咪，每个地方都有一个数字。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13506.ogg
				/// </summary>
				public const string sfxcgxzta13506_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13506.ogg";
	
				/// <summary>
				/// 声效现在是第三层。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13507.ogg
				/// </summary>
				public const string sfxcgxzta13507_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13507.ogg";
	
				/// <summary>
				/// 声效第三层有猫咪，每个地方都有一个数字。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13508.ogg
				/// </summary>
				public const string sfxcgxzta13508_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13508.ogg";
	
				/// <summary>
				/// 声效现在是第四层。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13509.ogg
				/// </summary>
				public const string sfxcgxzta13509_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13509.ogg";
	
				/// <summary>
				/// 声效第四层有猫咪，每个地方都有一个数字。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13510.ogg
				/// </summary>
				public const string sfxcgxzta13510_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13510.ogg";
	
				/// <summary>
				/// 声效现在是第五层。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13511.ogg
				/// </summary>
				public const string sfxcgxzta13511_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13511.ogg";
	
				/// <summary>
				/// 声效第五层有猫咪，每个地方都有一个数字。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13512.ogg
				/// </summary>
				public const string sfxcgxzta13512_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13512.ogg";
	
				/// <summary>
				/// 声效本节课就学习完了，下节课再见~@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13513.ogg
				/// </summary>
				public const string sfxcgxzta13513_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13513.ogg";
	
				/// <summary>
				/// 声效再见~@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13514.ogg
				/// </summary>
				public const string sfxcgxzta13514_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13514.ogg";
	
				/// <summary>
				/// 声效才进来就要走？再玩一会吧。@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/sound/sfxcgxzta13515.ogg
				/// </summary>
				public const string sfxcgxzta13515_ogg = "z_0x4ed6.seg/audio/sound/sfxcgxzta13515.ogg";

				/// <summary>
				/// Fifteen entries in order with consecutive file numbers, so the index equals the
				/// number minus 13501: sfxcgxzta13501 is at index 0, sfxcgxzta13507 at 6 and
				/// sfxcgxzta13515 at 14. That relation holds only while the constants stay
				/// consecutive and sorted. The type initializer builds the array once, and since
				/// readonly covers only the field, writing an element changes it for every reader.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4ed6.seg/audio/sound/sfxcgxzta13501.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13502.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13503.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13504.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13505.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13506.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13507.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13508.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13509.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13510.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13511.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13512.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13513.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13514.ogg", "z_0x4ed6.seg/audio/sound/sfxcgxzta13515.ogg" };
			}
			/// <summary>
			/// Three voice keys with the vxzta prefix, stored under the segment's audio/voice
			/// folder.
			/// </summary>
			public static class voice
			{
				/// <summary>
				/// 声效见辶（超级大猫）@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/voice/vxzta001.ogg
				/// </summary>
				public const string vxzta001_ogg = "z_0x4ed6.seg/audio/voice/vxzta001.ogg";
	
				/// <summary>
				/// 声效猫狗组合@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/voice/vxzta002.ogg
				/// </summary>
				public const string vxzta002_ogg = "z_0x4ed6.seg/audio/voice/vxzta002.ogg";
	
				/// <summary>
				/// 声效表意义@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/audio/voice/vxzta003.ogg
				/// </summary>
				public const string vxzta003_ogg = "z_0x4ed6.seg/audio/voice/vxzta003.ogg";

				/// <summary>
				/// Three entries, vxzta001 to vxzta003 in declaration order, so the index equals
				/// the file number minus one.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4ed6.seg/audio/voice/vxzta001.ogg", "z_0x4ed6.seg/audio/voice/vxzta002.ogg", "z_0x4ed6.seg/audio/voice/vxzta003.ogg" };
			}
		}
    }
}
