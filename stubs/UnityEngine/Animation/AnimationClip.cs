// Stand-in for the engine's AnimationClip, RuntimeAnimatorController, AnimatorOverrideController and AvatarMask.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A clip that has no file here: it has no curves and no length.</summary>
    public sealed class AnimationClip : Object
    {
        public float length => 0f;
        public bool isLooping => false;
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>The clips the controller uses: none for a controller that has no file here.</summary>
        public AnimationClip[] animationClips => new AnimationClip[0];
    }

    /// <summary>Wraps a controller; clips given by name replace the controller's own.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimatorOverrideController()
        {
        }

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
            name = controller != null ? controller.name : "";
        }

        internal override void OnCopied()
        {
            _overrides = new Dictionary<string, AnimationClip>(_overrides);
        }

        public AnimationClip this[string name]
        {
            get => _overrides.TryGetValue(name, out var clip) ? clip : null;
            set => _overrides[name] = value;
        }
    }

    public sealed class AvatarMask : Object
    {
    }
}
