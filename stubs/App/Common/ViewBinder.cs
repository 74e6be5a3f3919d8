// Stand-in for the shell's view binder: the component that tells a view's code when its object is
// disabled or destroyed and asks it about the back key.
using System;
using UnityEngine;

namespace App.Common
{
    public class ViewBinder : MonoBehaviour
    {
        public Action OnViewDisable;
        public Func<bool> OnKeyEventBack;
        public Action OnViewDestroy;

        /// <summary>True when the view used the back key.</summary>
        public bool OnKeyboardBack() => OnKeyEventBack != null && OnKeyEventBack();

        void OnDisable()
        {
            OnViewDisable?.Invoke();
        }

        void OnDestroy()
        {
            OnViewDestroy?.Invoke();
        }
    }
}
