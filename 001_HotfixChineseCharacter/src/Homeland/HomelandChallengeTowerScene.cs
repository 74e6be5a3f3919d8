/*
 * Defines the challenge tower scene: it creates its view on init, clears _autoReady on awake and
 * registers Ready as the handler for the READY event cast through AppCore.Caster, then removes
 * that handler on dispose.
 */
using ArabicSupport;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using Babybus.Evo.DrawMask;
using Babybus.CodingTools;
using UnityEngine;
using XPI;
using static XPI.Res;
using UniTask = Cysharp.Threading.Tasks.UniTask;

namespace Hotfix.ChineseCharacter.Homeland
{
    // 场景生命周期
    public sealed class HomelandChallengeTowerScene : HotfixScene
    {
        public const string READY = "HomelandChallengeTower.Ready";
        public override XPI.Scene.Tag SceneTag { get { return default(XPI.Scene.Tag); } }
        protected override string SceneName() => "HomelandChallengeTower";
        protected override void OnInit() => new HomelandChallengeTowerSceneView(this);
        protected override void OnAwake()
        {
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
        }
        protected override void OnDispose() { AppCore.Caster.Remove(READY, Ready); }
    }
}
