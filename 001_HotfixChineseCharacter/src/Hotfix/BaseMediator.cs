/*
 * Base for PureMVC mediators that own child UI widgets, child logic blocks and a cancellation
 * token tied to the mediator's life. Notifications are routed into the abstract ListenNotices and
 * HandleNotices pair. Widgets are built by reflection from a Transform and kept in _widgets.
 * Blocks are BlockMediator instances registered through PureMVCUtil under a generated name and
 * kept in _blocks. On removal the token is cancelled first, then blocks and widgets are torn down
 * and OnRemoved runs; only after that is the source disposed and Destroyed set.
 */
using System;
using System.Collections.Generic;
using XPI;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using System.Threading;
using System.Runtime.CompilerServices;
using UnityEngine;
using DG.Tweening;
using App.Main;
namespace Hotfix
{
    public abstract class BaseMediator : Mediator
    {
        /// <summary>
        /// Static, so every mediator shares this one lock; it guards the lazy filling of the static
        /// reflection caches used by AddWidget.
        /// </summary>
        protected static object _lockWidgetObj = new object();
        protected readonly List<BlockMediator> _blocks = new List<BlockMediator>();
        protected readonly List<ISubDisposable> _widgets = new List<ISubDisposable>();
        private static Type _widgetTypeCache = typeof(BaseWidget);
        private CancellationToken _token;
        private CancellationTokenSource _source;

        protected BaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }

        /// <summary>
        /// The source is created on first read while the mediator is not destroyed, so a mediator
        /// that never reads Token allocates none. After OnRemove, _source is null and Destroyed is
        /// true, so no new source is made and the stored token is returned. That token was
        /// cancelled if it was ever created; if Token was never read before removal, the stored
        /// value is the default token.
        /// </summary>
        protected CancellationToken Token
        {
            get
            {
                if (!Destroyed && _source == null)
                {
                    _source = AppCore.CreateTokenSource();
                    _token = _source.Token;
                    // The lambda takes one parameter, so true is passed as the callback's state
                    // object and is not a flag. On cancellation the log prints "state: True"
                    // followed by a stack trace.
                    _token.Register(state =>
                    {
                        Debug.Log($"Token被取消, state: {state}");
                        Debug.Log(new System.Diagnostics.StackTrace());
                    }, true);
                }

                if (_source == null)
                {
                    Debug.Log("Mediator已经被销毁，TokenSource为null");
                }

                return _token;
            }
        }

        /// <summary>
        /// Reading Token here first creates the mediator's own source if needed, then hands that
        /// token to AppCore.CreateTokenSource.
        /// </summary>
        protected CancellationTokenSource CreateTokenSource()
        {
            return AppCore.CreateTokenSource(Token);
        }
        public abstract List<string> ListenNotices();

        public override string[] ListNotificationInterests()
        {
            // A null list yields an empty array, so the mediator receives no notifications.
            var tempList = ListenNotices();
            if (tempList != null && tempList.Count >= 0)
            {
                return tempList.ToArray();
            }

            return Array.Empty<string>();
        }
        public abstract void HandleNotices(string name, object[] args);

        public override void HandleNotification(INotification notification)
        {
            // A Body that is not an object[] arrives as null args, so HandleNotices
            // implementations must cope with null.
            HandleNotices(notification.Name, notification.Body as object[]);
        }

        public override void OnRegister()
        {
            OnRegistered();
        }

        /// <summary>
        /// Cancelling before ClearAllBlocks, RemoveAllWidget and OnRemoved lets pending async work
        /// see the cancellation while subclasses clean up. Disposing the source last keeps it alive
        /// during OnRemoved.
        /// </summary>
        public override void OnRemove()
        {
            //cancel
            if (_source != null && !_source.IsCancellationRequested)
            {
                _source.Cancel();
            }

            ClearAllBlocks();
            RemoveAllWidget();
            OnRemoved();
            //dispose source
            if (_source != null)
            {
                _source.Dispose();
                _source = null;
            }
            
            Destroyed = true;
        }
        protected virtual void OnRegistered() { }
        protected virtual void OnRemoved() { }

        #region ui元件的操作
        //前两个参数类型应为  Transform, object  ，第一个参数应为Parent
        private static Type[] m_TransformCtorArgs;
        private static Type[] m_TransformParentCtorArgs;
        private static System.Reflection.PropertyInfo m_ParentProperty = null;

        /// <summary>
        /// Builds a widget of the given type on the given Transform, with this mediator as Parent.
        /// A type not derived from BaseWidget throws before the try block, so the caller receives
        /// that error. Any failure inside the try, including a missing constructor or an exception
        /// from the widget's constructor, is logged and returns null without adding anything to
        /// _widgets.
        /// </summary>
        public BaseWidget AddWidget(Type type, Transform transform)
        {
            if (!_widgetTypeCache.IsAssignableFrom(type))
            {
                throw new InvalidOperationException(type.FullName + " must inherit from type BaseWidget");
            }

            BaseWidget widget;

            try
            {
                lock (_lockWidgetObj)
                {
                    if (m_TransformCtorArgs == null)
                    {
                        m_TransformCtorArgs = new Type[] { typeof(Transform) };
                        m_TransformParentCtorArgs = new Type[] { typeof(Transform), typeof(object) };
                        m_ParentProperty = typeof(BaseWidget).GetProperty("Parent",
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.Public);
                    }
                    // NonPublic is included because BaseWidget's (Transform, object) constructor
                    // is protected. Constructors are not inherited, so the concrete type must
                    // declare its own (Transform, object) or (Transform) constructor.
                    var transformParentCtor = type.GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, m_TransformParentCtorArgs, null);
                    if (transformParentCtor != null)
                    {
                        widget = transformParentCtor.Invoke(new object[] { transform, this }) as BaseWidget;
                    }
                    else
                    {
                        // On this fallback path the (Transform) constructor runs first, so Parent
                        // is still null while the widget's InitFinder and Initialize execute.
                        // Parent is set only afterwards, through reflection, because its setter is
                        // internal.
                        var transformCtor = type.GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, m_TransformCtorArgs, null);
                        if (transformCtor == null)
                        {
                            throw new Exception("Can not find public constructor: " + type.FullName);
                        }
                        widget = transformCtor.Invoke(new object[] { transform }) as BaseWidget;
                        if (m_ParentProperty != null)
                        {
                            m_ParentProperty.SetValue(widget, this);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
            _widgets.Add(widget);
            return widget;
        }
        public T AddWidget<T>(Transform transform) where T : BaseWidget
        {
            return (T)AddWidget(typeof(T), transform);
        }

        /// <summary>
        /// Adopts an already built widget by setting its Parent to this and listing it. A null
        /// argument is returned without being added. Nothing stops the same instance from being
        /// listed twice.
        /// </summary>
        public T AddWidget<T>(T ins) where T : BaseWidget
        {
            if (ins != null)
            {
                ins.Parent = this;
                _widgets.Add(ins);
            }

            return ins;
        }

        /// <summary>
        /// Matches by reference, then disposes and drops only the first match. A widget that is not
        /// in the list is left untouched and is not disposed.
        /// </summary>
        public void RemoveWidget(ISubDisposable widget, bool destroyObject = false)
        {
            if (widget == null) return;
            for (var i = 0; i < _widgets.Count; i++)
            {
                if (_widgets[i] == widget)
                {
                    _widgets[i].Dispose(destroyObject);
                    _widgets.RemoveAt(i);
                    break;
                }
            }
        }

        public void RemoveAllWidget()
        {
            RemoveAllWidget(false);
        }

        /// <summary>
        /// Disposes every widget in insertion order, then empties the list in one step.
        /// </summary>
        public void RemoveAllWidget(bool destroyObject)
        {
            for (var i = 0; i < _widgets.Count; i++)
            {
                _widgets[i].Dispose(destroyObject);
            }

            _widgets.Clear();
        }
        #endregion


        #region 逻辑块的操作
        /// <summary>
        /// 以逻辑块类型注册一个逻辑模块
        /// </summary>
        /// <param name="viewComponent"></param>
        /// <returns>逻辑块的唯一ID</returns>
        public virtual string RegisterBlock<T>(BaseView viewComponent = null) where T : BlockMediator
        {
            // The name is the type name, an underscore and the GUID as 32 hex digits without
            // hyphens, so two blocks of the same type never share a name. It is the key that
            // RemoveBlock later needs.
            string name = typeof(T).Name + "_" + Guid.NewGuid().ToString("N");
            var mediator = CreateBlockInstance<T>(name, viewComponent);
            PureMVCUtil.RegisterBlockMediator(mediator);
            _blocks.Add(mediator);
            return name;
        }

        protected BlockMediator CreateBlockInstance<T>(string name, BaseView viewComponent = null) where T : BlockMediator
        {
            // Activator needs a public parameterless constructor on T. MediatorName and
            // ViewComponent are assigned after construction, so the block's constructor cannot see
            // them.
            var mediator = Activator.CreateInstance(typeof(T)) as BlockMediator;
            mediator.MediatorName = name;
            mediator.ViewComponent = viewComponent;
            return mediator;
        }

        [Obsolete("use RegisterBlock<T>() instead")]
        public string RegistBlock<T>(BaseView viewComponent = null) where T : BlockMediator
        {
            return RegisterBlock<T>(viewComponent);
        }

        /// <summary>
        /// 移除逻辑块
        /// </summary>
        /// <param name="guid"></param>
        public void RemoveBlock(string guid)
        {
            if (string.IsNullOrEmpty(guid)) return;

            // A block cannot remove itself through this path; RemoveBlockSelf covers that case.
            if (guid == MediatorName)
                throw new Exception("请使用接口RemoveBlockSelf");

            // Only blocks in this mediator's own list can be removed; a name registered by another
            // mediator falls through to the warning.
            for (var i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i].MediatorName == guid)
                {
                    PureMVCUtil.RemoveBlockMediator(guid);
                    _blocks.RemoveAt(i);
                    return;
                }
            }

            Log.Warning("无法找到逻辑块: " + guid);
        }

        /// <summary>
        /// 移除当前逻辑模块
        /// </summary>
        public void RemoveBlockSelf()
        {
            // Child blocks are unregistered before this block is, so none of them stays registered
            // after its owner is gone.
            ClearAllBlocks();
            PureMVCUtil.RemoveBlockMediator(MediatorName);
        }

        /// <summary>
        /// 移除所有逻辑块
        /// </summary>
        public void ClearAllBlocks()
        {
            // Unregisters each child block by name with PureMVCUtil, then empties the list.
            for (var i = 0; i < _blocks.Count; i++)
            {
                PureMVCUtil.RemoveBlockMediator(_blocks[i].MediatorName);
            }

            _blocks.Clear();
        }
        #endregion
    }
}
