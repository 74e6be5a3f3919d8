/*
 * Scene entry for the ArCard scene. OnInit builds an ArCardSceneView, whose constructor finds the
 * scene UI objects and registers the scene mediator. The view object is not kept here.
 */
using XPI;
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.ArCard
{
    public sealed class ArCardScene : HotfixScene
    {
        public override Tag SceneTag => Tag.None;

        protected override string SceneName()
        {
            return "ArCard";
        }

        protected override void OnInit()
        {
            new ArCardSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
