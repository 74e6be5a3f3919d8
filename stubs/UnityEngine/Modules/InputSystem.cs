// Stand-in for the engine's UnityEngine.InputSystem: there are no devices, and actions never fire.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum TouchPhase
    {
        None,
        Began,
        Moved,
        Ended,
        Canceled
    }

    /// <summary>An action of the given name; with no devices here it is never started, performed or canceled.</summary>
    public class InputAction
    {
        public struct CallbackContext
        {
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> canceled;

    }

    /// <summary>The actions of a player: the asset has no data here, so each name asked for gets its own action.</summary>
    public class InputActionAsset : ScriptableObject
    {
        Dictionary<string, InputAction> _actions = new Dictionary<string, InputAction>();

        internal override void OnCopied()
        {
            _actions = new Dictionary<string, InputAction>();
        }

        public InputAction this[string actionNameOrId]
        {
            get
            {
                if (!_actions.TryGetValue(actionNameOrId, out var action))
                {
                    action = new InputAction();
                    _actions[actionNameOrId] = action;
                }
                return action;
            }
        }
    }

    public class PlayerInput : Behaviour
    {
        InputActionAsset _actions;

        public InputActionAsset actions
        {
            get => _actions ?? (_actions = new InputActionAsset());
            set => _actions = value;
        }
    }

    public class TouchPhaseControl
    {
        public TouchPhase value => TouchPhase.None;
    }

    public class AxisControl
    {
        public float value => 0f;
    }

    public class Vector2Control
    {
        public Vector2 value => Vector2.zero;
        public AxisControl x { get; } = new AxisControl();
        public AxisControl y { get; } = new AxisControl();
    }

    public class TouchControl
    {
        public TouchPhaseControl phase { get; } = new TouchPhaseControl();
        public Vector2Control position { get; } = new Vector2Control();
        public Vector2Control delta { get; } = new Vector2Control();
    }

    /// <summary>No touchscreen is attached: current is null.</summary>
    public class Touchscreen
    {
        public static Touchscreen current => null;

        public TouchControl primaryTouch { get; } = new TouchControl();
    }
}
