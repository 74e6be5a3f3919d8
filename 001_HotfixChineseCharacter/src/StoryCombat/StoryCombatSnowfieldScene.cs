/*
 * The snowfield story-combat scene is tagged UI and named "StoryCombatSnowfield", and it builds
 * its view on init. Instead of readying itself, it waits for the READY broadcast.
 */
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.R.Main;
using UnityEngine;
using static XPI.Scene;
using Tag = XPI.Scene.Tag;
using XPI;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    /// <summary>
    /// StoryCombatSnowfieldScene
    /// </summary>
    public sealed class StoryCombatSnowfieldScene : HotfixScene
    {
        public const string READY = "StoryCombat.Ready";
        public override Tag SceneTag => Tag.UI;

        protected override string SceneName()
        {
            return "StoryCombatSnowfield";
        }

        protected override void OnInit() {
            new StoryCombatSnowfieldSceneView(this);
        }

        protected override void OnAwake()
        {
            // Switches off _autoReady so that readiness comes from the READY handler registered
            // below.
            _autoReady = false;
            // 监听加载页
            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            // Removes the same handler added in OnAwake, so a disposed scene no longer receives
            // READY.
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
