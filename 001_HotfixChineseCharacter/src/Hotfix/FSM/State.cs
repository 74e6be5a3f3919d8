using XPI;

namespace Hotfix.FSM
{
	/// <summary>
	///  ┌────────────────────┐
	///  │       开始        │
	///  └───────┬────────────┘
	///          │
	///          ▼
	///   ┌─────────────────┐
	///   │     OnEnter     │ （状态被选中或转移（Transition）触发）
	///   └───────┬─────────┘
	///           │
	///           ▼
	///   ┌─────────────────┐
	///   │     OnLogic     │ （循环执行的逻辑，如判断条件、角色行为）
	///   │ （每帧调用）    │
	///   └───────┬─────────┘
	///           │
	///           ▼
	///   ┌─────────────────┐
	///   │     OnExit      │ （状态切换前执行）
	///   └───────┬─────────┘
	///           │
	///           ▼
	///    ┌────────────────────┐
	///    │      进行状态转移       │ （如已退出，则由状态机重新寻找可以进入的状态）
	///    └────────────────────┘
	/// </summary>
	public class State
	{
		/*基类方法仅用于提醒效果*/

		public string name;
		public string guid;

		/// <summary>
		/// 该状态所属的状态机
		/// </summary>
		public StateMachine machine;

		/// <summary>
		/// 当前状态是否需要退出时间
		/// </summary>
		public bool needsExitTime;

		/// <summary>
		/// 延迟退出能力状态判断
		/// </summary>
		public bool isDelayExit { get; private set; }

		/// <summary>
		/// 调用一次，初始化数据
		/// </summary>
		public virtual void Init()
		{
		}

		/// <summary>
		/// 进入状态调用一次
		/// </summary>
		public virtual void OnEnter()
		{
			// Both entry and exit clear isDelayExit; only RequestExit sets it.
			isDelayExit = false;
		}

		/// <summary>
		/// 状态激活期间，在该状态中循环执行的方法
		/// </summary>
		public virtual void OnLogic()
		{
		}

		/// <summary>
		/// 状态离开后调用一次
		/// </summary>
		public virtual void OnExit()
		{
			isDelayExit = false;
		}

		/// <summary>
		/// 请求退出状态（用于退出时间）
		/// </summary>
		public virtual void RequestExit()
		{
			// Only records the request here; StateAction and StateCoroutine override this and ask
			// the machine through StateCanExit instead.
			isDelayExit = true;
		}
	}

}
