/*
 * Hosts the character-learning scene and holds back readiness until the join block raises READY.
 * Awake turns off auto-ready, subscribes Ready, then rebuilds the UI root: any existing /UI_Root
 * is destroyed, the prefab is loaded and instantiated under that name, and only then does base
 * Awake run. OnDispose unsubscribes.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public sealed class CharacterLearningPremiumManagerScene : HotfixScene
    {
        public const string READY = "CharacterLearningPremium_Ready";

        protected override string SceneName()
        {
            return "CharacterLearningPremiumManager";
        }

        public override Scene.Tag SceneTag => Scene.Tag.ChineseCharacterLearning;

        protected override void OnInit()
        {
            var _ = new CharacterLearningPremiumManagerSceneView(this);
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
            var ui_root = GameObject.Find("/UI_Root");
            if (null != ui_root)
            {
                GameObject.DestroyImmediate(ui_root);
            }

            IRes<GameObject> res =
                await AppCore.Res.LoadAsync<GameObject>("_com/prefab/ui_root.prefab", Token, ReleasePolicy.Scene);
            // On a failed load or a destroyed scene, base.Awake never runs.
            if (Destroyed || res.IsLoaded == false)
            {
                Log.Error("Load ui root fail: _com/prefab/ui_root.prefab");
                return;
            }

            var obj = GameObject.Instantiate(res.Result);
            obj.name = "UI_Root";
            base.Awake();
        }


        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY, Ready);
            base.OnDispose();
        }
    }
}
