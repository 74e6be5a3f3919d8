/*
 * Names three kinds of time source, valued 0 to 2, for choosing how a delay is counted.
 */
namespace Cysharp.Threading.Tasks
{
	public enum DelayType
	{
		DeltaTime = 0,
		UnscaledDeltaTime = 1,
		Realtime = 2,
	}
}
