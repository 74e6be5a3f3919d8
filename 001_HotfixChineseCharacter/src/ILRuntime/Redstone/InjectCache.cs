/*
 * Memoizes, for each type, the instance fields that SCompBase data injection may set. They are
 * stored as parallel FieldInfo and name arrays that share one index. Entries stay in a static
 * dictionary until Purge empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ILRuntime.Redstone {
	public static class InjectCache {
		public class InjectFieldInfo {
			public FieldInfo[] fields;
			public string[] names;
		}

		private static readonly Dictionary<Type, InjectFieldInfo> _cacheVault = new Dictionary<Type, InjectFieldInfo>();

		public static void Purge() {
			_cacheVault.Clear();
		}

		public static InjectFieldInfo GetCacheFields(Type t) {
			if (_cacheVault.ContainsKey(t)) {
				return _cacheVault[t];
			}

			var fieldList = new List<FieldInfo>();
			var bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

			var currentType = t;
			fieldList.AddRange(currentType.GetFields(bindingFlags));

			// The walk stops below SCompBase, so fields of SCompBase and its ancestors are never
			// candidates for injection. For a type outside that hierarchy, the walk runs up to
			// object.
			while (currentType.BaseType != null && currentType.BaseType != SECSLimiter.CompType) {
				currentType = currentType.BaseType;
				var baseFields = currentType.GetFields(bindingFlags);
				foreach (var baseField in baseFields) {
					// Matching is by name only, so a base field whose name is already listed is
					// skipped and the nearer declaration wins.
					if (!fieldList.Exists(f => f.Name == baseField.Name)) {
						fieldList.Add(baseField);
					}
				}
			}

			var cacheFields = new InjectFieldInfo {
				fields = fieldList.ToArray(),
				names = fieldList.Select(f => f.Name).ToArray()
			};
			_cacheVault.Add(t, cacheFields);
			return cacheFields;
		}
	}
}
