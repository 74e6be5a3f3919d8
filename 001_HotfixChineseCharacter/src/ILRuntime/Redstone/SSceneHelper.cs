/*
 * Loads a scene resource additively through a switch session and launches a sub-scene object once
 * that scene becomes active, returning a handle that pairs the two. Each launch gets a session for
 * the resource key, registers a middleware that runs in the AfterSceneActivated phase, awaits
 * BeginAdditive, and wraps the resulting resource and sub-scene. The sub-scene is created either
 * from a type parameter or from a type's full name. Unload on the handle first checks that the
 * handle still matches the active sub-scene, then unloads it and releases the resource. The
 * private Task-returning variants only await the UniTask versions.
 */
using Cysharp.Threading.Tasks;
using System.Threading.Tasks;
using static XPI.Scene;

namespace ILRuntime.Redstone
{
    /// <summary>
    /// 简易子场景信息
    /// </summary>
    public class EasySubSceneInfo
    {
        /// <summary>
        /// 构造简易子场景信息
        /// </summary>
        /// <param name="sceneRes">子场景资源操作对象</param>
        /// <param name="scene">子场景对象</param>
        public EasySubSceneInfo(XPI.Res.ISceneRes sceneRes, SScene scene)
        {
            SceneRes = sceneRes;
            CurrentSubScene = scene;
        }

        /// <summary>
        /// 子场景资源操作对象
        /// </summary>
        public XPI.Res.ISceneRes SceneRes { get; }

        /// <summary>
        /// 卸载子场景
        /// </summary>
        public void Unload()
        {
            // 子场景不存在或不为当前子场景时抛出异常
            if (CurrentSubScene != SSubScene.__currentScene__)
            {
                // Thrown when the active sub-scene is a different object from the one captured at
                // launch, so an old handle cannot unload a newer sub-scene.
                throw new System.InvalidOperationException("当前子场景信息已经失效！");
            }

            // The sub-scene object is torn down first, and only then is the scene resource handle
            // released.
            SSubScene.UnloadCurrent();
            SceneRes.Dispose();
        }

        /// <summary>
        /// 子场景对象
        /// </summary>
        public SScene CurrentSubScene { get; }
    }

    /// <summary>
    /// 场景帮助类
    /// </summary>
    public static class SSceneHelper
    {
        /// <summary>
        /// 简易启动子场景
        /// </summary>
        /// <typeparam name="T">子场景类型</typeparam>
        /// <param name="sceneResKey">子场景资源唯一键</param>
        /// <param name="animation">场景切换动画</param>
        public static async UniTask<EasySubSceneInfo> EasyLaunchSubScene<T>(string sceneResKey,
            ISwitchSceneAnimation? animation = null)
            where T : SScene, new()
        {
            // Starts as null and is set by the middleware callback; the lambda captures this
            // local, so a value written during BeginAdditive is visible after the await.
            var subScene = null as SScene;

            var session = GetOrCreateSession(sceneResKey, animation: animation);
            // Launch<T> runs only in the AfterSceneActivated phase; if that phase never runs,
            // subScene stays null and the returned info holds null.
            session.AddMiddleware(new ActionMiddleware(() => subScene = SSubScene.Launch<T>(), MiddlewareProcessPhase.AfterSceneActivated));

            // Returns the additively loaded scene resource once the session finishes, by which
            // point the middleware has run if the scene was activated.
            var sceneRes = await session.BeginAdditive();

            return new EasySubSceneInfo(sceneRes, subScene);
        }

        /// <summary>
        /// // 简易启动子场景
        /// </summary>
        /// <param name="sceneTypeFullName">子场景类型全名</param>
        /// <param name="sceneResKey">子场景资源唯一键</param>
        /// <param name="animation">场景切换动画</param>
        public static async UniTask<EasySubSceneInfo> EasyLaunchSubScene(string sceneTypeFullName, string sceneResKey,
            ISwitchSceneAnimation? animation = null)
        {
            var subScene = null as SScene;

            var session = GetOrCreateSession(sceneResKey, animation: animation);
            // Same flow as the generic overload, except the sub-scene class is looked up from its
            // full type name string.
            session.AddMiddleware(new ActionMiddleware(() => subScene = SSubScene.Launch(sceneTypeFullName), MiddlewareProcessPhase.AfterSceneActivated));

            var sceneRes = await session.BeginAdditive();

            return new EasySubSceneInfo(sceneRes, subScene);
        }


        /// <summary>
        /// 简易启动子场景
        /// 等效<see cref="EasyLaunchSubScene{T}"/>
        /// 返回值类型使用<see cref="System.Threading.Tasks.Task"/>
        /// </summary>
        /// <typeparam name="T">子场景类型</typeparam>
        /// <param name="sceneResKey">子场景资源唯一键</param>
        /// <param name="animation">场景切换动画</param>
        private static async Task<EasySubSceneInfo> _EasyLaunchSubScene<T>(string sceneResKey,
            ISwitchSceneAnimation? animation = null)
            where T : SScene, new()
        {
            // Adapts the UniTask result to a Task for callers that need that type.
            return await EasyLaunchSubScene<T>(sceneResKey, animation);
        }

        /// <summary>
        /// // 简易启动子场景
        /// 等效<see cref="EasyLaunchSubScene(string,string,XPI.Scene.ISwitchSceneAnimation)"/>
        /// 返回值类型使用<see cref="Task"/>
        /// </summary>
        /// <param name="sceneTypeFullName">子场景类型全名</param>
        /// <param name="sceneResKey">子场景资源唯一键</param>
        /// <param name="animation">场景切换动画</param>
        private static async Task<EasySubSceneInfo> _EasyLaunchSubScene(string sceneTypeFullName, string sceneResKey,
            ISwitchSceneAnimation? animation = null)
        {
            // Adapts the name-based UniTask overload to a Task in the same way.
            return await EasyLaunchSubScene(sceneTypeFullName, sceneResKey, animation);
        }
    }
}
