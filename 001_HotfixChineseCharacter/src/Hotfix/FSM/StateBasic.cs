namespace Hotfix.FSM
{
	/// <summary>
	/// 基础状态
	/// </summary>
	public class StateBasic : State
	{

	}
}
