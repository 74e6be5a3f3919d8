using System;
using System.Collections.Generic;
using XPI;
namespace Hotfix.FSM
{
	/// <summary>
	/// 黑板池，内部负责管理权力的移交
	/// 获取黑板也由此处提供
	/// </summary>
	public static class BlackboardPool
	{
		/// <summary>
		/// One blackboard per exact type T; a subclass registered separately gets its own entry.
		/// </summary>
		private static Dictionary<Type, IBlackboard> _blackboards = new Dictionary<Type, IBlackboard>();

		/// <summary>
		/// 获取黑板
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public static T Get<T>()
		{
			if (_blackboards.TryGetValue(typeof(T), out var result))
			{
				return (T)result;
			}

			// An unregistered type returns default, which is null for reference types.
			return default;
		}

		/// <summary>
		/// 是否有黑板
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public static bool Has<T>()
		{
			return _blackboards.ContainsKey(typeof(T));
		}

		/// <summary>
		/// 注册黑板，黑板不会主动丢失引用，需要手动移除
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public static void Register<T>() where T : IBlackboard, new()
		{
			// A repeated Register logs an error and keeps the first instance without calling
			// OnRegister again.
			if (_blackboards.ContainsKey(typeof(T)))
			{
				Log.Error($"Register repeated: {typeof(T).FullName}");
				return;
			}

			var blackboard = new T();
			// OnRegister runs before the instance is stored, so Get<T> inside it still returns
			// default.
			blackboard.OnRegister();
			_blackboards.Add(typeof(T), blackboard);
		}

		/// <summary>
		/// 移除黑板，但不会释放引用
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public static void Remove<T>()
		{
			var tp = typeof(T);
			if(_blackboards.TryGetValue(tp, out var result))
			{
				// OnRemoved runs while the blackboard is still in the pool.
				result.OnRemoved();
				_blackboards.Remove(tp);
			}
		}
	}
}
