// Stand-in for the engine's Animator: parameters are kept; the state asked for by Play/CrossFade runs its time on the frame loop.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        internal int Hash;
        internal float Time;
        internal float Length;

        public float length => Length;

        /// <summary>Time in the state divided by its length; it keeps growing past 1.</summary>
        public float normalizedTime => Length > 0f ? Time / Length : 0f;

        /// <summary>True for the state's name, with or without its layer ("Base Layer.Name").</summary>
        public bool IsName(string name)
        {
            if (Hash == 0 || string.IsNullOrEmpty(name))
            {
                return false;
            }
            var dot = name.LastIndexOf('.');
            return Animator.StringToHash(name) == Hash || dot >= 0 && Animator.StringToHash(name.Substring(dot + 1)) == Hash;
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; }
    }

    /// <summary>
    /// There is no state machine data here: an animator is in no state until Play or CrossFade
    /// names one, and triggers and parameters change nothing but their own values. Controllers
    /// have no clips here, so a state is one second long, as an empty state is in the engine.
    /// </summary>
    public class Animator : Behaviour
    {
        static readonly List<Animator> _running = new List<Animator>();
        static bool _hooked;

        Dictionary<int, object> _parameters = new Dictionary<int, object>();
        Dictionary<int, float> _layerWeights = new Dictionary<int, float>();
        string _stateName;
        float _stateTime;
        bool _playback;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        RuntimeAnimatorController _controller;

        /// <summary>An animator of a placeholder object stands for an authored one: its controller is a blank one (no clips).</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => _controller == null && gameObject != null && gameObject.IsPlaceholder ? _controller = new RuntimeAnimatorController() : _controller;
            set => _controller = value;
        }

        /// <summary>A copy keeps the original's parameters and state in its own tables, and runs on its own.</summary>
        internal override void OnCopied()
        {
            _parameters = new Dictionary<int, object>(_parameters);
            _layerWeights = new Dictionary<int, float>(_layerWeights);
            if (_stateName != null)
            {
                Track();
            }
        }

        // The names hashed so far, so that a state asked for by its hash can be found.
        static readonly Dictionary<int, string> _hashedNames = new Dictionary<int, string>();

        /// <summary>A stable id of a name; the same name always gives the same id.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                var hash = 2166136261u;
                foreach (var b in Encoding.UTF8.GetBytes(name ?? ""))
                {
                    hash = (hash ^ b) * 16777619u;
                }
                _hashedNames[(int)hash] = name ?? "";
                return (int)hash;
            }
        }

        public void SetTrigger(string name) => _parameters[StringToHash(name)] = true;
        public void SetTrigger(int id) => _parameters[id] = true;
        public void ResetTrigger(string name) => _parameters[StringToHash(name)] = false;

        public void SetBool(string name, bool value) => _parameters[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => _parameters[id] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;

        public void SetFloat(string name, float value) => _parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => _parameters.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0f;

        public void SetInteger(string name, int value) => _parameters[StringToHash(name)] = value;
        public int GetInteger(string name) => _parameters.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0;

        public void SetLayerWeight(int layerIndex, float weight) => _layerWeights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => _layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        /// <summary>Enters the state at normalizedTime; with no time given, a new state starts from its beginning and the running one goes on.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == _stateName)
                {
                    return;
                }
                normalizedTime = 0f;
            }
            _stateName = stateName;
            _stateTime = normalizedTime * StateLength;
            Track();
        }

        /// <summary>The state of that hash (0: the current state) at normalizedTime; a hash of no name seen here plays nothing.</summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            var stateName = stateNameHash == 0 ? _stateName : _hashedNames.TryGetValue(stateNameHash, out var name) ? name : null;
            if (stateName == null)
            {
                Debug.LogWarning($"[Animator] {this.name}: no state of hash {stateNameHash} known here");
                return;
            }
            Play(stateName, layer, normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName, -1, 0f);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => Play(stateName, -1, 0f);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo
            {
                Hash = _stateName != null ? StringToHash(_stateName) : 0,
                Time = _stateTime,
                Length = StateLength
            };
        }

        /// <summary>No clips play: the controller has none here.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];

        /// <summary>No clips play, so none comes next either.</summary>
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];

        /// <summary>States change at once here: no layer is ever between two.</summary>
        public bool IsInTransition(int layerIndex) => false;

        /// <summary>Back to no state, as after a fresh bind of the controller; parameters are cleared.</summary>
        public void Rebind()
        {
            _stateName = null;
            _stateTime = 0f;
            _parameters.Clear();
        }

        /// <summary>Advances the current state by deltaTime seconds (times speed) at once.</summary>
        public void Update(float deltaTime)
        {
            Advance(deltaTime * speed);
        }

        /// <summary>The animator stops running by itself (it is then driven by playback time, which nothing sets here).</summary>
        public void StartPlayback()
        {
            _playback = true;
        }

        const float StateLength = 1f;

        void Track()
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.Update += Tick;
            }
            if (!_running.Contains(this))
            {
                _running.Add(this);
            }
        }

        static void Tick()
        {
            foreach (var animator in _running.ToArray())
            {
                if (!animator)
                {
                    _running.Remove(animator);
                    continue;
                }
                if (animator.isActiveAndEnabled && !animator._playback)
                {
                    var dt = animator.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
                    animator.Advance(dt * animator.speed);
                }
            }
        }

        void Advance(float dt)
        {
            if (_stateName == null || dt <= 0f)
            {
                return;
            }
            _stateTime += dt;
        }
    }
}
