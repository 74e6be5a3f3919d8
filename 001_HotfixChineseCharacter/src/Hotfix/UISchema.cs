namespace Hotfix
{
	/// <summary>
	/// UI窗口换成信息配置
	/// </summary>
	public struct UISchema
	{
		/// <summary>
		/// UI窗口类型，决定是否与同层打开的窗口一起关闭
		/// </summary>
		public ViewType viewType;

		/// <summary>
		/// 窗口所在节点挂在层级
		/// </summary>
		public ViewLayer attachLayer;

		/// <summary>
		/// 窗口堆叠打断类型
		/// </summary>
		public UIAttachMode attachMode;

		/// <summary>
		/// 关闭方式
		/// </summary>
		public UICloseMode closeMode;

		/// <summary>
		/// 基础SpriteView配置
		/// </summary>
		public static UISchema HUD { get; } = new UISchema()
		{
			viewType = ViewType.HUD,
			attachLayer = ViewLayer.HUDLayer,
			attachMode = UIAttachMode.HeapUp,
			closeMode = UICloseMode.PopSelf,
		};

		/// <summary>
		/// 主要在顶级菜单节点上挂载一个FullView时使用这个类型
		/// </summary>
		public static UISchema Menu { get; } = new UISchema()
		{
			viewType = ViewType.Full,
			attachLayer = ViewLayer.FullLayer,
			attachMode = UIAttachMode.HeapUp,
			closeMode = UICloseMode.Hide,
		};

		/// <summary>
		/// 基础FullView配置
		/// </summary>
		public static UISchema Full { get; } = new UISchema()
		{
			viewType = ViewType.Full,
			attachLayer = ViewLayer.FullLayer,
			attachMode = UIAttachMode.HeapUp,
			closeMode = UICloseMode.PopSelf,
		};

		/// <summary>
		/// 基础WindowView配置
		/// </summary>
		public static UISchema Normal { get; } = new UISchema()
		{
			viewType = ViewType.Normal,
			attachLayer = ViewLayer.WindowLayer,
			attachMode = UIAttachMode.HeapUp,
			closeMode = UICloseMode.PopSelf,
		};

		/// <summary>
		/// 基础PopupView配置
		/// </summary>
		public static UISchema Popup { get; } = new UISchema()
		{
			viewType = ViewType.Popup,
			attachLayer = ViewLayer.PopupLayer,
			attachMode = UIAttachMode.HeapUp,
			closeMode = UICloseMode.PopSelf,
		};

		/// <summary>
		/// 基础GuideView配置
		/// </summary>
		public static UISchema Guide { get; } = new UISchema()
		{
			viewType = ViewType.Popup,
			attachLayer = ViewLayer.GuideLayer,
			attachMode = UIAttachMode.HeapUp,
			closeMode = UICloseMode.Hide,
		};

		/// <summary>
		/// 基础Toast配置
		/// </summary>
		public static UISchema Toast { get; } = new UISchema()
		{
			viewType = ViewType.Popup,
			attachLayer = ViewLayer.ToastLayer,
			attachMode = UIAttachMode.HeapUp,
			closeMode = UICloseMode.Hide,
		};

		/// <summary>
		/// 基础LoadingView配置
		/// </summary>
		public static UISchema Loading { get; } = new UISchema()
		{
			viewType = ViewType.Popup,
			attachLayer = ViewLayer.LoadingLayer,
			attachMode = UIAttachMode.HeapUp,
			closeMode = UICloseMode.Hide,
		};
	}
}
