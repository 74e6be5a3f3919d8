/*
 * Wraps Func delegates that take one to six parameters and return TRet. Each type exposes the
 * delegate as a readonly target and has an Invoke that forwards the arguments and returns the
 * delegate's result. Unlike the ILAction wrappers, Invoke calls target directly, so a wrapper
 * built around a null delegate throws NullReferenceException on its first call instead of
 * returning a default value.
 */
using System;

namespace ILRuntime.Redstone {
	public class ILFunc<T0, TRet> {
		public readonly Func<T0, TRet> target;

		public ILFunc(Func<T0, TRet> func) {
			target = func;
		}

		public TRet Invoke(T0 p0) {
			// Returns exactly what the delegate produces, with no conversion or caching, and every
			// other arity follows the same pattern.
			return target.Invoke(p0);
		}
	}

	public class ILFunc<T0, T1, TRet> {
		public readonly Func<T0, T1, TRet> target;

		public ILFunc(Func<T0, T1, TRet> func) {
			target = func;
		}

		public TRet Invoke(T0 p0, T1 p1) {
			return target.Invoke(p0, p1);
		}
	}

	public class ILFunc<T0, T1, T2, TRet> {
		public readonly Func<T0, T1, T2, TRet> target;

		public ILFunc(Func<T0, T1, T2, TRet> func) {
			target = func;
		}

		public TRet Invoke(T0 p0, T1 p1, T2 p2) {
			return target.Invoke(p0, p1, p2);
		}
	}

	public class ILFunc<T0, T1, T2, T3, TRet> {
		public readonly Func<T0, T1, T2, T3, TRet> target;

		public ILFunc(Func<T0, T1, T2, T3, TRet> func) {
			target = func;
		}

		public TRet Invoke(T0 p0, T1 p1, T2 p2, T3 p3) {
			return target.Invoke(p0, p1, p2, p3);
		}
	}

	public class ILFunc<T0, T1, T2, T3, T4, TRet> {
		public readonly Func<T0, T1, T2, T3, T4, TRet> target;

		public ILFunc(Func<T0, T1, T2, T3, T4, TRet> func) {
			target = func;
		}

		public TRet Invoke(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4) {
			return target.Invoke(p0, p1, p2, p3, p4);
		}
	}

	public class ILFunc<T0, T1, T2, T3, T4, T5, TRet> {
		public readonly Func<T0, T1, T2, T3, T4, T5, TRet> target;

		public ILFunc(Func<T0, T1, T2, T3, T4, T5, TRet> func) {
			target = func;
		}

		public TRet Invoke(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5) {
			return target.Invoke(p0, p1, p2, p3, p4, p5);
		}
	}
}
