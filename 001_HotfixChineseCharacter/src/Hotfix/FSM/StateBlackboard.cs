using System.Collections.Generic;

namespace Hotfix.FSM
{
	/// <summary>
	/// 状态黑板，用于跨状态传递数据
	/// </summary>
	public class StateBlackboard
	{
		/// <summary>
		/// 静态池，存储固定的数据
		/// </summary>
		public Dictionary<string, object> staticPool = new Dictionary<string, object>();

		/// <summary>
		/// 动态池，存储可以被修改的数据
		/// </summary>
		public Dictionary<string, object> dynamicPool = new Dictionary<string, object>();

		/// <summary>
		/// 从静态池和动态池（静态值优先）获取值
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="key"></param>
		/// <returns></returns>
		public T TryGet<T>(string key)
		{
			// A null or empty key returns default without a lookup.
			if (string.IsNullOrEmpty(key))
			{
				return default;
			}

			// The static pool is checked first, so a key present in both pools returns the static
			// value.
			if (staticPool.TryGetValue(key, out var result))
			{
				// The cast throws if the stored value is not a T.
				return (T)result;
			}
			if (dynamicPool.TryGetValue(key, out result))
			{
				return (T)result;
			}

			return default;
		}

		/// <summary>
		/// 向静态池中添加
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void AddStatic(string key, object value)
		{
			if (string.IsNullOrEmpty(key))
			{
				return;
			}

			// An existing value is overwritten; a null or empty key is ignored.
			staticPool[key] = value;
		}


		/// <summary>
		/// 向动态池中添加
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void AddDynamic(string key, object value)
		{
			if (string.IsNullOrEmpty(key))
			{
				return;
			}
			dynamicPool[key] = value;
		}
	}
}
