/*
 * Lists sixteen loop phases, each followed by its Last variant at the next odd value, plus an item
 * interface whose MoveNext returns a bool.
 */
namespace Cysharp.Threading.Tasks
{
	public enum PlayerLoopTiming
	{
		Initialization = 0,
		LastInitialization = 1,
		EarlyUpdate = 2,
		LastEarlyUpdate = 3,
		FixedUpdate = 4,
		LastFixedUpdate = 5,
		PreUpdate = 6,
		LastPreUpdate = 7,
		Update = 8,
		LastUpdate = 9,
		PreLateUpdate = 10,
		LastPreLateUpdate = 11,
		PostLateUpdate = 12,
		LastPostLateUpdate = 13,
		TimeUpdate = 14,
		LastTimeUpdate = 15,
	}

	public interface IPlayerLoopItem
	{
		bool MoveNext();
	}
}
