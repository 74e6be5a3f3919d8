// Stand-in for the engine's SceneManager: one active scene at a time; loading one unloads the scene's objects and raises activeSceneChanged.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Scene _active = new Scene("Boot");

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => _active;

        /// <summary>Unloads the objects of the current scene (not those kept with DontDestroyOnLoad) and makes the named scene active.</summary>
        public static void LoadScene(string sceneName)
        {
            var old = _active;
            EngineLoop.UnloadSceneObjects();
            old.Loaded = false;
            _active = new Scene(sceneName) { FromBundle = true };
            Time.LevelLoaded();
            Debug.Log($"[SceneManager] loaded scene {sceneName}");
            EngineLoop.Safe(() => activeSceneChanged?.Invoke(old, _active));
        }
    }

    public struct Scene
    {
        readonly SceneState _state;

        internal Scene(string name)
        {
            _state = new SceneState { Name = name, Loaded = true };
        }

        public string name => _state?.Name;

        internal bool Loaded
        {
            set => _state.Loaded = value;
        }

        /// <summary>Loaded by LoadScene: its content lives in a bundle that is absent here.</summary>
        internal bool FromBundle
        {
            get => _state != null && _state.FromBundle;
            set => _state.FromBundle = value;
        }

        /// <summary>The live root objects of a loaded scene: every root but those kept with DontDestroyOnLoad.</summary>
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            if (_state != null && _state.Loaded)
            {
                foreach (var go in EngineLoop.Roots())
                {
                    if (!go.DontDestroy)
                    {
                        roots.Add(go);
                    }
                }
            }
            return roots.ToArray();
        }

        sealed class SceneState
        {
            public string Name;
            public bool Loaded;
            public bool FromBundle;
        }
    }
}
