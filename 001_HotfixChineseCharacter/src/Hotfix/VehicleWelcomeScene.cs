/*
 * Scene for the welcome screen, tagged VehicleWelcome. On init it builds its view, whose
 * constructor creates the mediator; awake and dispose do nothing.
 */
using ILRuntime.Redstone;
using static XPI.Scene;

namespace Hotfix
{
    public sealed class VehicleWelcomeScene : HotfixScene
    {
        public override Tag SceneTag => Tag.VehicleWelcome;

        protected override string SceneName()
        {
            return "VehicleWelcome";
        }

        protected override void OnInit()
        {
            new VehicleWelcomeSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
