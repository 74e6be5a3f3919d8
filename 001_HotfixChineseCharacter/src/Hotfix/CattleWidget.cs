/*
 * Tunes AnimalWidget for cattle. SetPropertyValue, called from the base Initialize, sets the
 * disappear effect scale, the scare effect's local pose and size, a delay of about 0.367 seconds
 * from the scare trigger to the scare sound and effect, and the scare and entry sound paths.
 */
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CattleWidget: AnimalWidget
    {
        public const string AB = "vehicleworld/prefab/obstacle/cattle/cattle.prefab";

        protected override void SetPropertyValue()
        {
            base.SetPropertyValue();
            _disEffectScaleVal = new Vector3(1.5f, 1.5f, 1.5f);
            _scareEffectPosVal = new Vector3(-0.021f,0.976f,0.581f);
            _scareEffectEulerVal = new Vector3(2.680853f, 358.8401f, 350.7534f);
            _scareEffectScaleVal = new Vector3(1.25f, 1.25f, 1.25f);
            _intervalScareTime = 0.36666667f;
            _scareSound = "vehicleworld/audio/sound/map/sfxs6902089.ogg";
            _enterSound = "vehicleworld/audio/sound/map/sfxs6902088.ogg";
        }

        protected CattleWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
