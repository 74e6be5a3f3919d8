/*
 * Reads or sets a GameObject's SEntity through an SEntityRef component. The setter ignores null or
 * destroyed GameObjects and adds the component only for a non-null entity.
 */
using UnityEngine;

namespace ILRuntime.Redstone {
	public static class GameObjectExtensions {
		public static SEntity EntityRef(this GameObject go) {
			return go.GetComponent<SEntityRef>()?.Target;
		}

		public static void EntityRef(this GameObject go, SEntity entity) {
			if (!go) {
				return;
			}

			var entityRef = go.GetComponent<SEntityRef>();

			if (!entityRef && entity != null) {
				entityRef = go.AddComponent<SEntityRef>();
			}

			if (entityRef) {
				entityRef.__SetInstance__(entity);
			}
		}
	}
}
