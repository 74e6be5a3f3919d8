/*
 * Holds the story-map asset keys as string constants, nested so that each class path mirrors the
 * folder path after the shared "_com#storymap/" prefix. A key's identifier is its file name with
 * the dot before the extension turned into an underscore; for example,
 * "sprite_coursetask.controller" becomes sprite_coursetask_controller. Most classes also expose an
 * `all` array that lists that class's own keys in declaration order and leaves out those of nested
 * classes. Nothing here holds changing state or needs a call order: the consts are fixed values,
 * and each `all` array is built during type initialization, before first use.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.R.Main
{
	/// <summary>
	/// Root of the key tree; it declares no keys or `all` array of its own, so every lookup goes
	/// through one of the nested folder classes.
	/// </summary>
	public static class _com_storymap
	{
		/// <summary>
		/// Keys for the animator controller assets in the animator folder.
		/// </summary>
		public static class animator
		{
			/// <summary>
			/// Being a const, this value is copied into any code that references it when that code
			/// is built. If the text changes, referencing assemblies must be rebuilt too, or they
			/// keep the old path.
			/// </summary>
			public const string sprite_coursetask_controller = "_com#storymap/animator/sprite_coursetask.controller";
			/// <summary>
			/// Identifiers for file names with non-ASCII characters start with an underscore, and
			/// the path string keeps the original file name. The string, not the identifier, is the
			/// value callers receive.
			/// </summary>
			public const string _li_wu_he_controller = "_com#storymap/animator/礼物盒.controller";
			/// <summary>
			/// Holds the two keys above in declaration order, so all.Length is 2. readonly fixes
			/// only the array reference: its elements can still be assigned, and any such change is
			/// seen by every other reader.
			/// </summary>
			public static readonly string[] all = new string[] {
				sprite_coursetask_controller,
				_li_wu_he_controller
			};
		}

		/// <summary>
		/// Keys for the two material assets in the material folder. A third .mat key is kept under
		/// prefab.b, not here.
		/// </summary>
		public static class material
		{
			public const string _xia_zai_zhe_zhao_mat = "_com#storymap/material/下载遮罩.mat";
			public const string _bian_yuan_fa_guang_mat = "_com#storymap/material/边缘发光.mat";
			/// <summary>
			/// Same pattern as animator.all: two entries, in declaration order.
			/// </summary>
			public static readonly string[] all = new string[] {
				_xia_zai_zhe_zhao_mat,
				_bian_yuan_fa_guang_mat
			};
		}

		/// <summary>
		/// Keys for prefabs directly in the prefab folder. Variants kept in the subfolders b, c and
		/// ui live in the nested classes further down.
		/// </summary>
		public static class prefab
		{
			public const string checkpointdownloadtip_prefab = "_com#storymap/prefab/checkpointdownloadtip.prefab";
			public const string checkpointlessonobject_prefab = "_com#storymap/prefab/checkpointlessonobject.prefab";
			public const string checkpointobjectbase_prefab = "_com#storymap/prefab/checkpointobjectbase.prefab";
			public const string checkpointtestingobject_prefab = "_com#storymap/prefab/checkpointtestingobject.prefab";
			public const string selectedwordboard_prefab = "_com#storymap/prefab/selectedwordboard.prefab";
			public const string spritebox_prefab = "_com#storymap/prefab/spritebox.prefab";
			public const string spriteegg_prefab = "_com#storymap/prefab/spriteegg.prefab";
			public const string storymapcamera_prefab = "_com#storymap/prefab/storymapcamera.prefab";
			public const string wordboardbase_prefab = "_com#storymap/prefab/wordboardbase.prefab";
			public const string wordboardbosslocked_prefab = "_com#storymap/prefab/wordboardbosslocked.prefab";
			public const string wordboardbossunlocked_prefab = "_com#storymap/prefab/wordboardbossunlocked.prefab";
			public const string wordboardcurrent02_prefab = "_com#storymap/prefab/wordboardcurrent02.prefab";
			public const string wordboardcurrent03_prefab = "_com#storymap/prefab/wordboardcurrent03.prefab";
			public const string wordboardcurrent04_prefab = "_com#storymap/prefab/wordboardcurrent04.prefab";
			public const string wordboardcurrent05_prefab = "_com#storymap/prefab/wordboardcurrent05.prefab";
			public const string wordboardcurrent06_prefab = "_com#storymap/prefab/wordboardcurrent06.prefab";
			public const string wordboardcurrenttesting_prefab = "_com#storymap/prefab/wordboardcurrenttesting.prefab";
			public const string wordboardlocked02_prefab = "_com#storymap/prefab/wordboardlocked02.prefab";
			public const string wordboardlocked03_prefab = "_com#storymap/prefab/wordboardlocked03.prefab";
			public const string wordboardlocked04_prefab = "_com#storymap/prefab/wordboardlocked04.prefab";
			public const string wordboardlocked05_prefab = "_com#storymap/prefab/wordboardlocked05.prefab";
			public const string wordboardlocked06_prefab = "_com#storymap/prefab/wordboardlocked06.prefab";
			public const string wordboardlockedtesting_prefab = "_com#storymap/prefab/wordboardlockedtesting.prefab";
			public const string wordboardothermaplocked_prefab = "_com#storymap/prefab/wordboardothermaplocked.prefab";
			public const string wordboardothermapunlocked_prefab = "_com#storymap/prefab/wordboardothermapunlocked.prefab";
			public const string wordboardskipped02_prefab = "_com#storymap/prefab/wordboardskipped02.prefab";
			public const string wordboardskipped03_prefab = "_com#storymap/prefab/wordboardskipped03.prefab";
			public const string wordboardskipped04_prefab = "_com#storymap/prefab/wordboardskipped04.prefab";
			public const string wordboardskipped05_prefab = "_com#storymap/prefab/wordboardskipped05.prefab";
			public const string wordboardskipped06_prefab = "_com#storymap/prefab/wordboardskipped06.prefab";
			public const string wordboardskippedtesting_prefab = "_com#storymap/prefab/wordboardskippedtesting.prefab";
			public const string wordboardstartvideo_prefab = "_com#storymap/prefab/wordboardstartvideo.prefab";
			public const string wordboardunlocked02_prefab = "_com#storymap/prefab/wordboardunlocked02.prefab";
			public const string wordboardunlocked03_prefab = "_com#storymap/prefab/wordboardunlocked03.prefab";
			public const string wordboardunlocked04_prefab = "_com#storymap/prefab/wordboardunlocked04.prefab";
			public const string wordboardunlocked05_prefab = "_com#storymap/prefab/wordboardunlocked05.prefab";
			public const string wordboardunlocked06_prefab = "_com#storymap/prefab/wordboardunlocked06.prefab";
			public const string wordboardunlockedtesting_prefab = "_com#storymap/prefab/wordboardunlockedtesting.prefab";
			/// <summary>
			/// Last key of this class and last entry in prefab.all. Both places must be edited
			/// together, since the array is written out by hand and does not discover keys on its
			/// own.
			/// </summary>
			public const string _zhong_dian_guan_ka_prefab = "_com#storymap/prefab/终点关卡.prefab";
			/// <summary>
			/// Lists the 39 keys declared directly in prefab, from checkpointdownloadtip_prefab to
			/// _zhong_dian_guan_ka_prefab, in declaration order. It does not include keys from b,
			/// c, ui or ui.entrybutton. A caller wanting every prefab path must concatenate those
			/// arrays as well.
			/// </summary>
			public static readonly string[] all = new string[] {
				checkpointdownloadtip_prefab,
				checkpointlessonobject_prefab,
				checkpointobjectbase_prefab,
				checkpointtestingobject_prefab,
				selectedwordboard_prefab,
				spritebox_prefab,
				spriteegg_prefab,
				storymapcamera_prefab,
				wordboardbase_prefab,
				wordboardbosslocked_prefab,
				wordboardbossunlocked_prefab,
				wordboardcurrent02_prefab,
				wordboardcurrent03_prefab,
				wordboardcurrent04_prefab,
				wordboardcurrent05_prefab,
				wordboardcurrent06_prefab,
				wordboardcurrenttesting_prefab,
				wordboardlocked02_prefab,
				wordboardlocked03_prefab,
				wordboardlocked04_prefab,
				wordboardlocked05_prefab,
				wordboardlocked06_prefab,
				wordboardlockedtesting_prefab,
				wordboardothermaplocked_prefab,
				wordboardothermapunlocked_prefab,
				wordboardskipped02_prefab,
				wordboardskipped03_prefab,
				wordboardskipped04_prefab,
				wordboardskipped05_prefab,
				wordboardskipped06_prefab,
				wordboardskippedtesting_prefab,
				wordboardstartvideo_prefab,
				wordboardunlocked02_prefab,
				wordboardunlocked03_prefab,
				wordboardunlocked04_prefab,
				wordboardunlocked05_prefab,
				wordboardunlocked06_prefab,
				wordboardunlockedtesting_prefab,
				_zhong_dian_guan_ka_prefab
			};

			/// <summary>
			/// Keys under prefab/b/. Several identifiers here, such as wordboardlocked_prefab, also
			/// appear in class c. Code must qualify them with the class name, because importing
			/// both classes with using static would make the bare name ambiguous.
			/// </summary>
			public static class b
			{
				/// <summary>
				/// Resolves to "_com#storymap/prefab/b/wordboardcurrent.prefab". The same
				/// identifier in class c resolves to ".../prefab/c/wordboardcurrent.prefab", so the
				/// enclosing class alone decides which file is meant.
				/// </summary>
				public const string wordboardcurrent_prefab = "_com#storymap/prefab/b/wordboardcurrent.prefab";
				public const string wordboardcurrent01_prefab = "_com#storymap/prefab/b/wordboardcurrent01.prefab";
				public const string wordboardlocked_prefab = "_com#storymap/prefab/b/wordboardlocked.prefab";
				public const string wordboardskipped_prefab = "_com#storymap/prefab/b/wordboardskipped.prefab";
				public const string wordboardunlocked_prefab = "_com#storymap/prefab/b/wordboardunlocked.prefab";
				/// <summary>
				/// A material key kept in the prefab/b folder. The class groups keys by folder
				/// rather than by asset type.
				/// </summary>
				public const string _qu_se_mat = "_com#storymap/prefab/b/去色.mat";
				/// <summary>
				/// Six entries: five .prefab keys and the .mat key, in declaration order. Code that
				/// expects every entry of this array to be a prefab will meet one material.
				/// </summary>
				public static readonly string[] all = new string[] {
					wordboardcurrent_prefab,
					wordboardcurrent01_prefab,
					wordboardlocked_prefab,
					wordboardskipped_prefab,
					wordboardunlocked_prefab,
					_qu_se_mat
				};
			}

			/// <summary>
			/// Keys under prefab/c/. It has four of the five names found in class b and lacks a
			/// counterpart to wordboardcurrent01_prefab.
			/// </summary>
			public static class c
			{
				public const string wordboardcurrent_prefab = "_com#storymap/prefab/c/wordboardcurrent.prefab";
				public const string wordboardlocked_prefab = "_com#storymap/prefab/c/wordboardlocked.prefab";
				public const string wordboardskipped_prefab = "_com#storymap/prefab/c/wordboardskipped.prefab";
				public const string wordboardunlocked_prefab = "_com#storymap/prefab/c/wordboardunlocked.prefab";
				/// <summary>
				/// Four entries in declaration order; for example, all[1] is the locked word-board
				/// path under prefab/c/.
				/// </summary>
				public static readonly string[] all = new string[] {
					wordboardcurrent_prefab,
					wordboardlocked_prefab,
					wordboardskipped_prefab,
					wordboardunlocked_prefab
				};
			}

			/// <summary>
			/// Keys for prefabs under prefab/ui/. Button prefabs one folder deeper live in the
			/// nested entrybutton class.
			/// </summary>
			public static class ui
			{
				public const string character_prefab = "_com#storymap/prefab/ui/character.prefab";
				public const string learningplanbutton_prefab = "_com#storymap/prefab/ui/learningplanbutton.prefab";
				public const string term_prefab = "_com#storymap/prefab/ui/term.prefab";
				public const string ui_frm_entrymenu_prefab = "_com#storymap/prefab/ui/ui_frm_entrymenu.prefab";
				public const string ui_frm_storymap_prefab = "_com#storymap/prefab/ui/ui_frm_storymap.prefab";
				public const string ui_wnd_characterlocation_prefab = "_com#storymap/prefab/ui/ui_wnd_characterlocation.prefab";
				public const string ui_wnd_lessoninfo_prefab = "_com#storymap/prefab/ui/ui_wnd_lessoninfo.prefab";
				public const string ui_wnd_lessonlimit_prefab = "_com#storymap/prefab/ui/ui_wnd_lessonlimit.prefab";
				/// <summary>
				/// Lists the 8 keys above in declaration order; the 7 entrybutton keys are not
				/// included.
				/// </summary>
				public static readonly string[] all = new string[] {
					character_prefab,
					learningplanbutton_prefab,
					term_prefab,
					ui_frm_entrymenu_prefab,
					ui_frm_storymap_prefab,
					ui_wnd_characterlocation_prefab,
					ui_wnd_lessoninfo_prefab,
					ui_wnd_lessonlimit_prefab
				};

				/// <summary>
				/// Keys under prefab/ui/entrybutton/, the deepest folder level in this tree,
				/// reached as _com_storymap.prefab.ui.entrybutton.
				/// </summary>
				public static class entrybutton
				{
					/// <summary>
					/// The identifier repeats the folder-free file name, so the class path is what
					/// ties it to "prefab/ui/entrybutton/".
					/// </summary>
					public const string entrybuttonanimation_prefab = "_com#storymap/prefab/ui/entrybutton/entrybuttonanimation.prefab";
					public const string entrybuttonbase_prefab = "_com#storymap/prefab/ui/entrybutton/entrybuttonbase.prefab";
					public const string entrybuttonextracurricular_prefab = "_com#storymap/prefab/ui/entrybutton/entrybuttonextracurricular.prefab";
					public const string entrybuttonsprite_prefab = "_com#storymap/prefab/ui/entrybutton/entrybuttonsprite.prefab";
					public const string entrybuttontraining_prefab = "_com#storymap/prefab/ui/entrybutton/entrybuttontraining.prefab";
					public const string entrybuttonwordlibrary_prefab = "_com#storymap/prefab/ui/entrybutton/entrybuttonwordlibrary.prefab";
					public const string entryholidaygame_prefab = "_com#storymap/prefab/ui/entrybutton/entryholidaygame.prefab";
					/// <summary>
					/// Seven entries, matching the seven consts above one for one and in the same
					/// order.
					/// </summary>
					public static readonly string[] all = new string[] {
						entrybuttonanimation_prefab,
						entrybuttonbase_prefab,
						entrybuttonextracurricular_prefab,
						entrybuttonsprite_prefab,
						entrybuttontraining_prefab,
						entrybuttonwordlibrary_prefab,
						entryholidaygame_prefab
					};
				}
			}
		}

		/// <summary>
		/// Keys for loose .png textures in the texture folder. Image keys for the UI live under the
		/// separate ui class.
		/// </summary>
		public static class texture
		{
			public const string _ce_shi_guan_ka1_png = "_com#storymap/texture/测试关卡1.png";
			public const string _ce_shi_guan_ka2_png = "_com#storymap/texture/测试关卡2.png";
			public const string _ce_shi_guan_ka3_png = "_com#storymap/texture/测试关卡3.png";
			public const string _zhong_dian_png = "_com#storymap/texture/终点.png";
			public const string _ke_cheng_guan_ka1_png = "_com#storymap/texture/课程关卡1.png";
			public const string _ke_cheng_guan_ka2_png = "_com#storymap/texture/课程关卡2.png";
			public const string _ke_cheng_guan_ka3_png = "_com#storymap/texture/课程关卡3.png";
			/// <summary>
			/// Seven entries, in declaration order rather than sorted by identifier; for example,
			/// all[3] is _zhong_dian_png.
			/// </summary>
			public static readonly string[] all = new string[] {
				_ce_shi_guan_ka1_png,
				_ce_shi_guan_ka2_png,
				_ce_shi_guan_ka3_png,
				_zhong_dian_png,
				_ke_cheng_guan_ka1_png,
				_ke_cheng_guan_ka2_png,
				_ke_cheng_guan_ka3_png
			};
		}

		/// <summary>
		/// Groups the audio subfolders. It has no `all` array, so there is no single list of every
		/// audio key.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Keys for sound-effect clips in audio/sound/.
			/// </summary>
			public static class sound
			{
				public const string sfxcgdt01002_ogg = "_com#storymap/audio/sound/sfxcgdt01002.ogg";
				public const string sfxcgdt01015_ogg = "_com#storymap/audio/sound/sfxcgdt01015.ogg";
				public const string sfxcgdt01016_ogg = "_com#storymap/audio/sound/sfxcgdt01016.ogg";
				public const string sfxcgdt01017_ogg = "_com#storymap/audio/sound/sfxcgdt01017.ogg";
				public const string sfxcgdt01024_ogg = "_com#storymap/audio/sound/sfxcgdt01024.ogg";
				public const string sfxcgdt01025_ogg = "_com#storymap/audio/sound/sfxcgdt01025.ogg";
				public const string sfxcgdt01029_ogg = "_com#storymap/audio/sound/sfxcgdt01029.ogg";
				/// <summary>
				/// Seven entries; the numeric parts of the names are not consecutive, so an index
				/// into this array cannot be derived from a file number.
				/// </summary>
				public static readonly string[] all = new string[] {
					sfxcgdt01002_ogg,
					sfxcgdt01015_ogg,
					sfxcgdt01016_ogg,
					sfxcgdt01017_ogg,
					sfxcgdt01024_ogg,
					sfxcgdt01025_ogg,
					sfxcgdt01029_ogg
				};
			}

			/// <summary>
			/// Keys for voice clips in audio/voice/. The numbering has gaps, so a key built by
			/// formatting a number, for example "vdt00014", need not match any declared path.
			/// </summary>
			public static class voice
			{
				public const string vdt00001_ogg = "_com#storymap/audio/voice/vdt00001.ogg";
				public const string vdt00002_ogg = "_com#storymap/audio/voice/vdt00002.ogg";
				public const string vdt00003_ogg = "_com#storymap/audio/voice/vdt00003.ogg";
				public const string vdt00004_ogg = "_com#storymap/audio/voice/vdt00004.ogg";
				public const string vdt00005_ogg = "_com#storymap/audio/voice/vdt00005.ogg";
				public const string vdt00006_ogg = "_com#storymap/audio/voice/vdt00006.ogg";
				public const string vdt00007_ogg = "_com#storymap/audio/voice/vdt00007.ogg";
				public const string vdt00008_ogg = "_com#storymap/audio/voice/vdt00008.ogg";
				public const string vdt00009_ogg = "_com#storymap/audio/voice/vdt00009.ogg";
				public const string vdt00010_ogg = "_com#storymap/audio/voice/vdt00010.ogg";
				public const string vdt00011_ogg = "_com#storymap/audio/voice/vdt00011.ogg";
				public const string vdt00012_ogg = "_com#storymap/audio/voice/vdt00012.ogg";
				public const string vdt00013_ogg = "_com#storymap/audio/voice/vdt00013.ogg";
				public const string vdt00015_ogg = "_com#storymap/audio/voice/vdt00015.ogg";
				public const string vdt00017_ogg = "_com#storymap/audio/voice/vdt00017.ogg";
				public const string vdt00019_ogg = "_com#storymap/audio/voice/vdt00019.ogg";
				public const string vdt00020_ogg = "_com#storymap/audio/voice/vdt00020.ogg";
				public const string vdt00021_ogg = "_com#storymap/audio/voice/vdt00021.ogg";
				public const string vdt00022_ogg = "_com#storymap/audio/voice/vdt00022.ogg";
				public const string vdt00023_ogg = "_com#storymap/audio/voice/vdt00023.ogg";
				public const string vdt00025_ogg = "_com#storymap/audio/voice/vdt00025.ogg";
				public const string vdt00027_ogg = "_com#storymap/audio/voice/vdt00027.ogg";
				public const string vdt00028_ogg = "_com#storymap/audio/voice/vdt00028.ogg";
				public const string vdt00029_ogg = "_com#storymap/audio/voice/vdt00029.ogg";
				public const string vdt00040_ogg = "_com#storymap/audio/voice/vdt00040.ogg";
				public const string vdt00041_ogg = "_com#storymap/audio/voice/vdt00041.ogg";
				public const string vdt00042_ogg = "_com#storymap/audio/voice/vdt00042.ogg";
				public const string vdt00043_ogg = "_com#storymap/audio/voice/vdt00043.ogg";
				public const string vdt00044_ogg = "_com#storymap/audio/voice/vdt00044.ogg";
				public const string vdt00045_ogg = "_com#storymap/audio/voice/vdt00045.ogg";
				public const string vdt00046_ogg = "_com#storymap/audio/voice/vdt00046.ogg";
				public const string vdt00047_ogg = "_com#storymap/audio/voice/vdt00047.ogg";
				public const string vdt00048_ogg = "_com#storymap/audio/voice/vdt00048.ogg";
				public const string vdt00049_ogg = "_com#storymap/audio/voice/vdt00049.ogg";
				public const string vdt00050_ogg = "_com#storymap/audio/voice/vdt00050.ogg";
				public const string vdt00051_ogg = "_com#storymap/audio/voice/vdt00051.ogg";
				public const string vdt00052_ogg = "_com#storymap/audio/voice/vdt00052.ogg";
				public const string vdt00053_ogg = "_com#storymap/audio/voice/vdt00053.ogg";
				public const string vdt00054_ogg = "_com#storymap/audio/voice/vdt00054.ogg";
				public const string vdt00106_ogg = "_com#storymap/audio/voice/vdt00106.ogg";
				public const string vjld02041_ogg = "_com#storymap/audio/voice/vjld02041.ogg";
				public const string vjld09009_ogg = "_com#storymap/audio/voice/vjld09009.ogg";
				public const string vjld10017_ogg = "_com#storymap/audio/voice/vjld10017.ogg";
				public const string vyxxj01001_ogg = "_com#storymap/audio/voice/vyxxj01001.ogg";
				/// <summary>
				/// Shares its base name with lessoninfo._shu_liang_png. Folder and extension
				/// differ, so the two keys are distinct strings.
				/// </summary>
				public const string _shu_liang_ogg = "_com#storymap/audio/voice/数量.ogg";
				public const string _shen_ti_ogg = "_com#storymap/audio/voice/身体.ogg";
				/// <summary>
				/// Lists all 46 voice keys in declaration order, ending with the two non-ASCII
				/// entries. An added clip must be appended here by hand to appear in the list.
				/// </summary>
				public static readonly string[] all = new string[] {
					vdt00001_ogg,
					vdt00002_ogg,
					vdt00003_ogg,
					vdt00004_ogg,
					vdt00005_ogg,
					vdt00006_ogg,
					vdt00007_ogg,
					vdt00008_ogg,
					vdt00009_ogg,
					vdt00010_ogg,
					vdt00011_ogg,
					vdt00012_ogg,
					vdt00013_ogg,
					vdt00015_ogg,
					vdt00017_ogg,
					vdt00019_ogg,
					vdt00020_ogg,
					vdt00021_ogg,
					vdt00022_ogg,
					vdt00023_ogg,
					vdt00025_ogg,
					vdt00027_ogg,
					vdt00028_ogg,
					vdt00029_ogg,
					vdt00040_ogg,
					vdt00041_ogg,
					vdt00042_ogg,
					vdt00043_ogg,
					vdt00044_ogg,
					vdt00045_ogg,
					vdt00046_ogg,
					vdt00047_ogg,
					vdt00048_ogg,
					vdt00049_ogg,
					vdt00050_ogg,
					vdt00051_ogg,
					vdt00052_ogg,
					vdt00053_ogg,
					vdt00054_ogg,
					vdt00106_ogg,
					vjld02041_ogg,
					vjld09009_ogg,
					vjld10017_ogg,
					vyxxj01001_ogg,
					_shu_liang_ogg,
					_shen_ti_ogg
				};
			}

			/// <summary>
			/// Holds a single music key and, unlike most classes here, no `all` array. Code that
			/// walks `all` arrays will not find this path.
			/// </summary>
			public static class bgm
			{
				/// <summary>
				/// The only key in bgm, so it must be referenced directly by name.
				/// </summary>
				public const string bgmcgdt01009_ogg = "_com#storymap/audio/bgm/bgmcgdt01009.ogg";
			}
		}

		/// <summary>
		/// Groups the UI image folders. Like audio, it has no `all` array of its own.
		/// </summary>
		public static class ui
		{
			/// <summary>
			/// Keys for .png images in ui/abtest/. Each image name comes with a counterpart whose
			/// name adds _lei_xing_di_ban.
			/// </summary>
			public static class abtest
			{
				public const string _yi_xue_png = "_com#storymap/ui/abtest/已学.png";
				public const string _yi_xue_lei_xing_di_ban_png = "_com#storymap/ui/abtest/已学类型底板.png";
				public const string _yi_tiao_guo_png = "_com#storymap/ui/abtest/已跳过.png";
				public const string _yi_tiao_guo_lei_xing_di_ban_png = "_com#storymap/ui/abtest/已跳过类型底板.png";
				public const string _wei_xue_png = "_com#storymap/ui/abtest/未学.png";
				public const string _wei_xue_lei_xing_di_ban_png = "_com#storymap/ui/abtest/未学类型底板.png";
				public const string _zheng_zai_xue_png = "_com#storymap/ui/abtest/正在学.png";
				public const string _zheng_zai_xue_lei_xing_di_ban_png = "_com#storymap/ui/abtest/正在学类型底板.png";
				/// <summary>
				/// Eight entries, with each image followed by its _lei_xing_di_ban partner. An
				/// image key therefore sits at an even index and its partner at the next odd one,
				/// for example all[0] and all[1].
				/// </summary>
				public static readonly string[] all = new string[] {
					_yi_xue_png,
					_yi_xue_lei_xing_di_ban_png,
					_yi_tiao_guo_png,
					_yi_tiao_guo_lei_xing_di_ban_png,
					_wei_xue_png,
					_wei_xue_lei_xing_di_ban_png,
					_zheng_zai_xue_png,
					_zheng_zai_xue_lei_xing_di_ban_png
				};
			}

			/// <summary>
			/// Keys in ui/lessoninfo/ plus two nested subfolder classes. The `all` array below
			/// covers only the two files directly in this folder.
			/// </summary>
			public static class lessoninfo
			{
				/// <summary>
				/// Shares its base name with audio.voice._shu_liang_ogg; the class path keeps the
				/// two apart.
				/// </summary>
				public const string _shu_liang_png = "_com#storymap/ui/lessoninfo/数量.png";
				public const string _shen_ti_png = "_com#storymap/ui/lessoninfo/身体.png";
				/// <summary>
				/// Two entries, and neither comes from characterbg or normal.
				/// </summary>
				public static readonly string[] all = new string[] {
					_shu_liang_png,
					_shen_ti_png
				};

				/// <summary>
				/// Keys for background images in ui/lessoninfo/characterbg/.
				/// </summary>
				public static class characterbg
				{
					public const string blankflower_png = "_com#storymap/ui/lessoninfo/characterbg/blankflower.png";
					public const string character_learned_png = "_com#storymap/ui/lessoninfo/characterbg/character_learned.png";
					public const string character_learned_term_png = "_com#storymap/ui/lessoninfo/characterbg/character_learned_term.png";
					public const string character_learning_png = "_com#storymap/ui/lessoninfo/characterbg/character_learning.png";
					public const string character_learning_term_png = "_com#storymap/ui/lessoninfo/characterbg/character_learning_term.png";
					public const string character_unlearn_png = "_com#storymap/ui/lessoninfo/characterbg/character_unlearn.png";
					public const string character_unlearn_term_png = "_com#storymap/ui/lessoninfo/characterbg/character_unlearn_term.png";
					/// <summary>
					/// The identifier matches the file name exactly as spelled in the path.
					/// Renaming one without the other would break the match between them.
					/// </summary>
					public const string charactet_skip_png = "_com#storymap/ui/lessoninfo/characterbg/charactet_skip.png";
					public const string charactet_skip_term_png = "_com#storymap/ui/lessoninfo/characterbg/charactet_skip_term.png";
					public const string flower_png = "_com#storymap/ui/lessoninfo/characterbg/flower.png";
					/// <summary>
					/// Ten entries in declaration order, from blankflower_png to flower_png.
					/// </summary>
					public static readonly string[] all = new string[] {
						blankflower_png,
						character_learned_png,
						character_learned_term_png,
						character_learning_png,
						character_learning_term_png,
						character_unlearn_png,
						character_unlearn_term_png,
						charactet_skip_png,
						charactet_skip_term_png,
						flower_png
					};
				}

				/// <summary>
				/// Keys in ui/lessoninfo/normal/. Each base name comes as a 0 and 1 pair.
				/// </summary>
				public static class normal
				{
					public const string globebottom0_png = "_com#storymap/ui/lessoninfo/normal/globebottom0.png";
					public const string globebottom1_png = "_com#storymap/ui/lessoninfo/normal/globebottom1.png";
					public const string globering0_png = "_com#storymap/ui/lessoninfo/normal/globering0.png";
					public const string globering1_png = "_com#storymap/ui/lessoninfo/normal/globering1.png";
					public const string globle0_png = "_com#storymap/ui/lessoninfo/normal/globle0.png";
					public const string globle1_png = "_com#storymap/ui/lessoninfo/normal/globle1.png";
					/// <summary>
					/// Six entries, with each 0 variant directly before its 1 variant. For example,
					/// all[2] is globering0_png and all[3] is globering1_png.
					/// </summary>
					public static readonly string[] all = new string[] {
						globebottom0_png,
						globebottom1_png,
						globering0_png,
						globering1_png,
						globle0_png,
						globle1_png
					};
				}
			}

			/// <summary>
			/// Keys for the images in ui/wordimage/. The folder part of each file name is separated
			/// by a single underscore, which turns into the double underscore in the identifiers.
			/// </summary>
			public static class wordimage
			{
				public const string _yi__zi_xing_png = "_com#storymap/ui/wordimage/一_字形.png";
				public const string _san__zi_xing_png = "_com#storymap/ui/wordimage/三_字形.png";
				public const string _e__zi_xing_png = "_com#storymap/ui/wordimage/二_字形.png";
				public const string _ren__zi_xing_png = "_com#storymap/ui/wordimage/人_字形.png";
				public const string _si__zi_xing_png = "_com#storymap/ui/wordimage/四_字形.png";
				public const string _da__zi_xing_png = "_com#storymap/ui/wordimage/大_字形.png";
				public const string _xiao__zi_xing_png = "_com#storymap/ui/wordimage/小_字形.png";
				public const string _shou__zi_xing_png = "_com#storymap/ui/wordimage/手_字形.png";
				public const string _ri__zi_xing_png = "_com#storymap/ui/wordimage/日_字形.png";
				public const string _yue__zi_xing_png = "_com#storymap/ui/wordimage/月_字形.png";
				/// <summary>
				/// Ten entries in declaration order. The order follows the declarations above, not
				/// any numeric value in the names.
				/// </summary>
				public static readonly string[] all = new string[] {
					_yi__zi_xing_png,
					_san__zi_xing_png,
					_e__zi_xing_png,
					_ren__zi_xing_png,
					_si__zi_xing_png,
					_da__zi_xing_png,
					_xiao__zi_xing_png,
					_shou__zi_xing_png,
					_ri__zi_xing_png,
					_yue__zi_xing_png
				};
			}

			/// <summary>
			/// Keys for the folder whose non-ASCII name gives this class its underscore-prefixed
			/// identifier.
			/// </summary>
			public static class _di_tuui_jia_zai
			{
				public const string _you_yong_bi_sai_png = "_com#storymap/ui/地图ui加载/游泳比赛.png";
				/// <summary>
				/// The path string contains a space before ".png", and the identifier shows it as a
				/// trailing underscore. The string as written is the key, so trimming the space
				/// would change which asset it names.
				/// </summary>
				public const string _sai_long_zhou__png = "_com#storymap/ui/地图ui加载/赛龙舟 .png";
				/// <summary>
				/// Two entries in declaration order.
				/// </summary>
				public static readonly string[] all = new string[] {
					_you_yong_bi_sai_png,
					_sai_long_zhou__png
				};
			}

			/// <summary>
			/// Holds one image key and no `all` array, the same shape as audio.bgm.
			/// </summary>
			public static class giftbox
			{
				/// <summary>
				/// The only key in giftbox. The animator class holds a related controller key
				/// separately.
				/// </summary>
				public const string giftbox_png = "_com#storymap/ui/giftbox/giftbox.png";
			}
		}
	}
}
