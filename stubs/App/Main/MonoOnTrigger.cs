// Stand-in for the shell's trigger relay: a behaviour that passes its OnTriggerEnter to a handler.
// No physics is solved here, so the engine never sends it a trigger.
using System;
using UnityEngine;

namespace App.Main
{
    public class MonoOnTrigger : MonoBehaviour
    {
        internal Action<object> Enter;

        void OnTriggerEnter(Collider other) => Enter?.Invoke(other);
    }

    public static class MonoOnTriggerExtension
    {
        /// <summary>Adds a relay that calls onTriggerEnter with the collider entered.</summary>
        public static MonoOnTrigger OnTrigger(this GameObject go, Action<object> onTriggerEnter)
        {
            var trigger = go.AddComponent<MonoOnTrigger>();
            trigger.Enter = onTriggerEnter;
            return trigger;
        }
    }
}
