// Stand-in for the platform's scene switch (XPI.Scene): the animation's four phases around the load.
// Between them the current scene is unloaded and the one registered under the key is launched.
using System;
using System.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine.SceneManagement;

namespace XPI
{
    public static partial class Scene
    {
        /// <summary>
        /// Switches to the scene registered under key; an unknown key, a switch already running or
        /// a failure on the way throws AppSceneLoadException.
        /// </summary>
        public static async Task DirectSwitchThrows(string key, LoadFrom from = LoadFrom.Bundle, Tag tag = Tag.None, ISwitchSceneAnimation animation = null)
        {
            if (HasSession)
            {
                throw new AppSceneLoadException(key, "a scene switch is already running");
            }
            if (!ILRSSceneLauncher.Has(key))
            {
                throw new AppSceneLoadException(key, "no scene is registered under this key");
            }
            var session = ++_session;
            HasSession = true;
            animation = animation ?? DefaultSwitchSceneAnimation;
            Log.Info($"[Scene] switch from a {_currentTag} scene to {key} ({from}, {tag})");
            try
            {
                if (animation != null)
                {
                    await animation.CurrentToLoadingPhase();
                    await animation.LoadingPhaseComplete();
                }
                Aud.StopSceneAudio();
                await ILRSSceneLauncher.UnloadCurrent();
                SceneManager.LoadScene(ILRSSceneLauncher.SceneName(key));
                await ILRSSceneLauncher.Launch(key);
                if (animation != null)
                {
                    await animation.LoadingToTargetPhase();
                    await animation.TargetPhaseComplete();
                }
            }
            catch (Exception e) when (!(e is AppSceneLoadException))
            {
                throw new AppSceneLoadException(key, "the scene switch failed", e);
            }
            finally
            {
                // A ForceClear during the switch has already ended this session.
                if (session == _session)
                {
                    HasSession = false;
                }
            }
        }

        /// <summary>As DirectSwitchThrows, but a failure is logged and answers false.</summary>
        public static async Task<bool> DirectSwitch(string key, LoadFrom from = LoadFrom.Bundle, Tag tag = Tag.None, ISwitchSceneAnimation animation = null)
        {
            try
            {
                await DirectSwitchThrows(key, from, tag, animation);
                return true;
            }
            catch (AppSceneLoadException e)
            {
                Log.Error(e.InnerException == null ? e.Message : e.Message + ": " + e.InnerException);
                return false;
            }
        }
    }
}
