/*
 * Desert combat scene. OnInit creates the view, which builds its own mediator. Auto-ready is
 * turned off, so readiness waits for the READY broadcast handled by Ready, which is registered on
 * awake and removed on dispose.
 */
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;
using static XPI.Scene;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public sealed class StoryCombatDesertScene : HotfixScene
    {
        public const string READY = "StoryCombat.Ready";

        public override Tag SceneTag => Tag.Gameplay;

        protected override string SceneName() => "StoryCombatDesert";

        protected override void OnInit()
        {
            new StoryCombatDesertSceneView(this);
        }

        protected override void OnAwake()
        {
            _autoReady = false;

            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY, Ready);
            
        }
    }
}
