/*
 * Widget wrapper around a Transform that can hold its own child widgets and owns a lazily created
 * cancellation token. It tears itself down either through Dispose or when its ViewBinder raises
 * OnViewDestroy. The constructor wires the binder, then runs InitFinder and Initialize. Disposal
 * cancels the token, disposes the children, runs OnDispose and disposes the source. Child widgets
 * are built with the same reflection scheme as in BaseMediator, with this widget as their Parent,
 * and RemoveSelf asks whichever parent holds the widget to remove it.
 */
using App.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using App.Main.Effects;
using System.Threading;

namespace Hotfix
{
    /// <summary>
    /// 改类应该由继承自Mediator的类代理创建
    /// </summary>
    public class BaseWidget : BaseView, ISubDisposable
    {
        public const string AB = "";
        /// <summary>
        /// Either a BaseMediator or a BaseWidget; RemoveSelf depends on it being one of the two.
        /// </summary>
        public object Parent { get; internal set; }
        public bool IsDisposed { get; private set; }
        private EffectPlayer _effectPlayer;

        /// <summary>
        /// Looks for a direct child named EffectPlayer. The result is cached only once it is found,
        /// so a missing child is searched for again on each read.
        /// </summary>
        public EffectPlayer EffectPlayer
        {
            get
            {
                if (_effectPlayer == null && transform != null)
                {
                    var effectTrans = transform.Find("EffectPlayer");
                    if (effectTrans != null)
                    {
                        _effectPlayer = effectTrans.GetComponent<EffectPlayer>();
                    }
                }
                return _effectPlayer;
            }
        }
        public BaseWidget(Transform trans) : this(trans, null)
        {

        }

        protected CancellationToken _token;
        protected CancellationTokenSource _tokenSource;
        /// <summary>
        /// Created on first read until disposal. IsDisposed is set at the start of DisposeInternal,
        /// so teardown code cannot create a new source.
        /// </summary>
        protected CancellationToken Token
        {
            get
            {
                if (!IsDisposed && _tokenSource == null)
                {
                    _tokenSource = AppCore.CreateTokenSource();
                    _token = _tokenSource.Token;
                    _token.Register(state =>
                    {
                        Debug.Log($"Token被取消, state: {state}");
                        Debug.Log(new System.Diagnostics.StackTrace());
                    }, true);
                }

                if (_tokenSource == null)
                {
                    Debug.Log("Widget已经被销毁，TokenSource为null");
                }

                return _token;
            }
        }

        protected List<ISubDisposable> _widgets = new List<ISubDisposable>();
        /// <summary>
        /// A null trans throws on trans.gameObject. InitFinder and Initialize are virtual calls
        /// made from the constructor, so they run before any derived constructor body.
        /// </summary>
        protected BaseWidget(Transform trans, object parent) : base()
        {
            this.transform = trans;
            this.gameObject = trans.gameObject;
            this.Parent = parent;
            // Reuses an existing ViewBinder or adds one, so several widgets on one GameObject
            // share a binder and each subscribes to it.
            binder = gameObject.GetComponent<ViewBinder>() ?? gameObject.AddComponent<ViewBinder>();
            // When the binder raises OnViewDestroy, the widget is disposed without Dispose being
            // called. That path does not remove it from its parent's list; the parent's later
            // Dispose call on it returns early through IsDisposed.
            binder.OnViewDestroy += DisposeInternal;
            InitFinder();
            Initialize();
        }
        /// <summary>
        /// Idempotent through IsDisposed. Unsubscribing first stops a later OnViewDestroy from
        /// running DisposeInternal a second time. With destroyObject, the binder's GameObject,
        /// which is this widget's own gameObject, is destroyed after teardown.
        /// </summary>
        public void Dispose(bool destroyObject = false)
        {
            if (IsDisposed) return;

            if (binder != null)
            {
                binder.OnViewDestroy -= DisposeInternal;
            }

            DisposeInternal();

            if (destroyObject && binder != null) GameObject.Destroy(binder.gameObject);
        }

        /// <summary>
        /// Order: set the flag, cancel so pending async work sees it, dispose the children, run
        /// OnDispose, then dispose the source.
        /// </summary>
        private void DisposeInternal()
        {
            IsDisposed = true;

            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }

            RemoveAllWidget();

            OnDispose();
            if (_tokenSource != null)
            {
                _tokenSource.Dispose();
                _tokenSource = null;
            }
        }


        /// <summary>
        /// 初始化窗口
        /// 如果看到该函数被调用，说明该窗口对象已被构建完成，可以开始访问对象组件
        /// </summary>
        protected virtual void Initialize() { }

        /// <summary>
        /// 当窗口关闭时会执行该函数
        /// 可以在该函数里注销事件或执行其他回收操作。
        /// </summary>
        protected virtual void OnDispose() { }

        /// <summary>
        /// Static and separate from BaseMediator's lock; it guards this class's own reflection
        /// caches.
        /// </summary>
        protected static object _lockObj = new object();

        #region UI元件的操作
        //前两个参数类型应为  Transform, object  ，第一个参数应为Parent
        private static Type[] m_TransformCtorArgs;
        private static Type[] m_TransformParentCtorArgs;
        private static System.Reflection.PropertyInfo m_ParentProperty = null;

        /// <summary>
        /// Same construction as BaseMediator.AddWidget, with this widget as Parent; failures are
        /// logged and return null without adding anything.
        /// </summary>
        public BaseWidget AddWidget(Type type, Transform transform)
        {
            BaseWidget widget;

            try
            {
                lock (_lockObj)
                {
                    if (m_TransformCtorArgs == null)
                    {
                        m_TransformCtorArgs = new Type[] { typeof(Transform) };
                        m_TransformParentCtorArgs = new Type[] { typeof(Transform), typeof(object) };
                        m_ParentProperty = typeof(BaseWidget).GetProperty("Parent",
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.Public);
                    }

                    var transformParentCtor = type.GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                        null, m_TransformParentCtorArgs, null);
                    if (transformParentCtor != null)
                    {
                        widget = transformParentCtor.Invoke(new object[]
                        {
                            transform,
                            this
                        }) as BaseWidget;
                    }
                    else
                    {
                        var transformCtor = type.GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                            null, m_TransformCtorArgs, null);
                        if (transformCtor == null)
                        {
                            throw new Exception("Can not find public constructor: " + type.FullName);
                        }

                        widget = transformCtor.Invoke(new object[]
                        {
                            transform
                        }) as BaseWidget;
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
        /// 移除当前Widget
        /// </summary>
        public void RemoveSelf()
        {
            RemoveSelf(false);
        }

        /// <summary>
        /// Delegates to the parent's RemoveWidget, which disposes this widget and drops it from the
        /// parent's list. With no recognised parent, only an error is logged and nothing is
        /// disposed.
        /// </summary>
        public void RemoveSelf(bool destroyObject)
        {
            //base这个widget是从mediator中添加的
            var baseMediator = Parent as BaseMediator;
            if (baseMediator != null)
            {
                baseMediator.RemoveWidget(this, destroyObject);
                return;
            }

            //base这个widget是从另外的widget中添加的
            var baseWidget = Parent as BaseWidget;
            if (baseWidget != null)
            {
                baseWidget.RemoveWidget(this, destroyObject);
                return;
            }

            Log.Error("Parent is not BaseMediator or BaseWidget");
        }

        /// <summary>
        /// 移除widget，并清理它
        /// </summary>
        /// <param name="widget"></param>
        /// <param name="destroyObject"></param>
        public void RemoveWidget(ISubDisposable widget, bool destroyObject = false)
        {
            // Matches by reference; only the first occurrence is disposed and removed.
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
        /// Disposes each child in insertion order, then clears the list; DisposeInternal calls the
        /// overload without destroyObject.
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


    }

}
