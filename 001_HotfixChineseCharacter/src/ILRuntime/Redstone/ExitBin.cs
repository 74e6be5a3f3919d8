/*
 * Collects signed-up SObjects in a static list: Dump disposes live entries and clears the list,
 * and CheckDestroyed drops destroyed ones. The class is obsolete-as-error, so any use of it fails
 * to compile.
 */
using System.Collections.Generic;

namespace ILRuntime.Redstone {
	[System.Obsolete("don't use this!", true)]
	public static class ExitBin {
		public static void SignUp(SObject obj) {
			_bin.Add(obj);
		}

		static void Dump() {
			for (int i = 0; i < _bin.Count; i++) {
				if (_bin[i] != null && !_bin[i].Destroyed)
					_bin[i].Dispose();
			}

			_bin.Clear();
		}

		static void CheckDestroyed() {
			int i = _bin.Count;
			while (i-- > 0) {
				if (_bin[i].Destroyed)
					_bin.RemoveAt(i);
			}
		}

		static readonly List<SObject> _bin = new List<SObject>();
	}
}
