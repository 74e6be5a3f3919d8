/*
 * Path constants for the vehiclewelcome scene and its two textures, and the two textures are also
 * collected in an all array.
 */
namespace Hotfix.R
{
	public static class vehiclewelcome
	{
		public const string vehiclewelcome_unity = "vehiclewelcome/vehiclewelcome.unity";
		public static class textures
		{
			public const string play_png = "vehiclewelcome/textures/play.png";
			public const string _huan_ying_jie_mian__bei_jing_png = "vehiclewelcome/textures/欢迎界面-背景.png";
			public static readonly string[] all = {
				play_png,
				_huan_ying_jie_mian__bei_jing_png,
			};
		}
	}
}
