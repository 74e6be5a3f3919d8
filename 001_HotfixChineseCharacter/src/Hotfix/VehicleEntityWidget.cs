/*
 * Base widget for a vehicle on a transform; shell and wheel loading are empty overridable hooks,
 * and construction is limited to subclasses.
 */
using UnityEngine;

namespace Hotfix {
    public class VehicleEntityWidget : BaseWidget {
        public const string AB = "_com/prefab/vehicleentity.prefab";

        protected virtual void LoadShell() { }
        protected virtual void LoadWheel() { }

        protected VehicleEntityWidget(Transform transform) : base(transform) { }

        protected override void InitFinder() {
            base.InitFinder();
        }
    }
}
