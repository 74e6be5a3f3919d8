/// <summary>
/// Five lifecycle states whose values rise from 0 to 64 in declaration order.
/// </summary>
public enum HotfixStatus
{
	Created = 0,
	Running = 4,
	PrepareDispose = 56,
	Disposing = 60,
	Disposed = 64,
}
