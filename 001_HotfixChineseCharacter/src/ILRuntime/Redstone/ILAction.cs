/*
 * Wraps a parameterless Action, and Invoke does nothing when the target is null.
 */
using System;

namespace ILRuntime.Redstone {
	public class ILAction {
		public readonly Action target;

		public ILAction(Action action) {
			target = action;
		}

		public void Invoke() {
			target?.Invoke();
		}
	}
}
