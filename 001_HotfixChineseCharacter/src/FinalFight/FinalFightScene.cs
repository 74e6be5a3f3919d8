/*
 * Sets up the final-fight game scene and builds its view on init. Because automatic readiness is
 * switched off on awake, the scene becomes ready only when READY is broadcast.
 */
using Hotfix.ChineseCharacter;
using UnityEngine;
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public sealed class FinalFightScene : HotfixScene
    {
        public const string READY = "FinalFightScene.Ready";

        public override Tag SceneTag => Tag.Game;

        protected override string SceneName() => "FinalFight";

        protected override void OnInit() => new FinalFightSceneView(this);

        protected override void OnAwake()
        {
            // Must be cleared before the listener is added, so the scene waits for the READY
            // broadcast instead of readying itself.
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
