/*
 * Shares the SCompBase type, a constructor-bypass flag, a lock object, and a lock-guarded counter
 * that issues instance IDs from 0.
 */
using System;

namespace ILRuntime.Redstone {
	public static class SECSLimiter {
		public static Type CompType { get; } = typeof(SCompBase);

		public static object compLock = new object();

		private static object _idLock = new object();
		private static int _instanceID = 0;

		public static int GetInstanceID() {
			lock (_idLock) {
				// Post-increment returns the previous value, so the first call yields 0.
				return _instanceID++;
			}
		}

		public static bool bypassSCompCtor = false;
	}
}
