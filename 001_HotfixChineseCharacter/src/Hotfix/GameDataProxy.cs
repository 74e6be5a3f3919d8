/*
 * Tracks the last launched app and sub-app versions, plus the most recently clicked panel item,
 * its panel type and its scroll position, all under string keys in the TempData and DataSave
 * stores. On registration it writes the current versions. Each version setter first copies the
 * previously persisted value into TempData, and each getter prefers TempData. After registration
 * the getters therefore return the version stored before this run, or the new one if none was
 * stored. IsNewPlayer and IsLastVersionLaterThan read these values, so their answers depend on
 * OnRegistered having run.
 */
using Babybus.Evo.SubAppSys;
using System.Text.RegularExpressions;
using XPI;

namespace Hotfix
{
	/// <summary>
	/// 游戏类使用数据
	/// </summary>
	public class GameDataProxy : BaseProxy
	{
		public new const string NAME = "GameDataProxy";
		
		
		const string LastVersionKey = "LastVersion";
		const string LastMainAppVersionKey = "LastMainAppVersion";
		
		const string CurrentSubpackageIDKey = "CurrentSubpackageID";
		const string CurrentSubpackageTypeKey = "SubpackageType";

		public const string CurrentSubpackageCollectTypeKey = "CurrentSubpackageType";
		
		const string LastScrollNormalizedPosXKey = "LastScrollNormalizedPosX";
		
		/// <summary>
		/// 是否新玩家（加特定数据用来判断版本）
		/// </summary>
		public bool IsNewPlayer {
			// True when the stored previous app and sub-app versions both equal the current ones.
			// This also holds when no earlier value existed, because the getters then fall back to
			// the values OnRegistered just saved.
			get
			{
				return LastVersion == UnityEngine.Application.version && LastMainAppVersion == SubAppSystem.CurrentSubApp.VersionInfo.ToString();
			}
		}

		/// <summary>
		/// 最后一次进入游戏的版本
		/// </summary>
		string LastVersion
		{
			get
			{
				string version = TempData.GetString(LastVersionKey);
				if (version != null)
				{
					return version;
				}
				
				return DataSave.GetString(LastVersionKey);
			}
			set
			{
				// The old persisted value is kept in TempData before it is overwritten, so the
				// getter can still return it after this write.
				string lastVerion = DataSave.GetString(LastVersionKey);
				if (lastVerion != null)
				{
					TempData.SetString(LastVersionKey, lastVerion);
				}
				DataSave.SaveString(LastVersionKey,value);
			}
		}
		
		/// <summary>
		/// 最后一次进入游戏的版本（包括切片itemVersion）
		/// </summary>
		string LastMainAppVersion
		{
			get
			{
				string version = TempData.GetString(LastMainAppVersionKey);
				if (version != null)
				{
					return version;
				}
				
				return DataSave.GetString(LastMainAppVersionKey);
			}
			set
			{
				string lastVerion = DataSave.GetString(LastMainAppVersionKey);
				if (lastVerion != null)
				{
					TempData.SetString(LastMainAppVersionKey, lastVerion);
				}
				DataSave.SaveString(LastMainAppVersionKey,value);
			}
		}

		/// <summary>
		/// 最后一次点击游戏的ID
		/// 保存此值进入subpackage区进入对应游戏
		/// </summary>
		public string LastPanelItemID
		{
			get
			{
				return TempData.GetString(CurrentSubpackageIDKey);
			}
			set
			{
				TempData.SetString(CurrentSubpackageIDKey,value);
			}
		}
		
		/// <summary>
		/// 最后一次点击游戏的状态
		/// </summary>
		public PanelType LastPanelType
		{
			get
			{
				// If the stored string is missing or cannot be parsed, TryParse leaves type at its
				// default, so Game is returned.
				System.Enum.TryParse(TempData.GetString(CurrentSubpackageTypeKey), out PanelType type);
				return type;
			}
			set
			{
				TempData.SetString(CurrentSubpackageTypeKey, value.ToString());
			}
		}

		/// <summary>
		/// 最后一次点击游戏滚动条比例
		/// </summary>
		public float LastScrollNormalizedPosX
		{
			get
			{
				return TempData.GetFloat(LastScrollNormalizedPosXKey,0);
			}
			set
			{
				TempData.SetFloat(LastScrollNormalizedPosXKey,value);
			}
		}

		public GameDataProxy() : base(NAME)
		{
			
		}

		public bool IsLastVersionLaterThan(string targetVersion)
		{
			string lastVersion = LastVersion;
			// With no recorded version the answer is false.
			if (string.IsNullOrEmpty(lastVersion))
			{
				return false;
			}
			
			// Splits on every non-digit run and compares the numeric parts in order, e.g. "1.10.2"
			// becomes 1, 10, 2. Missing parts count as zero.
			string[] lastParts = Regex.Split(lastVersion, "[^0-9]+");
			string[] targetParts = Regex.Split(targetVersion, "[^0-9]+");
			for (int i = 0; i < System.Math.Max(lastParts.Length, targetParts.Length); i++)
			{
				// Leading zeros are trimmed, so a longer remaining digit string means a larger
				// number, and strings of equal length compare digit by digit. For example,
				// "1.10.2" against "1.9" compares "10" with "9"; "10" is longer, so the result is
				// true. A missing part becomes "", which equals a trimmed "0".
				string a = i < lastParts.Length ? lastParts[i].TrimStart('0') : "";
				string b = i < targetParts.Length ? targetParts[i].TrimStart('0') : "";
				if (a.Length != b.Length)
				{
					return a.Length > b.Length;
				}
				int compare = string.CompareOrdinal(a, b);
				if (compare != 0)
				{
					return compare > 0;
				}
			}
			// Equal versions are not later.
			return false;
		}


		protected override void OnRegistered()
		{
			LastVersion = UnityEngine.Application.version;
			LastMainAppVersion = SubAppSystem.CurrentSubApp.VersionInfo.ToString();
		}

		protected override void OnRemoved()
		{
			
		}

		public enum PanelType
		{
			Game,
			Story
		}

	}
}
