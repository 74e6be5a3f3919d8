/*
 * Declares the pick-fruit scene by name under the Common tag; initialisation only constructs the
 * view, whose constructor does all the wiring.
 */
using static XPI.Scene;
using ILRuntime.Redstone;
using XPI;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public sealed class SpriteTrainPickFruitScene : HotfixScene
    {
        /// <summary>场景唯一标识，也应在Bundle中存在一个同名的场景</summary>
        public override Tag SceneTag => Tag.Common;
        /// <summary>场景名，场景ID会以此为依据</summary>
        protected override string SceneName() => "SpriteTrainPickFruit";

        protected override void OnInit()
        {
            // The local variable is not kept; constructing the view is what registers its
            // mediator.
            var view = new SpriteTrainPickFruitSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
