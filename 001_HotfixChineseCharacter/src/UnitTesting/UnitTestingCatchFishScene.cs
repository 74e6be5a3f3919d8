/*
 * Hotfix scene that loads the "UnitTestingCatchFish" scene, builds its view during init, and
 * reports ready only when the READY event is cast, not automatically.
 */
using XPI;
using ILRuntime.Redstone;
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingCatchFishScene  : HotfixScene
    {
        public override Scene.Tag SceneTag => Scene.Tag.NONE;
        /// <summary>
        /// 场景是否准备就绪
        /// </summary>
        public const string READY = "UnitTestingCatchFishScene.Ready";
        protected override string SceneName()
        {
            return "UnitTestingCatchFish";
        }
        protected override void OnInit()
        {
            // The view is built with this scene as its owner, so nothing here keeps a reference to
            // it.
            new UnitTestingCatchFishSceneView(this);
        }

        protected override void OnAwake()
        {
            // With auto-ready off, the scene stays unready until something casts READY and Ready
            // runs; the listener is taken off again in OnDispose.
            _autoReady = false;
            AppCore.Caster.Add(READY,Ready);
        }

        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY,Ready);
        }
    }
}
