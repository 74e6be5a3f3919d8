/*
 * Tunes AnimalWidget for chickens. SetPropertyValue, called from the base Initialize, sets the
 * disappear effect scale, the scare effect's local pose at scale 0.9, a delay of about 0.167
 * seconds from the scare trigger to the scare sound and effect, and the scare and entry sound
 * paths.
 */
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class ChickenWidget : AnimalWidget
    {
        public const string AB = "vehicleworld/prefab/obstacle/chicken/chicken.prefab";

        protected override void SetPropertyValue()
        {
            base.SetPropertyValue();
            _disEffectScaleVal = new Vector3(1.3f, 1.3f, 1.3f);
            _scareEffectPosVal = new Vector3(0.0250000004f,0.829f,0.298f);
            _scareEffectEulerVal = new Vector3(2.68099999f, -1.15999997f, -9.247001f);
            _scareEffectScaleVal = new Vector3(0.9f, 0.9f, 0.9f);
            _intervalScareTime = 0.16666667f;
            _scareSound = "vehicleworld/audio/sound/map/sfxs6902085.ogg";
            _enterSound = "vehicleworld/audio/sound/map/sfxs6902084.ogg";
        }

        protected ChickenWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
