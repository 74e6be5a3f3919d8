/*
 * Declares the audio keys of the 0x4eca interaction in the partial class z_0x4eca_seg: three sound
 * paths and three voice paths, each a const string. Each group has an all array that repeats its
 * values in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public  static partial class z_0x4eca_seg
    {
		public  static class audio
		{
			/// <summary>
			/// Sound keys use the sfxcgxzjin prefix under the segment's audio/sound folder.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// 声效那个字念jīn，今天的今，长长的头发还有嘴巴都是它的笔画。@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/audio/sound/sfxcgxzjin14001.ogg
				/// </summary>
				public const string sfxcgxzjin14001_ogg = "z_0x4eca.seg/audio/sound/sfxcgxzjin14001.ogg";
	
				/// <summary>
				/// 声效拉动屏幕的拖动卡练习笔顺。@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/audio/sound/sfxcgxzjin14002.ogg
				/// </summary>
				public const string sfxcgxzjin14002_ogg = "z_0x4eca.seg/audio/sound/sfxcgxzjin14002.ogg";
	
				/// <summary>
				/// 声效查看隐藏的拼音。@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/audio/sound/sfxcgxzjin14003.ogg
				/// </summary>
				public const string sfxcgxzjin14003_ogg = "z_0x4eca.seg/audio/sound/sfxcgxzjin14003.ogg";

				/// <summary>
				/// Three entries matching sfxcgxzjin14001 to sfxcgxzjin14003 in order; the array is
				/// shared, so changing an element affects every reader.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4eca.seg/audio/sound/sfxcgxzjin14001.ogg", "z_0x4eca.seg/audio/sound/sfxcgxzjin14002.ogg", "z_0x4eca.seg/audio/sound/sfxcgxzjin14003.ogg" };
			}
			/// <summary>
			/// Voice keys use the vxzjin prefix and live in the segment's audio/voice folder.
			/// </summary>
			public static class voice
			{
				/// <summary>
				/// 声效今@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/audio/voice/vxzjin001.ogg
				/// </summary>
				public const string vxzjin001_ogg = "z_0x4eca.seg/audio/voice/vxzjin001.ogg";
	
				/// <summary>
				/// 声效“今”与我们最接近。@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/audio/voice/vxzjin002.ogg
				/// </summary>
				public const string vxzjin002_ogg = "z_0x4eca.seg/audio/voice/vxzjin002.ogg";
	
				/// <summary>
				/// 声效“今”字表意义@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/audio/voice/vxzjin003.ogg
				/// </summary>
				public const string vxzjin003_ogg = "z_0x4eca.seg/audio/voice/vxzjin003.ogg";

				/// <summary>
				/// Three entries, vxzjin001 to vxzjin003, so the index equals the file number minus
				/// one.
				/// </summary>
				public static readonly string[] all = new string[]{ "z_0x4eca.seg/audio/voice/vxzjin001.ogg", "z_0x4eca.seg/audio/voice/vxzjin002.ogg", "z_0x4eca.seg/audio/voice/vxzjin003.ogg" };
			}
		}
    }
}
