// Stand-in for the platform effect toolkit's EffectAutoRotating (BabybusEffectToolkit; the older
// name TalmenixEffectToolkit): spins its transform every frame.
using UnityEngine;

namespace BabybusEffectToolkit
{
    public class EffectAutoRotating : MonoBehaviour
    {
        /// <summary>Degrees per second about the local x, y and z axes; zero stops the spin.</summary>
        public Vector3 XYZspeed;

        void Update()
        {
            transform.Rotate(XYZspeed * Time.deltaTime);
        }
    }
}
