// Stand-in for the engine's ParticleSystem: no particles are made or drawn; module values are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Modules are views on the system, as in the engine: values set through a copy stick.</summary>
    public sealed class ParticleSystem : Component
    {
        // Main module values.
        float _startLifetime = 5f;
        MinMaxCurve _startSpeed = new MinMaxCurve { constantMin = 5f, constantMax = 5f };
        MinMaxCurve _startSize = new MinMaxCurve { constantMin = 1f, constantMax = 1f };
        MinMaxCurve _startDelay;
        // Collision module values.
        bool _collisionEnabled;
        Dictionary<int, Transform> _planes = new Dictionary<int, Transform>();

        public uint randomSeed { get; set; }

        /// <summary>The main module's start lifetime, as the older property.</summary>
        public float startLifetime
        {
            get => _startLifetime;
            set => _startLifetime = value;
        }

        public MainModule main => new MainModule(this);
        public CollisionModule collision => new CollisionModule(this);

        internal override void OnCopied()
        {
            _planes = new Dictionary<int, Transform>(_planes);
        }

        /// <summary>
        /// Play and both Stop overloads change nothing, unlike Unity, where they start and stop
        /// emission.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Stop(bool withChildren)
        {
        }

        public struct MinMaxCurve
        {
            public float constantMin { get; set; }
            public float constantMax { get; set; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constantMin = constant, constantMax = constant };
        }

        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float startLifetimeMultiplier
            {
                get => _system._startLifetime;
                set => _system._startLifetime = value;
            }

            public MinMaxCurve startSpeed
            {
                get => _system._startSpeed;
                set => _system._startSpeed = value;
            }

            public MinMaxCurve startSize
            {
                get => _system._startSize;
                set => _system._startSize = value;
            }

            public MinMaxCurve startDelay
            {
                get => _system._startDelay;
                set => _system._startDelay = value;
            }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem _system;

            internal CollisionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get => _system._collisionEnabled;
                set => _system._collisionEnabled = value;
            }

            public void SetPlane(int index, Transform transform) => _system._planes[index] = transform;
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh { get; set; }
    }
}
