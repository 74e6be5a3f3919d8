/*
 * A directed link between the states named by from and to, which hands Init, OnEnter and the
 * firing test to its optional Condition.
 */
namespace Hotfix.FSM
{
	public class Transition
	{
		public string from;
		public string to;

		public bool instantly = false;

		/// <summary>
		/// 转移事件
		/// </summary>
		public Condition condition;

		public Transition(string from, string to, Condition condition, bool instantly = false)
		{
			this.from = from;
			this.to = to;
			this.condition = condition;
			this.instantly = instantly;
		}

		/*来自每个转移的方法，用于处理数据传递。由于迁移线的接口，实际仍然由每个条件处理*/

		/// <summary>
		/// 迁移线初始化
		/// </summary>
		public virtual void Init()
		{
			condition?.Init();
		}

		/// <summary>
		/// 通常是监听器等
		/// </summary>
		public virtual void OnEnter()
		{
			condition?.OnEnter();
		}

		/// <summary>
		/// 判断是否应该进行状态转移
		/// </summary>
		public virtual bool ShouldTransition()
		{
			// A null condition counts as always satisfied, so such a transition fires whenever it
			// is checked.
			return condition == null || condition.CanSatisfy();
		}
	}
}
