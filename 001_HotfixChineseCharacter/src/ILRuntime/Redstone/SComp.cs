/*
 * Adds a one-time Assemble: PreAssemble injects data once, then Awake receives the arguments.
 */
using UnityEngine;

namespace ILRuntime.Redstone {
	public abstract class SComp : SCompBase {
		public void Assemble(object[] args) {
			if (!PreAssemble())
				return;
			Awake(args);
		}

		protected virtual void Awake(object[] args) { }
	}
}
