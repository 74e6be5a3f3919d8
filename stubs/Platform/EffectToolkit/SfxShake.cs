// Stand-in for the platform effect toolkit's SfxShake (BabybusEffectToolkit): shakes `target` while the behaviour is enabled.
using DG.Tweening;
using UnityEngine;

namespace BabybusEffectToolkit
{
    public class SfxShake : MonoBehaviour
    {
        public Transform target;
        public float duration = 1f;
        /// <summary>Scales vibratoVector into the shake's strength on each axis.</summary>
        public float strength = 1f;
        public Vector3 vibratoVector = Vector3.one;
        public int vibrato = 10;
        public float randomness = 90f;

        Tween _shake;

        void OnEnable()
        {
            if (target != null)
            {
                _shake = target.DOShakePosition(duration, vibratoVector * strength, vibrato, randomness);
            }
        }

        /// <summary>The shake ends with the target back in place.</summary>
        void OnDisable()
        {
            _shake?.Kill(true);
            _shake = null;
        }

        internal override void OnCopied()
        {
            _shake = null;
        }
    }
}
