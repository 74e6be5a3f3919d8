/*
 * Tunes AnimalWidget for dogs. SetPropertyValue, called from the base Initialize, sets the
 * disappear effect scale, the scare effect's local pose at unit scale, a delay of about 0.233
 * seconds from the scare trigger to the scare sound and effect, and the scare and entry sound
 * paths.
 */
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class DogWidget : AnimalWidget
    {
        public const string AB = "vehicleworld/prefab/obstacle/dog/dog.prefab";

        protected override void SetPropertyValue()
        {
            base.SetPropertyValue();
            _disEffectScaleVal = new Vector3(1.3f, 1.3f, 1.3f);
            _scareEffectPosVal = new Vector3(-0.00800000038f,0.723f, 0.223f);
            _scareEffectEulerVal = new Vector3( 0.225f, -15.748f, -9.693001f);
            _scareEffectScaleVal = Vector3.one;
            _intervalScareTime = 0.23333333f;
            _scareSound = "vehicleworld/audio/sound/map/sfxs6902087.ogg";
            _enterSound = "vehicleworld/audio/sound/map/sfxs6902086.ogg";
        }

        protected DogWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
