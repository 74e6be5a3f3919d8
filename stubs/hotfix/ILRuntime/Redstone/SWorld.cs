// Stand-in for ILRuntime.Redstone's world: the hot-fix domain's running scene, sub-scene and undead scene, and their life cycle.
using System;
using System.Reflection;

namespace ILRuntime.Redstone
{
    /// <summary>
    /// Creates scenes and runs their life cycle: a new scene becomes current, then its private
    /// Assemble runs (clock, default area, Awake, Ready); unloading disposes it (prepare, then
    /// dispose). The platform's scene switch reaches Launch and UnloadCurrent through
    /// ILRSSceneLauncher.
    /// </summary>
    public static class SWorld
    {
        static readonly MethodInfo _assemble = typeof(SScene).GetMethod("Assemble", BindingFlags.Instance | BindingFlags.NonPublic);

        public static SScene CurrentScene { get; private set; }

        /// <summary>The clock every scene's clock derives from.</summary>
        public static ILRSTime RootTime => ILRSTime.Root;

        /// <summary>Unloads the running scene, then creates and assembles a sceneType.</summary>
        public static void Launch(Type sceneType)
        {
            UnloadCurrent();
            var scene = (SScene)Activator.CreateInstance(sceneType, true);
            CurrentScene = scene;
            Assemble(scene);
        }

        /// <summary>Unloads the sub-scene, then the running scene.</summary>
        public static void UnloadCurrent()
        {
            SSubScene.UnloadCurrent();
            var scene = CurrentScene;
            CurrentScene = null;
            scene?.Dispose();
        }

        /// <summary>Creates the scene class named fullSceneTypeName as the sub-scene and assembles it.</summary>
        public static object AddSubScene(object domain, string fullSceneTypeName)
        {
            var type = typeof(SWorld).Assembly.GetType(fullSceneTypeName, true);
            var scene = (SScene)Activator.CreateInstance(type, true);
            SSubScene.__currentScene__ = scene;
            Assemble(scene);
            return scene;
        }

        public static void UnloadSubScene(SScene scene)
        {
            scene?.Dispose();
        }

        public static object InitializeUndeadScene(object domain)
        {
            var scene = new UndeadScene();
            Assemble(scene);
            return scene;
        }

        public static void UnloadUndeadScene(UndeadScene scene)
        {
            scene?.Dispose();
        }

        static void Assemble(SScene scene)
        {
            try
            {
                _assemble.Invoke(scene, null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
