/*
 * Base for an interaction step: Init stores a finish callback, Initialize creates an owned
 * ISObject, and InitFinder finds the PageItems child. Disposing releases that object and destroys
 * the step's GameObject.
 */
using System;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class InteractionBaseWidget : BaseWidget
    {
        public ISObject RefSObject { get; private set; }
        public GameObject PageItems { get; private set; }
        public const string AB = null;
        protected Action _finishCallBack;

        protected InteractionBaseWidget(Transform transform) : base(transform)
        {
        }

        public virtual void Init(Action finishCallBack)
        {
            _finishCallBack = finishCallBack;
        }
        protected override void Initialize()
        {
            base.Initialize();
            RefSObject = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            RefSObject?.Dispose();
            // Skips Destroy when there is no GameObject left.
            if (null == gameObject)
            {
                return;
            }

            Object.Destroy(gameObject);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PageItems = BaseView.FindObject("PageItems", transform);
        }
    }
}
