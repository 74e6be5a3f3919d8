/*
 * A trigger sensor that calls a callback when a collider whose name contains "糖块" enters it. Init
 * supplies the callback, and SetCollider switches the SphereCollider found in InitFinder on or
 * off, so the owner controls when detection is live.
 */
using System;
using System.Linq;
using UnityEngine;
using XPI;
using static Hotfix.AppCore;
using App;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using Babybus.Evo.AssetToolkit;
using DG.Tweening;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class GetSugarNPCCheckBoxWidget : BaseWidgetWithSObject
    {

        protected override void Initialize()
        {
            base.Initialize();
            this.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnterEvent);
        }

        /// <summary>
        /// May be null, in which case a matching trigger does nothing.
        /// </summary>
        private Action _onTriggerAction;

        private bool _isCheck = false;

        public void Init(Action onTriggerAction)
        {
            this._onTriggerAction = onTriggerAction;
        }

        public void SetCollider(bool enable)
        {
            this.Collider.enabled = enable;
        }

        private void OnTriggerEnterEvent(object obj)
        {
            // Matches by substring of the other object's name; every other collider is ignored.
            if (((Collider)obj).transform.name.Contains("糖块"))
            {
                _onTriggerAction?.Invoke();
            }
        }

        protected override void OnDispose()
        {
            this.gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnterEvent);
            base.OnDispose();
        }

        public SphereCollider Collider { get; private set; }

        protected GetSugarNPCCheckBoxWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The SphereCollider must be on the same transform, since SetCollider uses it without
            // a null check.
            Collider = transform.GetComponent<SphereCollider>();
        }
    }
}
