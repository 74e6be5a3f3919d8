/*
 * Drives one category tab in the assembly view: it swaps the Selected and Unselected child objects
 * and, on click, calls the callback with its stored AssemblyItemType and a true flag. The type and
 * callback must be set from outside before clicks do anything useful.
 */
using System;
using Babybus.Evo.Gestures;
using UnityEngine;

namespace Hotfix
{
    public class DIYAssemblyTypeButtonWidget : BaseWidget
    {
        public DIYAssemblyProxy.AssemblyItemType ButtonType { get; private set; }

        public GameObject Selected { get; private set; }
        public GameObject Unselected { get; private set; }

        private Action<DIYAssemblyProxy.AssemblyItemType, bool> _clickCallback;

        public const string AB = "vehicleworld/prefab/diyworkshop/assembly/diyassemblytypebutton.prefab";

        protected DIYAssemblyTypeButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Selected = BaseView.FindObject("Selected", transform);
            Unselected = BaseView.FindObject("Unselected", transform);
        }

        protected override void Initialize()
        {
            gameObject.OnClick(ButtonOnClick);
        }

        public void SetButtonType(DIYAssemblyProxy.AssemblyItemType type)
        {
            ButtonType = type;
        }

        public void SetClickCallback(Action<DIYAssemblyProxy.AssemblyItemType, bool> callback)
        {
            _clickCallback = callback;
        }

        public void SelectedStatus()
        {
            Selected.SetActive(true);
            Unselected.SetActive(false);
        }

        public void UnselectedStatus()
        {
            Selected.SetActive(false);
            Unselected.SetActive(true);
        }

        private void ButtonOnClick()
        {
            // With no callback set, clicks do nothing; the button does not change its own look, so
            // the callback's owner must call SelectedStatus or UnselectedStatus.
            _clickCallback?.Invoke(ButtonType, true);
        }
    }
}
