/*
 * Scene entry for character using. OnInit builds the view, which creates and registers the
 * mediator and its blocks. Awake turns off automatic readiness, so the scene becomes ready only
 * when the join block broadcasts READY. Awake then swaps in a fresh UI root before running the
 * base Awake. OnDispose drops the READY subscription.
 */
using System;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Res;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public sealed class CharacterUsingManagerScene : HotfixScene
    {
        public const string READY = "CharacterUsingManager_Ready";

        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.NONE;
        protected override string SceneName()
        {
            return "CharacterUsingManager";
        }

        protected override void OnInit()
        {
            new CharacterUsingManagerSceneView(this);
        }

        protected override void Awake()
        {
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
            ResetUIRoot();
        }
        
        protected override void OnAwake()
        {

        }

        private async void ResetUIRoot()
        {
            var tmpUIRoot = GameObject.Find("/UI_Root");
            if (null != tmpUIRoot)
            {
                // The old root is removed immediately, so the new instance below is the only
                // object named UI_Root.
                Object.DestroyImmediate(tmpUIRoot);
            }
            var ret = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/ui_root.prefab", Token);
            if (Destroyed || !ret.IsLoaded)
            {
                Log.Error("Load ui root fail: _com/prefab/ui_root.prefab");
                return;
            }
            var ui = Object.Instantiate(ret.Result);
            ui.name = "UI_Root";
            // Base Awake runs only after the new UI root exists; if loading fails or the scene is
            // destroyed first, it never runs.
            base.Awake();
        }

        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY, Ready);
            base.OnDispose();
        }
    }
}
