/*
 * Lazily creates one instance per derived type on first access to Ins, and only Ins can construct
 * it because the constructor checks a static flag that Ins sets around the call. The constructor
 * either registers the instance with the global final cleaner or attaches it to a shared
 * "[SingletonRoot]" entity in the current scene, then stores it in the static slot. Ins then calls
 * the non-public Awake through reflection. If the hotfix is disposing or no live scene exists, Ins
 * logs an error and returns null. AfterOnDispose clears the slot so a later access builds a fresh
 * instance.
 */
#nullable enable

using System;
using Talmenix.TaskUtils;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using XPI.Impl;
using Babybus.Uno;
using static XPI.Res;

namespace ILRuntime.Redstone
{
    /// <summary>
    /// 场景模块异常
    /// </summary>
    public class SceneDisposedException : Exception
    {
        /// <summary>
        /// Signals that no live current scene exists when a scene-bound singleton is constructed.
        /// </summary>
        public SceneDisposedException() : base() { }
    }

    [Obsolete("try your best to not use singleton")]
    public abstract class SSingleton<T> : SSingletonBase where T : SSingletonBase, new()
    {
        /// <summary>
        /// Static in a generic class, so each closed SSingleton&lt;T&gt; has its own slot.
        /// </summary>
        private static T _ins = null!;
        protected abstract void Awake();

        public static T Ins
        {
            get
            {
                if (_ins is null)
                {
                    // Once startup status reaches Disposing or any later state, no instance is
                    // created and callers get null.
                    if (HotfixStartup.Status >= HotfixStatus.Disposing)
                    {
                        XPI.Log.Error("热更程序集已卸载");
                        return null!;
                    }
                    // The flag lives on the non-generic SSingletonBase, so it is shared by all
                    // singleton types; it is true only during this construction and the finally
                    // block resets it.
                    _ctorEnable = true;
                    try
                    {
                        var ins = new T();
                        // MethodInfo.Invoke wraps exceptions thrown by Awake in a
                        // TargetInvocationException, which is why the general catch inspects
                        // InnerException.
                        ins.GetType().GetMethod("Awake", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.Invoke(ins, null);
                    }
                    catch (SceneDisposedException e)
                    {
                        // Reached when the constructor itself throws for a missing scene, before
                        // _ins is assigned, so there is nothing to clear.
                        UnityEngine.Debug.LogError(e.Message + "\n" + e.StackTrace);
                        return null!;

                    }
                    catch (Exception e)
                    {
                        // The constructor already stored the instance; a failed Awake drops it so
                        // the next access builds it again.
                        _ins = null!;
                        if (e.InnerException is SceneDisposedException sceneDisposedEx)
                        {
                            UnityEngine.Debug.LogError(sceneDisposedEx.Message + "\n" + sceneDisposedEx.StackTrace);
                            return null!;
                        }
                        // Any other failure is rethrown after the slot is cleared.
                        throw;
                    }
                    finally
                    {
                        _ctorEnable = false;
                    }
                }
                return _ins;
            }
        }

        protected SSingleton() : this(false) { }

        /// <summary>
        /// 构造单例对象，并将其生命周期绑定到当前场景或全局
        /// </summary>
        /// <param name="crossScene">是否跨场景存在</param>
        protected SSingleton(bool crossScene)
        {
            // A direct new outside Ins fails here because the flag is false.
            if (!_ctorEnable)
            {
                throw new NotSupportedException("请勿直接new继承于SSingleton的类，而是直接访问它的Ins属性");
            }
            // The parameterless constructor passes false, so types must call this overload
            // explicitly with true to outlive the scene.
            if (crossScene)
            {
                SGlobal.FinalObjectCleaner.AddObject(this);
            }
            else
            {
                var scene = ILRSTunnel.CurrentScene;
                if (scene is null || scene.Destroyed)
                {
                    throw new SceneDisposedException();
                }
       
                // The internal area, entity and component are created by the first scene-bound
                // singleton and reused by later ones, so all of them register with one
                // SObjectDieTogether on that entity.
                var sourceArea = scene!.GetOrCreateArea("{ilrs-internal}");
                var entityName = "[SingletonRoot]";
                var sourceEntity = sourceArea.GetEntity(entityName) ?? sourceArea.AddEntity(entityName);
                var comp = sourceEntity.GetComp<SObjectDieTogether>() ??
                                sourceEntity.AddComp<SObjectDieTogether>();
                comp.AddObject(this);
            }

            // Set before Ins invokes Awake, so Ins read inside Awake returns this object instead
            // of building another.
            _ins = this as T;
        }

        /// <summary>
        /// 单例类特殊的初始化接口
        /// </summary>
        public virtual void Initialize(params object[] args)
        {
        }

        /// <summary>
        /// Sealed so no subclass can skip this step; the reference check stops an older instance's
        /// disposal from clearing a newer instance in the slot.
        /// </summary>
        protected sealed override void AfterOnDispose()
        {
            if (ReferenceEquals(_ins, this))
            {
                _ins = null!;
            }
        }
    }
}
