/*
 * Scene named HomelandWardrobe that builds its wardrobe view on init and holds back readiness
 * until the READY event arrives.
 */
using Hotfix.ChineseCharacter.UnitTesting;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.Homeland
{
    public sealed class HomelandWardrobeScene : HotfixScene
    {
        public const string READY = "HomelandWardrobe.Ready";

        public override Tag SceneTag => Tag.Const;

        protected override string SceneName()
        {
            return "HomelandWardrobe";
        }

        protected override void OnInit()
        {
            new HomelandWardrobeSceneView(this);
        }

        protected override void OnAwake()
        {
            // With auto-ready off, the scene becomes ready only when READY calls Ready, which
            // happens once the first wardrobe sprite loads.
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The handler is removed so a later READY send doesn't reach a disposed scene.
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
