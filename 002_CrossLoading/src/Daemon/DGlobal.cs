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

			Caster = XPI.Cast.Get("Daemon", true);

			// Set once the channel is fetched, so a failing Get leaves a later Init to try again.
			_isInitialized = true;
		}

        public static XPI.Cast.ICaster Caster { get; private set; }
	}
}
