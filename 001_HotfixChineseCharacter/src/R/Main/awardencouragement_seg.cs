/*
 * Maps asset paths inside several bundle segments to compile-time string constants, so code can
 * name an asset by identifier instead of typing its path. Each top-level static class stands for
 * one segment, and its nested static classes follow the folder path below that segment, so the
 * nesting of a constant matches the folders in its string. Most folder classes also expose an all
 * array that repeats that folder's constants in declaration order. No state is held beyond those
 * arrays and no call order is needed, since each array is filled when its class is first touched.
 */
namespace Hotfix.ChineseCharacter.R.Main
{
	/// <summary>
	/// awardencouragement.seg
	/// </summary>
	public static class awardencouragement_seg
	{

		/// <summary>
		/// Holds the paths in this segment's prefab folder; the folder, not the file type, decides
		/// membership, so a .asset file sits here too.
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// Each identifier is the file name with the dot turned into an underscore, so
			/// award.prefab becomes award_prefab; renaming a file means changing both the string
			/// and the identifier, or the two drift apart.
			/// </summary>
			public const string award_prefab = "awardencouragement.seg/prefab/award.prefab";
			public const string awarditem_prefab = "awardencouragement.seg/prefab/awarditem.prefab";
			public const string awardonwall_prefab = "awardencouragement.seg/prefab/awardonwall.prefab";
			public const string certificateprogress_prefab = "awardencouragement.seg/prefab/certificateprogress.prefab";
			public const string savebutton_prefab = "awardencouragement.seg/prefab/savebutton.prefab";
			public const string savecertificateimage_prefab = "awardencouragement.seg/prefab/savecertificateimage.prefab";
			/// <summary>
			/// Shares its folder and base name with the prefab below but has a different extension,
			/// so both entries are kept and both appear in all.
			/// </summary>
			public const string ui_wnd_awardencouragement_asset = "awardencouragement.seg/prefab/ui_wnd_awardencouragement.asset";
			public const string ui_wnd_awardencouragement_prefab = "awardencouragement.seg/prefab/ui_wnd_awardencouragement.prefab";
			public const string ui_wnd_awardwall_prefab = "awardencouragement.seg/prefab/ui_wnd_awardwall.prefab";

			/// <summary>
			/// Built once by this nested class's static initializer from the nine constants above,
			/// in the same order, with no duplicates. readonly fixes only the array reference; an
			/// element written through all is seen by every later reader, and no constant changes
			/// with it. A constant added to this class is not picked up here unless it is also
			/// listed.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				award_prefab,
				awarditem_prefab,
				awardonwall_prefab,
				certificateprogress_prefab,
				savebutton_prefab,
				savecertificateimage_prefab,
				ui_wnd_awardencouragement_asset,
				ui_wnd_awardencouragement_prefab,
				ui_wnd_awardwall_prefab,
			};
		}

		/// <summary>
		/// Groups the segment's audio folders; it has no all of its own, so the sound and voice
		/// lists stay separate and bgm is listed in neither.
		/// </summary>
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgboss01102_ogg = "awardencouragement.seg/audio/sound/sfxcgboss01102.ogg";
				public const string sfxcgboss01103_ogg = "awardencouragement.seg/audio/sound/sfxcgboss01103.ogg";
				public const string sfxcgdt01045_ogg = "awardencouragement.seg/audio/sound/sfxcgdt01045.ogg";
				public const string sfxcgdt01046_ogg = "awardencouragement.seg/audio/sound/sfxcgdt01046.ogg";
				public const string sfxcgdt01047_ogg = "awardencouragement.seg/audio/sound/sfxcgdt01047.ogg";

				/// <summary>
				/// Five entries, matching the constants above one for one and in the same order.
				/// </summary>
				public static readonly string[] all = new string[]
				{
				sfxcgboss01102_ogg,
				sfxcgboss01103_ogg,
				sfxcgdt01045_ogg,
				sfxcgdt01046_ogg,
				sfxcgdt01047_ogg,
				};
			}
			/// <summary>
			/// Voice files of this segment; the numbers in the file names have gaps, and only the
			/// names declared here have constants.
			/// </summary>
			public static class voice
			{
				public const string vdt00055_ogg = "awardencouragement.seg/audio/voice/vdt00055.ogg";
				public const string vdt00061_ogg = "awardencouragement.seg/audio/voice/vdt00061.ogg";
				public const string vdt00103_ogg = "awardencouragement.seg/audio/voice/vdt00103.ogg";
				public const string vdt00104_ogg = "awardencouragement.seg/audio/voice/vdt00104.ogg";
				public const string vdt00107_ogg = "awardencouragement.seg/audio/voice/vdt00107.ogg";
				public const string vdt00108_ogg = "awardencouragement.seg/audio/voice/vdt00108.ogg";
				public const string vdt00109_ogg = "awardencouragement.seg/audio/voice/vdt00109.ogg";
				public const string vdt00110_ogg = "awardencouragement.seg/audio/voice/vdt00110.ogg";
				public const string vdt00111_ogg = "awardencouragement.seg/audio/voice/vdt00111.ogg";
				public const string vdt00112_ogg = "awardencouragement.seg/audio/voice/vdt00112.ogg";
				public const string vdt00113_ogg = "awardencouragement.seg/audio/voice/vdt00113.ogg";
				public const string vdt00114_ogg = "awardencouragement.seg/audio/voice/vdt00114.ogg";
				public const string vdt00115_ogg = "awardencouragement.seg/audio/voice/vdt00115.ogg";
				public const string vdt00116_ogg = "awardencouragement.seg/audio/voice/vdt00116.ogg";
				public const string vdt00117_ogg = "awardencouragement.seg/audio/voice/vdt00117.ogg";
				public const string vdt00118_ogg = "awardencouragement.seg/audio/voice/vdt00118.ogg";
				public const string vdt00119_ogg = "awardencouragement.seg/audio/voice/vdt00119.ogg";
				public const string vdt00120_ogg = "awardencouragement.seg/audio/voice/vdt00120.ogg";
				public const string vdt00121_ogg = "awardencouragement.seg/audio/voice/vdt00121.ogg";
				public const string vdt00122_ogg = "awardencouragement.seg/audio/voice/vdt00122.ogg";
				public const string vdt00123_ogg = "awardencouragement.seg/audio/voice/vdt00123.ogg";
				public const string vdt00124_ogg = "awardencouragement.seg/audio/voice/vdt00124.ogg";
				public const string vdt00125_ogg = "awardencouragement.seg/audio/voice/vdt00125.ogg";
				public const string vdt00126_ogg = "awardencouragement.seg/audio/voice/vdt00126.ogg";

				/// <summary>
				/// Twenty-four entries, one per constant in this class and in the same order, so an
				/// index into this array follows the order of declaration above.
				/// </summary>
				public static readonly string[] all = new string[]
				{
				vdt00055_ogg,
				vdt00061_ogg,
				vdt00103_ogg,
				vdt00104_ogg,
				vdt00107_ogg,
				vdt00108_ogg,
				vdt00109_ogg,
				vdt00110_ogg,
				vdt00111_ogg,
				vdt00112_ogg,
				vdt00113_ogg,
				vdt00114_ogg,
				vdt00115_ogg,
				vdt00116_ogg,
				vdt00117_ogg,
				vdt00118_ogg,
				vdt00119_ogg,
				vdt00120_ogg,
				vdt00121_ogg,
				vdt00122_ogg,
				vdt00123_ogg,
				vdt00124_ogg,
				vdt00125_ogg,
				vdt00126_ogg,
				};
			}
			/// <summary>
			/// The only folder in this segment with no all array; its single path is reachable only
			/// through its constant.
			/// </summary>
			public static class bgm
			{
				/// <summary>
				/// C# copies constant values into the calling assembly at compile time, so a
				/// changed path here reaches callers in other assemblies only after they are
				/// rebuilt.
				/// </summary>
				public const string bgmcgdt01048_ogg = "awardencouragement.seg/audio/bgm/bgmcgdt01048.ogg";

			}
		}

		/// <summary>
		/// Images of this segment, held under the award subfolder.
		/// </summary>
		public static class ui
		{
			public static class award
			{
				/// <summary>
				/// A C# identifier cannot start with a digit, so 0.png gets a leading underscore;
				/// the same rule names the numbered files in the next segment.
				/// </summary>
				public const string _0_png = "awardencouragement.seg/ui/award/0.png";
				public const string nodownload_png = "awardencouragement.seg/ui/award/nodownload.png";
				public const string noget_png = "awardencouragement.seg/ui/award/noget.png";

				/// <summary>
				/// Three entries, in declaration order.
				/// </summary>
				public static readonly string[] all = new string[]
				{
				_0_png,
				nodownload_png,
				noget_png,
				};
			}
		}
	}


	/// <summary>
	/// awardencouragementextra.seg
	/// </summary>
	public static class awardencouragementextra_seg
	{


		/// <summary>
		/// The images lie directly in this segment's ui folder, so they are constants of ui itself
		/// with no subfolder class.
		/// </summary>
		public static class ui
		{
			/// <summary>
			/// Forty-two files named with two-digit numbers from 00 to 41, each with the leading
			/// underscore an identifier needs; the zero padding keeps the path strings sorting in
			/// numeric order, for example 09 before 10.
			/// </summary>
			public const string _00_png = "awardencouragementextra.seg/ui/00.png";
			public const string _01_png = "awardencouragementextra.seg/ui/01.png";
			public const string _02_png = "awardencouragementextra.seg/ui/02.png";
			public const string _03_png = "awardencouragementextra.seg/ui/03.png";
			public const string _04_png = "awardencouragementextra.seg/ui/04.png";
			public const string _05_png = "awardencouragementextra.seg/ui/05.png";
			public const string _06_png = "awardencouragementextra.seg/ui/06.png";
			public const string _07_png = "awardencouragementextra.seg/ui/07.png";
			public const string _08_png = "awardencouragementextra.seg/ui/08.png";
			public const string _09_png = "awardencouragementextra.seg/ui/09.png";
			public const string _10_png = "awardencouragementextra.seg/ui/10.png";
			public const string _11_png = "awardencouragementextra.seg/ui/11.png";
			public const string _12_png = "awardencouragementextra.seg/ui/12.png";
			public const string _13_png = "awardencouragementextra.seg/ui/13.png";
			public const string _14_png = "awardencouragementextra.seg/ui/14.png";
			public const string _15_png = "awardencouragementextra.seg/ui/15.png";
			public const string _16_png = "awardencouragementextra.seg/ui/16.png";
			public const string _17_png = "awardencouragementextra.seg/ui/17.png";
			public const string _18_png = "awardencouragementextra.seg/ui/18.png";
			public const string _19_png = "awardencouragementextra.seg/ui/19.png";
			public const string _20_png = "awardencouragementextra.seg/ui/20.png";
			public const string _21_png = "awardencouragementextra.seg/ui/21.png";
			public const string _22_png = "awardencouragementextra.seg/ui/22.png";
			public const string _23_png = "awardencouragementextra.seg/ui/23.png";
			public const string _24_png = "awardencouragementextra.seg/ui/24.png";
			public const string _25_png = "awardencouragementextra.seg/ui/25.png";
			public const string _26_png = "awardencouragementextra.seg/ui/26.png";
			public const string _27_png = "awardencouragementextra.seg/ui/27.png";
			public const string _28_png = "awardencouragementextra.seg/ui/28.png";
			public const string _29_png = "awardencouragementextra.seg/ui/29.png";
			public const string _30_png = "awardencouragementextra.seg/ui/30.png";
			public const string _31_png = "awardencouragementextra.seg/ui/31.png";
			public const string _32_png = "awardencouragementextra.seg/ui/32.png";
			public const string _33_png = "awardencouragementextra.seg/ui/33.png";
			public const string _34_png = "awardencouragementextra.seg/ui/34.png";
			public const string _35_png = "awardencouragementextra.seg/ui/35.png";
			public const string _36_png = "awardencouragementextra.seg/ui/36.png";
			public const string _37_png = "awardencouragementextra.seg/ui/37.png";
			public const string _38_png = "awardencouragementextra.seg/ui/38.png";
			public const string _39_png = "awardencouragementextra.seg/ui/39.png";
			public const string _40_png = "awardencouragementextra.seg/ui/40.png";
			public const string _41_png = "awardencouragementextra.seg/ui/41.png";

			/// <summary>
			/// Forty-two entries from _00_png to _41_png; because they run in order with no gap, a
			/// path's position in this array equals the number in its file name, for example all[7]
			/// is _07_png. Inserting or removing an entry shifts every later position.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				_00_png,
				_01_png,
				_02_png,
				_03_png,
				_04_png,
				_05_png,
				_06_png,
				_07_png,
				_08_png,
				_09_png,
				_10_png,
				_11_png,
				_12_png,
				_13_png,
				_14_png,
				_15_png,
				_16_png,
				_17_png,
				_18_png,
				_19_png,
				_20_png,
				_21_png,
				_22_png,
				_23_png,
				_24_png,
				_25_png,
				_26_png,
				_27_png,
				_28_png,
				_29_png,
				_30_png,
				_31_png,
				_32_png,
				_33_png,
				_34_png,
				_35_png,
				_36_png,
				_37_png,
				_38_png,
				_39_png,
				_40_png,
				_41_png,
			};
		}

		/// <summary>
		/// This segment's audio has only voice files; there is no sound or bgm class here.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Voice files lying directly in the voice folder, plus the awardtitle subfolder as a
			/// nested class.
			/// </summary>
			public static class voice
			{
				public const string vdt00056_ogg = "awardencouragementextra.seg/audio/voice/vdt00056.ogg";
				public const string vdt00057_ogg = "awardencouragementextra.seg/audio/voice/vdt00057.ogg";
				public const string vdt00060_ogg = "awardencouragementextra.seg/audio/voice/vdt00060.ogg";

				/// <summary>
				/// Three entries, only for the files directly in voice. The nested awardtitle paths
				/// are not included, so a caller that needs both sets must read voice.all and
				/// voice.awardtitle.all.
				/// </summary>
				public static readonly string[] all = new string[]
				{
				vdt00056_ogg,
				vdt00057_ogg,
				vdt00060_ogg,
				};
				/// <summary>
				/// Paths one folder deeper, under voice/awardtitle; each string spells out the full
				/// segment-relative path rather than being built from the parent class.
				/// </summary>
				public static class awardtitle
				{
					public const string vdt00062_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00062.ogg";
					public const string vdt00063_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00063.ogg";
					public const string vdt00064_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00064.ogg";
					public const string vdt00065_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00065.ogg";
					public const string vdt00066_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00066.ogg";
					public const string vdt00067_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00067.ogg";
					public const string vdt00068_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00068.ogg";
					public const string vdt00069_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00069.ogg";
					public const string vdt00070_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00070.ogg";
					public const string vdt00071_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00071.ogg";
					public const string vdt00072_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00072.ogg";
					public const string vdt00073_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00073.ogg";
					public const string vdt00074_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00074.ogg";
					public const string vdt00075_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00075.ogg";
					public const string vdt00076_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00076.ogg";
					public const string vdt00077_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00077.ogg";
					public const string vdt00078_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00078.ogg";
					public const string vdt00079_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00079.ogg";
					public const string vdt00080_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00080.ogg";
					public const string vdt00081_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00081.ogg";
					public const string vdt00082_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00082.ogg";
					public const string vdt00083_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00083.ogg";
					public const string vdt00084_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00084.ogg";
					public const string vdt00085_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00085.ogg";
					public const string vdt00086_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00086.ogg";
					public const string vdt00087_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00087.ogg";
					public const string vdt00088_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00088.ogg";
					public const string vdt00089_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00089.ogg";
					public const string vdt00090_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00090.ogg";
					public const string vdt00091_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00091.ogg";
					public const string vdt00092_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00092.ogg";
					public const string vdt00093_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00093.ogg";
					public const string vdt00094_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00094.ogg";
					public const string vdt00095_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00095.ogg";
					public const string vdt00096_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00096.ogg";
					public const string vdt00097_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00097.ogg";
					public const string vdt00098_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00098.ogg";
					public const string vdt00099_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00099.ogg";
					public const string vdt00100_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00100.ogg";
					public const string vdt00101_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00101.ogg";
					public const string vdt00102_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00102.ogg";
					public const string vdt00105_ogg = "awardencouragementextra.seg/audio/voice/awardtitle/vdt00105.ogg";

					/// <summary>
					/// Forty-two entries: the forty-one consecutive names from vdt00062 to
					/// vdt00102, followed by vdt00105. Because of that final jump, position and
					/// number stop lining up at the end: all[0] is vdt00062 and all[40] is
					/// vdt00102, but all[41] is vdt00105, not vdt00103.
					/// </summary>
					public static readonly string[] all = new string[]
					{
						vdt00062_ogg,
						vdt00063_ogg,
						vdt00064_ogg,
						vdt00065_ogg,
						vdt00066_ogg,
						vdt00067_ogg,
						vdt00068_ogg,
						vdt00069_ogg,
						vdt00070_ogg,
						vdt00071_ogg,
						vdt00072_ogg,
						vdt00073_ogg,
						vdt00074_ogg,
						vdt00075_ogg,
						vdt00076_ogg,
						vdt00077_ogg,
						vdt00078_ogg,
						vdt00079_ogg,
						vdt00080_ogg,
						vdt00081_ogg,
						vdt00082_ogg,
						vdt00083_ogg,
						vdt00084_ogg,
						vdt00085_ogg,
						vdt00086_ogg,
						vdt00087_ogg,
						vdt00088_ogg,
						vdt00089_ogg,
						vdt00090_ogg,
						vdt00091_ogg,
						vdt00092_ogg,
						vdt00093_ogg,
						vdt00094_ogg,
						vdt00095_ogg,
						vdt00096_ogg,
						vdt00097_ogg,
						vdt00098_ogg,
						vdt00099_ogg,
						vdt00100_ogg,
						vdt00101_ogg,
						vdt00102_ogg,
						vdt00105_ogg,
					};
				}
			}
		}
	}


	/// <summary>
	/// characterconsolidate.seg
	/// </summary>
	public static class characterconsolidate_seg
	{

		/// <summary>
		/// Two prefab paths for this segment, following the same naming rule as the other prefab
		/// classes.
		/// </summary>
		public static class prefab
		{
			public const string ui_wnd_characterconsolidate_prefab = "characterconsolidate.seg/prefab/ui_wnd_characterconsolidate.prefab";
			public const string ui_wnd_exreward_prefab = "characterconsolidate.seg/prefab/ui_wnd_exreward.prefab";

			/// <summary>
			/// Two entries, in declaration order.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				ui_wnd_characterconsolidate_prefab,
				ui_wnd_exreward_prefab,
			};
		}

		/// <summary>
		/// The sound and voice folders each keep a separate all; this class adds none that joins
		/// them.
		/// </summary>
		public static class audio
		{
			public static class sound
			{
				/// <summary>
				/// Two sound files with consecutive numbers; their all keeps the same order.
				/// </summary>
				public const string sfxcggg01137_ogg = "characterconsolidate.seg/audio/sound/sfxcggg01137.ogg";
				public const string sfxcggg01138_ogg = "characterconsolidate.seg/audio/sound/sfxcggg01138.ogg";

				public static readonly string[] all = new string[]
				{
					sfxcggg01137_ogg,
					sfxcggg01138_ogg,
				};
			}
			/// <summary>
			/// Three voice files with consecutive numbers, listed in declaration order by the all
			/// below.
			/// </summary>
			public static class voice
			{
				public const string vhzty00020_ogg = "characterconsolidate.seg/audio/voice/vhzty00020.ogg";
				public const string vhzty00021_ogg = "characterconsolidate.seg/audio/voice/vhzty00021.ogg";
				public const string vhzty00022_ogg = "characterconsolidate.seg/audio/voice/vhzty00022.ogg";

				public static readonly string[] all = new string[]
				{
					vhzty00020_ogg,
					vhzty00021_ogg,
					vhzty00022_ogg,
				};
			}
		}
	}


	/// <summary>
	/// comaddition.seg
	/// </summary>
	public static class comaddition_seg
	{

		/// <summary>
		/// Prefab folder of this segment; its four constants and its all follow the same naming and
		/// ordering rules as the other prefab classes.
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// The file name already has double underscores at both ends, and the dot adds one
			/// more, which gives __loading___prefab; the underscore count matters when typing the
			/// name.
			/// </summary>
			public const string __loading___prefab = "comaddition.seg/prefab/__loading__.prefab";
			public const string ui_frm_assetsdownload_prefab = "comaddition.seg/prefab/ui_frm_assetsdownload.prefab";
			public const string ui_frm_mapdownload_prefab = "comaddition.seg/prefab/ui_frm_mapdownload.prefab";
			public const string ui_wnd_vipwindow_prefab = "comaddition.seg/prefab/ui_wnd_vipwindow.prefab";

			/// <summary>
			/// Four entries, in declaration order.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				__loading___prefab,
				ui_frm_assetsdownload_prefab,
				ui_frm_mapdownload_prefab,
				ui_wnd_vipwindow_prefab,
			};
		}


		/// <summary>
		/// Only the mapicon subfolder sits under ui here, and it is the only place this segment
		/// lists images.
		/// </summary>
		public static class ui
		{
			/// <summary>
			/// Eighteen map images numbered map01 to map18 with two-digit padding, so string order
			/// and numeric order agree.
			/// </summary>
			public static class mapicon
			{
				public const string map01_png = "comaddition.seg/ui/mapicon/map01.png";
				public const string map02_png = "comaddition.seg/ui/mapicon/map02.png";
				public const string map03_png = "comaddition.seg/ui/mapicon/map03.png";
				public const string map04_png = "comaddition.seg/ui/mapicon/map04.png";
				public const string map05_png = "comaddition.seg/ui/mapicon/map05.png";
				public const string map06_png = "comaddition.seg/ui/mapicon/map06.png";
				public const string map07_png = "comaddition.seg/ui/mapicon/map07.png";
				public const string map08_png = "comaddition.seg/ui/mapicon/map08.png";
				public const string map09_png = "comaddition.seg/ui/mapicon/map09.png";
				public const string map10_png = "comaddition.seg/ui/mapicon/map10.png";
				public const string map11_png = "comaddition.seg/ui/mapicon/map11.png";
				public const string map12_png = "comaddition.seg/ui/mapicon/map12.png";
				public const string map13_png = "comaddition.seg/ui/mapicon/map13.png";
				public const string map14_png = "comaddition.seg/ui/mapicon/map14.png";
				public const string map15_png = "comaddition.seg/ui/mapicon/map15.png";
				public const string map16_png = "comaddition.seg/ui/mapicon/map16.png";
				public const string map17_png = "comaddition.seg/ui/mapicon/map17.png";
				public const string map18_png = "comaddition.seg/ui/mapicon/map18.png";

				/// <summary>
				/// Eighteen entries in order; because numbering starts at 01, all[i] holds the file
				/// numbered i + 1, for example all[0] is map01_png and all[17] is map18_png.
				/// </summary>
				public static readonly string[] all = new string[]
				{
				map01_png,
				map02_png,
				map03_png,
				map04_png,
				map05_png,
				map06_png,
				map07_png,
				map08_png,
				map09_png,
				map10_png,
				map11_png,
				map12_png,
				map13_png,
				map14_png,
				map15_png,
				map16_png,
				map17_png,
				map18_png,
				};
			}
		}
	}
}
