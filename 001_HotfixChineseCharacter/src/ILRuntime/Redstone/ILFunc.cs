/*
 * Wraps a parameterless Func, and Invoke returns its result or throws when the target is null.
 */
using System;

namespace ILRuntime.Redstone {
	public class ILFunc<TRet> {
		public readonly Func<TRet> target;

		public ILFunc(Func<TRet> func) {
			target = func;
		}

		public TRet Invoke() {
			return target.Invoke();
		}
	}
}
