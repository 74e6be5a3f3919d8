/*
 * Wraps Action delegates of one to six parameters in reference types. Each type exposes the
 * delegate as a readonly target and has an Invoke that forwards every argument in the same order.
 * Invoke uses a null-conditional call, so a wrapper built around a null delegate does nothing
 * instead of throwing. All six classes have the same shape and differ only in arity.
 */
using System;

namespace ILRuntime.Redstone {
	public class ILAction<T0> {
		public readonly Action<T0> target;

		public ILAction(Action<T0> action) {
			target = action;
		}

		public void Invoke(T0 p0) {
			// A null target makes this call a no-op, and the same holds for the higher arities
			// below.
			target?.Invoke(p0);
		}
	}

	public class ILAction<T0, T1> {
		public readonly Action<T0, T1> target;

		public ILAction(Action<T0, T1> action) {
			target = action;
		}

		public void Invoke(T0 p0, T1 p1) {
			target?.Invoke(p0, p1);
		}
	}

	public class ILAction<T0, T1, T2> {
		public readonly Action<T0, T1, T2> target;

		public ILAction(Action<T0, T1, T2> action) {
			target = action;
		}

		public void Invoke(T0 p0, T1 p1, T2 p2) {
			target?.Invoke(p0, p1, p2);
		}
	}

	public class ILAction<T0, T1, T2, T3> {
		public readonly Action<T0, T1, T2, T3> target;

		public ILAction(Action<T0, T1, T2, T3> action) {
			target = action;
		}

		public void Invoke(T0 p0, T1 p1, T2 p2, T3 p3) {
			target?.Invoke(p0, p1, p2, p3);
		}
	}

	public class ILAction<T0, T1, T2, T3, T4> {
		public readonly Action<T0, T1, T2, T3, T4> target;

		public ILAction(Action<T0, T1, T2, T3, T4> action) {
			target = action;
		}

		public void Invoke(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4) {
			target?.Invoke(p0, p1, p2, p3, p4);
		}
	}

	public class ILAction<T0, T1, T2, T3, T4, T5> {
		public readonly Action<T0, T1, T2, T3, T4, T5> target;

		public ILAction(Action<T0, T1, T2, T3, T4, T5> action) {
			target = action;
		}

		public void Invoke(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5) {
			target?.Invoke(p0, p1, p2, p3, p4, p5);
		}
	}
}
