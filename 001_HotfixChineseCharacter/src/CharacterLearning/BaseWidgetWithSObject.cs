/*
 * Gives a widget an ISObject, created in Initialize, that subclasses use as the owner of timed
 * calls. It is disposed from the GameObject's destroy event or from the widget's own OnDispose.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 基础的带SObject使用的的窗口部件
    /// </summary>
    public class BaseWidgetWithSObject : BaseWidget
    {
        public ISObject RefSObject { get; private set; }

        protected BaseWidgetWithSObject(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            RefSObject = new SObjectInternal();
            
            // 注册组件销毁时的回调方法
            gameObject.HandleOnDestroyEvent(OnDestroy);
        }

        /// <summary>
        /// 当自己mono对象销毁时
        /// </summary>
        private void OnDestroy()
        {
            RefSObject?.Dispose();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unhooking keeps a later destroy of the GameObject from reaching OnDestroy after
            // disposal.
            gameObject.UnHandleOnDestroyEvent(OnDestroy);
            RefSObject?.Dispose();
        }
    }
}
