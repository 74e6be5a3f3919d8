namespace Daemon
{
	/// <summary>
	/// Daemon 全局类
	/// </summary>
    
	public static class DGlobal
	{
		private static bool _isInitialized = false;

		/// <summary>
		/// 初始化Daemon全体数据
		/// </summary>
		public static void Init()
		{
			if (_isInitialized == true)
			{
				return;
			}

			// Set before fetching the channel, so a failing Get leaves Caster unset and later Init
			// calls skip retrying.
			_isInitialized = true;

			Caster = XPI.Cast.Get("Daemon", true);
		}

        public static XPI.Cast.ICaster Caster { get; private set; }
	}
}
