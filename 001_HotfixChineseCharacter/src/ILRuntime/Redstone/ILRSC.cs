/*
 * Reports a fixed Version and Revision, and each read of Version builds a new instance.
 */
using UnityEngine;

namespace ILRuntime.Redstone {
	public static class ILRSC {
		public static System.Version Version {
			get { return new System.Version(21, 4); }
		}

		public static int Revision {
			get { return 0; }
		}
	}
}
