/*
 * Gives UI components a RectTransform handle and lets them be shown or hidden by name through two
 * global events. A subclass calls AddRectTransform, then addEventListenerForShowType to subscribe.
 * Each Hide or Show event whose first argument equals the GameObject's name switches that object,
 * and OnDestroy unsubscribes. Components kept in a cache also carry a CacheMode and a resource
 * priority.
 */
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public enum ShowType { Hide, Show}

    /// <summary>
    /// Flags, so both channels can be set at once as 0x003.
    /// </summary>
    [Flags]
    public enum CacheMode
    {
        MainChannel = 0x001,
        OtherChannel = 0x002,
    }

    public abstract class BaseComponent
    {
        public RectTransform transform;
        public GameObject gameObject => transform.gameObject;
        private bool addEventListener = false;

        /// <summary>
        /// Uses the component itself when it is a RectTransform; otherwise it casts its transform,
        /// and that cast gives null for a plain Transform.
        /// </summary>
        public void AddRectTransform(Component component)
        {
            if (component is RectTransform)
                transform = (component as RectTransform);
            else
                transform = component.transform as RectTransform;
        }

        protected void addEventListenerForShowType()
        {
            // The flag stops a second call from registering both handlers twice. OnDestroy clears
            // it, so the handlers can be added again.
            if (addEventListener == false)
            {
                this.AddObserver(HideComponentEvent, EventId.HideComponent);
                this.AddObserver(ShowComponentEvent, EventId.ShowComponent);
                addEventListener = true;
            }
        }

        protected virtual void OnDestroy()
        {
            this.RemoveObserver(HideComponentEvent, EventId.HideComponent);
            this.RemoveObserver(ShowComponentEvent, EventId.ShowComponent);
            addEventListener = false;
        }

        /// <summary>
        /// arg2 is ignored. A non-string arg1 or a different name leaves the object alone, and an
        /// object already hidden is not touched again.
        /// </summary>
        void HideComponentEvent(object arg1, object arg2)
        {
            if (arg1 is string && transform.gameObject.name == (arg1 as string))
            {
                if(gameObject == null || gameObject.activeSelf == false)  return;
                gameObject.SetActive(false);
            }
        }

        void ShowComponentEvent(object arg1, object arg2)
        {
            if(arg1 is string && transform.gameObject.name == (arg1 as string))
            {
                if (gameObject == null || gameObject.activeSelf == true) return;
                gameObject.SetActive(true);
            }
        }

        //------有资源缓存的组件----
        protected CacheMode cacheMode;
        protected int resPriority;
        /// <summary>
        /// 箭头等公用组件
        /// 因缓存相关多个页面使用
        /// </summary>
        public void SetCacheResPriority(int _resPriority)
        {
            resPriority = _resPriority;
        }

        public void SetCacheModeAndResPriority(CacheMode _cacheMode , int _resPriority)
        {
            cacheMode = _cacheMode;
            resPriority = _resPriority;
        }
        //called when re obtain form cache
        public virtual void ReInit() { }
    }
}
