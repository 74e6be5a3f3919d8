#pragma warning disable 0109

namespace Hotfix
{
#region Constant
	namespace ChineseCharacter.R.Misc.History
	{
		/// <summary>
		/// hscharactertaoyuanming.seg
		///	</summary>
		public static class hscharactertaoyuanming_seg
		{
		/// <summary>
		/// prefab
		///	</summary>
		public static class prefab
		{

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0102.prefab
			///	</summary>
			public const string taoyuanming0102_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0102.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0103.prefab
			///	</summary>
			public const string taoyuanming0103_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0103.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0104.prefab
			///	</summary>
			public const string taoyuanming0104_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0104.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0202.prefab
			///	</summary>
			public const string taoyuanming0202_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0202.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0204.prefab
			///	</summary>
			public const string taoyuanming0204_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0204.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0205.prefab
			///	</summary>
			public const string taoyuanming0205_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0205.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0302.prefab
			///	</summary>
			public const string taoyuanming0302_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0302.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0303.prefab
			///	</summary>
			public const string taoyuanming0303_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0303.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0304.prefab
			///	</summary>
			public const string taoyuanming0304_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0304.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0402.prefab
			///	</summary>
			public const string taoyuanming0402_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0402.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0403.prefab
			///	</summary>
			public const string taoyuanming0403_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0403.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0404.prefab
			///	</summary>
			public const string taoyuanming0404_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0404.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0502.prefab
			///	</summary>
			public const string taoyuanming0502_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0502.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0503.prefab
			///	</summary>
			public const string taoyuanming0503_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0503.prefab";

			/// <summary>
			///	hscharactertaoyuanming.seg/prefab/taoyuanming0505.prefab
			///	</summary>
			public const string taoyuanming0505_prefab = "hscharactertaoyuanming.seg/prefab/taoyuanming0505.prefab";



			/// <summary>
			///	all assets
			///	</summary>
			public static readonly string[] all = new string[] { 
				taoyuanming0102_prefab, 
				taoyuanming0103_prefab, 
				taoyuanming0104_prefab, 
				taoyuanming0202_prefab, 
				taoyuanming0204_prefab, 
				taoyuanming0205_prefab, 
				taoyuanming0302_prefab, 
				taoyuanming0303_prefab, 
				taoyuanming0304_prefab, 
				taoyuanming0402_prefab, 
				taoyuanming0403_prefab, 
				taoyuanming0404_prefab, 
				taoyuanming0502_prefab, 
				taoyuanming0503_prefab, 
				taoyuanming0505_prefab };

			/// <summary>
			/// item
			///	</summary>
			public static class item
			{

				/// <summary>
				///	hscharactertaoyuanming.seg/prefab/item/材料.prefab
				///	</summary>
				public const string _cai_liao_prefab = "hscharactertaoyuanming.seg/prefab/item/材料.prefab";

				/// <summary>
				///	hscharactertaoyuanming.seg/prefab/item/水壶.prefab
				///	</summary>
				public const string _shui_hu_prefab = "hscharactertaoyuanming.seg/prefab/item/水壶.prefab";

				/// <summary>
				///	hscharactertaoyuanming.seg/prefab/item/锄头.prefab
				///	</summary>
				public const string _chu_tou_prefab = "hscharactertaoyuanming.seg/prefab/item/锄头.prefab";



				/// <summary>
				///	all assets
				///	</summary>
				public static readonly string[] all = new string[] { 
				_cai_liao_prefab, 
				_shui_hu_prefab, 
				_chu_tou_prefab };
			}



		}	
		/// <summary>
		/// audio
		///	</summary>
		public static class audio
		{
			/// <summary>
			/// sound
			///	</summary>
			public static class sound
			{

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/snhd0403001.ogg
				///	</summary>
				public const string snhd0403001_ogg = "hscharactertaoyuanming.seg/audio/sound/snhd0403001.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0102002.ogg
				///	</summary>
				public const string tym0102002_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0102002.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0103001.ogg
				///	</summary>
				public const string tym0103001_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0103001.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0103002.ogg
				///	</summary>
				public const string tym0103002_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0103002.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0104001.ogg
				///	</summary>
				public const string tym0104001_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0104001.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0202001.ogg
				///	</summary>
				public const string tym0202001_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0202001.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0204001.ogg
				///	</summary>
				public const string tym0204001_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0204001.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0204002.ogg
				///	</summary>
				public const string tym0204002_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0204002.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0204003.ogg
				///	</summary>
				public const string tym0204003_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0204003.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0205001.ogg
				///	</summary>
				public const string tym0205001_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0205001.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0404001.ogg
				///	</summary>
				public const string tym0404001_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0404001.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/sound/tym0503001.ogg
				///	</summary>
				public const string tym0503001_ogg = "hscharactertaoyuanming.seg/audio/sound/tym0503001.ogg";



				/// <summary>
				///	all assets
				///	</summary>
				public static readonly string[] all = new string[] { 
				snhd0403001_ogg, 
				tym0102002_ogg, 
				tym0103001_ogg, 
				tym0103002_ogg, 
				tym0104001_ogg, 
				tym0202001_ogg, 
				tym0204001_ogg, 
				tym0204002_ogg, 
				tym0204003_ogg, 
				tym0205001_ogg, 
				tym0404001_ogg, 
				tym0503001_ogg };
			}
			/// <summary>
			/// talkingvoice
			///	</summary>
			public static class talkingvoice
			{

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db176-4-02.ogg
				///	</summary>
				public const string db176_4_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db176-4-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db177-4-02.ogg
				///	</summary>
				public const string db177_4_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db177-4-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db177-5-02.ogg
				///	</summary>
				public const string db177_5_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db177-5-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db178-2-02.ogg
				///	</summary>
				public const string db178_2_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db178-2-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db178-3-02.ogg
				///	</summary>
				public const string db178_3_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db178-3-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db178-4-01.ogg
				///	</summary>
				public const string db178_4_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db178-4-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db179-2-02.ogg
				///	</summary>
				public const string db179_2_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db179-2-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db179-3-01.ogg
				///	</summary>
				public const string db179_3_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db179-3-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db179-3-03.ogg
				///	</summary>
				public const string db179_3_03_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db179-3-03.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db180-2-02.ogg
				///	</summary>
				public const string db180_2_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db180-2-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db180-3-02.ogg
				///	</summary>
				public const string db180_3_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db180-3-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/db180-4-01.ogg
				///	</summary>
				public const string db180_4_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/db180-4-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd176-1-01.ogg
				///	</summary>
				public const string xdd176_1_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd176-1-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd176-2-01.ogg
				///	</summary>
				public const string xdd176_2_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd176-2-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd176-4-01.ogg
				///	</summary>
				public const string xdd176_4_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd176-4-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-1-01.ogg
				///	</summary>
				public const string xdd177_1_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-1-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-2-01.ogg
				///	</summary>
				public const string xdd177_2_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-2-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-4-01.ogg
				///	</summary>
				public const string xdd177_4_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-4-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-4-03.ogg
				///	</summary>
				public const string xdd177_4_03_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-4-03.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-5-01.ogg
				///	</summary>
				public const string xdd177_5_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-5-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-5-03.ogg
				///	</summary>
				public const string xdd177_5_03_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd177-5-03.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd178-1-01.ogg
				///	</summary>
				public const string xdd178_1_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd178-1-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd178-2-01.ogg
				///	</summary>
				public const string xdd178_2_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd178-2-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd178-3-01.ogg
				///	</summary>
				public const string xdd178_3_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd178-3-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd178-4-02.ogg
				///	</summary>
				public const string xdd178_4_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd178-4-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd179-1-01.ogg
				///	</summary>
				public const string xdd179_1_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd179-1-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd179-2-01.ogg
				///	</summary>
				public const string xdd179_2_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd179-2-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd179-2-03.ogg
				///	</summary>
				public const string xdd179_2_03_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd179-2-03.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd179-3-02.ogg
				///	</summary>
				public const string xdd179_3_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd179-3-02.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-1-01.ogg
				///	</summary>
				public const string xdd180_1_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-1-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-2-01.ogg
				///	</summary>
				public const string xdd180_2_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-2-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-3-01.ogg
				///	</summary>
				public const string xdd180_3_01_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-3-01.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-3-03.ogg
				///	</summary>
				public const string xdd180_3_03_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-3-03.ogg";

				/// <summary>
				///	hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-4-02.ogg
				///	</summary>
				public const string xdd180_4_02_ogg = "hscharactertaoyuanming.seg/audio/talkingvoice/xdd180-4-02.ogg";



				/// <summary>
				///	all assets
				///	</summary>
				public static readonly string[] all = new string[] { 
				db176_4_02_ogg, 
				db177_4_02_ogg, 
				db177_5_02_ogg, 
				db178_2_02_ogg, 
				db178_3_02_ogg, 
				db178_4_01_ogg, 
				db179_2_02_ogg, 
				db179_3_01_ogg, 
				db179_3_03_ogg, 
				db180_2_02_ogg, 
				db180_3_02_ogg, 
				db180_4_01_ogg, 
				xdd176_1_01_ogg, 
				xdd176_2_01_ogg, 
				xdd176_4_01_ogg, 
				xdd177_1_01_ogg, 
				xdd177_2_01_ogg, 
				xdd177_4_01_ogg, 
				xdd177_4_03_ogg, 
				xdd177_5_01_ogg, 
				xdd177_5_03_ogg, 
				xdd178_1_01_ogg, 
				xdd178_2_01_ogg, 
				xdd178_3_01_ogg, 
				xdd178_4_02_ogg, 
				xdd179_1_01_ogg, 
				xdd179_2_01_ogg, 
				xdd179_2_03_ogg, 
				xdd179_3_02_ogg, 
				xdd180_1_01_ogg, 
				xdd180_2_01_ogg, 
				xdd180_3_01_ogg, 
				xdd180_3_03_ogg, 
				xdd180_4_02_ogg };
			}



		}
		/// <summary>
		/// material
		///	</summary>
		public static class material
		{

			/// <summary>
			///	hscharactertaoyuanming.seg/material/酒.mat
			///	</summary>
			public const string _jiu_mat = "hscharactertaoyuanming.seg/material/酒.mat";



		}	
		}
	}

	namespace ChineseCharacter.R.Misc.History
	{
		/// <summary>
		/// hscharacterwangximeng.seg
		///	</summary>
		public static class hscharacterwangximeng_seg
		{
		/// <summary>
		/// prefab
		///	</summary>
		public static class prefab
		{

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/ui_frm_wangximeng0104.prefab
			///	</summary>
			public const string ui_frm_wangximeng0104_prefab = "hscharacterwangximeng.seg/prefab/ui_frm_wangximeng0104.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/ui_frm_wangximeng0405.prefab
			///	</summary>
			public const string ui_frm_wangximeng0405_prefab = "hscharacterwangximeng.seg/prefab/ui_frm_wangximeng0405.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0102.prefab
			///	</summary>
			public const string wangximeng0102_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0102.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0103.prefab
			///	</summary>
			public const string wangximeng0103_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0103.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0104.prefab
			///	</summary>
			public const string wangximeng0104_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0104.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0202.prefab
			///	</summary>
			public const string wangximeng0202_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0202.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0203.prefab
			///	</summary>
			public const string wangximeng0203_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0203.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0204.prefab
			///	</summary>
			public const string wangximeng0204_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0204.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0302.prefab
			///	</summary>
			public const string wangximeng0302_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0302.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0303.prefab
			///	</summary>
			public const string wangximeng0303_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0303.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0304.prefab
			///	</summary>
			public const string wangximeng0304_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0304.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0402.prefab
			///	</summary>
			public const string wangximeng0402_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0402.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0404.prefab
			///	</summary>
			public const string wangximeng0404_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0404.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0405.prefab
			///	</summary>
			public const string wangximeng0405_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0405.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0502.prefab
			///	</summary>
			public const string wangximeng0502_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0502.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0503.prefab
			///	</summary>
			public const string wangximeng0503_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0503.prefab";

			/// <summary>
			///	hscharacterwangximeng.seg/prefab/wangximeng0504.prefab
			///	</summary>
			public const string wangximeng0504_prefab = "hscharacterwangximeng.seg/prefab/wangximeng0504.prefab";



			/// <summary>
			///	all assets
			///	</summary>
			public static readonly string[] all = new string[] { 
				ui_frm_wangximeng0104_prefab, 
				ui_frm_wangximeng0405_prefab, 
				wangximeng0102_prefab, 
				wangximeng0103_prefab, 
				wangximeng0104_prefab, 
				wangximeng0202_prefab, 
				wangximeng0203_prefab, 
				wangximeng0204_prefab, 
				wangximeng0302_prefab, 
				wangximeng0303_prefab, 
				wangximeng0304_prefab, 
				wangximeng0402_prefab, 
				wangximeng0404_prefab, 
				wangximeng0405_prefab, 
				wangximeng0502_prefab, 
				wangximeng0503_prefab, 
				wangximeng0504_prefab };

			/// <summary>
			/// item
			///	</summary>
			public static class item
			{

				/// <summary>
				///	hscharacterwangximeng.seg/prefab/item/书.prefab
				///	</summary>
				public const string _shu_prefab = "hscharacterwangximeng.seg/prefab/item/书.prefab";

				/// <summary>
				///	hscharacterwangximeng.seg/prefab/item/毛笔.prefab
				///	</summary>
				public const string _mao_bi_prefab = "hscharacterwangximeng.seg/prefab/item/毛笔.prefab";

				/// <summary>
				///	hscharacterwangximeng.seg/prefab/item/颜料1.prefab
				///	</summary>
				public const string _yan_liao1_prefab = "hscharacterwangximeng.seg/prefab/item/颜料1.prefab";

				/// <summary>
				///	hscharacterwangximeng.seg/prefab/item/颜料2.prefab
				///	</summary>
				public const string _yan_liao2_prefab = "hscharacterwangximeng.seg/prefab/item/颜料2.prefab";

				/// <summary>
				///	hscharacterwangximeng.seg/prefab/item/颜料3.prefab
				///	</summary>
				public const string _yan_liao3_prefab = "hscharacterwangximeng.seg/prefab/item/颜料3.prefab";

				/// <summary>
				///	hscharacterwangximeng.seg/prefab/item/颜料4.prefab
				///	</summary>
				public const string _yan_liao4_prefab = "hscharacterwangximeng.seg/prefab/item/颜料4.prefab";



				/// <summary>
				///	all assets
				///	</summary>
				public static readonly string[] all = new string[] { 
				_shu_prefab, 
				_mao_bi_prefab, 
				_yan_liao1_prefab, 
				_yan_liao2_prefab, 
				_yan_liao3_prefab, 
				_yan_liao4_prefab };
			}



		}	
		/// <summary>
		/// audio
		///	</summary>
		public static class audio
		{
			/// <summary>
			/// sound
			///	</summary>
			public static class sound
			{

				/// <summary>
				///	hscharacterwangximeng.seg/audio/sound/wxm0104001.ogg
				///	</summary>
				public const string wxm0104001_ogg = "hscharacterwangximeng.seg/audio/sound/wxm0104001.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/sound/wxm0303001.ogg
				///	</summary>
				public const string wxm0303001_ogg = "hscharacterwangximeng.seg/audio/sound/wxm0303001.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/sound/wxm0404001.ogg
				///	</summary>
				public const string wxm0404001_ogg = "hscharacterwangximeng.seg/audio/sound/wxm0404001.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/sound/wxm0404002.ogg
				///	</summary>
				public const string wxm0404002_ogg = "hscharacterwangximeng.seg/audio/sound/wxm0404002.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/sound/wxm0404003.ogg
				///	</summary>
				public const string wxm0404003_ogg = "hscharacterwangximeng.seg/audio/sound/wxm0404003.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/sound/wxm0405001.ogg
				///	</summary>
				public const string wxm0405001_ogg = "hscharacterwangximeng.seg/audio/sound/wxm0405001.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/sound/wxm0504001.ogg
				///	</summary>
				public const string wxm0504001_ogg = "hscharacterwangximeng.seg/audio/sound/wxm0504001.ogg";



				/// <summary>
				///	all assets
				///	</summary>
				public static readonly string[] all = new string[] { 
				wxm0104001_ogg, 
				wxm0303001_ogg, 
				wxm0404001_ogg, 
				wxm0404002_ogg, 
				wxm0404003_ogg, 
				wxm0405001_ogg, 
				wxm0504001_ogg };
			}
			/// <summary>
			/// talkingvoice
			///	</summary>
			public static class talkingvoice
			{

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/db206-4-01.ogg
				///	</summary>
				public const string db206_4_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/db206-4-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/db206-4-03.ogg
				///	</summary>
				public const string db206_4_03_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/db206-4-03.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/db209-4-02.ogg
				///	</summary>
				public const string db209_4_02_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/db209-4-02.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/db210-3-01.ogg
				///	</summary>
				public const string db210_3_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/db210-3-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd206-1-01.ogg
				///	</summary>
				public const string xdd206_1_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd206-1-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd206-2-01.ogg
				///	</summary>
				public const string xdd206_2_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd206-2-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd206-4-02.ogg
				///	</summary>
				public const string xdd206_4_02_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd206-4-02.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd207-1-01.ogg
				///	</summary>
				public const string xdd207_1_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd207-1-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd207-2-01.ogg
				///	</summary>
				public const string xdd207_2_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd207-2-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd208-1-01.ogg
				///	</summary>
				public const string xdd208_1_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd208-1-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd208-2-02.ogg
				///	</summary>
				public const string xdd208_2_02_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd208-2-02.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd209-1-01.ogg
				///	</summary>
				public const string xdd209_1_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd209-1-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd209-2-01.ogg
				///	</summary>
				public const string xdd209_2_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd209-2-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd209-4-01.ogg
				///	</summary>
				public const string xdd209_4_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd209-4-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd209-4-03.ogg
				///	</summary>
				public const string xdd209_4_03_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd209-4-03.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd210-1-01.ogg
				///	</summary>
				public const string xdd210_1_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd210-1-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd210-2-01.ogg
				///	</summary>
				public const string xdd210_2_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd210-2-01.ogg";

				/// <summary>
				///	hscharacterwangximeng.seg/audio/talkingvoice/xdd210-4-01.ogg
				///	</summary>
				public const string xdd210_4_01_ogg = "hscharacterwangximeng.seg/audio/talkingvoice/xdd210-4-01.ogg";



				/// <summary>
				///	all assets
				///	</summary>
				public static readonly string[] all = new string[] { 
				db206_4_01_ogg, 
				db206_4_03_ogg, 
				db209_4_02_ogg, 
				db210_3_01_ogg, 
				xdd206_1_01_ogg, 
				xdd206_2_01_ogg, 
				xdd206_4_02_ogg, 
				xdd207_1_01_ogg, 
				xdd207_2_01_ogg, 
				xdd208_1_01_ogg, 
				xdd208_2_02_ogg, 
				xdd209_1_01_ogg, 
				xdd209_2_01_ogg, 
				xdd209_4_01_ogg, 
				xdd209_4_03_ogg, 
				xdd210_1_01_ogg, 
				xdd210_2_01_ogg, 
				xdd210_4_01_ogg };
			}



		}
		}
	}


#endregion
}
