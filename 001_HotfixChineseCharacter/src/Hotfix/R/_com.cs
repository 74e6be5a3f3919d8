/*
 * Groups the asset paths under the _com folder as string constants, with one nested static class
 * per subfolder, so code names an asset by member instead of typing its path. Each class that
 * holds files pairs its constants with a read-only all array of the same paths in declaration
 * order, for code that must visit every asset in that folder. The paths are relative and
 * lower-case, and they keep the spaces found in some file names. Member names follow the file name
 * with the extension appended after an underscore.
 */
namespace Hotfix.R
{
	public static class _com
	{
		public const string agentcar1_asset = "_com/agentcar1.asset";
		public const string complexdata_asset = "_com/complexdata.asset";
		/// <summary>
		/// The array is static readonly because arrays can't be constants; readonly only fixes the
		/// reference, so any caller can still reassign its elements.
		/// </summary>
		public static readonly string[] all = {
			agentcar1_asset,
			complexdata_asset,
		};
		public static class fonts
		{
			public const string sourcehansanscn_bold_sdf_asset = "_com/fonts/sourcehansanscn-bold sdf.asset";
			public const string sourcehansanscn_regular_sdf_asset = "_com/fonts/sourcehansanscn-regular sdf.asset";
			public static readonly string[] all = {
				sourcehansanscn_bold_sdf_asset,
				sourcehansanscn_regular_sdf_asset,
			};
		}
		public static class prefab
		{
			public const string carloading_prefab = "_com/prefab/carloading.prefab";
			public const string ui_root_prefab = "_com/prefab/ui_root.prefab";
			public const string vehicleentity_prefab = "_com/prefab/vehicleentity.prefab";
			public static readonly string[] all = {
				carloading_prefab,
				ui_root_prefab,
				vehicleentity_prefab,
			};
		}
		public static class shaders
		{
			public const string matcap_textureadd_shadow_shader = "_com/shaders/matcap_textureadd_shadow.shader";
			/// <summary>
			/// Spaces and hyphens in the file name each become an underscore, so the " -test" part
			/// turns into the double underscore seen here.
			/// </summary>
			public const string unlit_color_texture_shadow_paint__test_shader = "_com/shaders/unlit-color texture shadow paint -test.shader";
			public static readonly string[] all = {
				matcap_textureadd_shadow_shader,
				unlit_color_texture_shadow_paint__test_shader,
			};
		}
		public static class timeline
		{
			public const string uiclosesignal_signal = "_com/timeline/uiclosesignal.signal";
			public const string uiclosetimeline_playable = "_com/timeline/uiclosetimeline.playable";
			public const string uishowsignal_signal = "_com/timeline/uishowsignal.signal";
			public const string uishowtimeline_playable = "_com/timeline/uishowtimeline.playable";
			public static readonly string[] all = {
				uiclosesignal_signal,
				uiclosetimeline_playable,
				uishowsignal_signal,
				uishowtimeline_playable,
			};
		}
		/// <summary>
		/// The material class holds no files of its own, only the wheelmatonmap subfolder, so it
		/// has no all array.
		/// </summary>
		public static class material
		{
			public static class wheelmatonmap
			{
				public const string wheel1_mat = "_com/material/wheelmatonmap/wheel1.mat";
				public const string wheel2_mat = "_com/material/wheelmatonmap/wheel2.mat";
				public const string wheel3_mat = "_com/material/wheelmatonmap/wheel3.mat";
				public const string wheel4_mat = "_com/material/wheelmatonmap/wheel4.mat";
				public const string wheel5_mat = "_com/material/wheelmatonmap/wheel5.mat";
				public const string wheel6_mat = "_com/material/wheelmatonmap/wheel6.mat";
				public static readonly string[] all = {
					wheel1_mat,
					wheel2_mat,
					wheel3_mat,
					wheel4_mat,
					wheel5_mat,
					wheel6_mat,
				};
			}
		}
	}
}
