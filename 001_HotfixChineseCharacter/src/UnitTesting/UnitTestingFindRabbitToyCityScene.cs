/*
 * Scene entry for UnitTestingFindRabbitToyCity under the ChineseCharacterTopic tag. OnInit only
 * builds the view, whose constructor finds objects and creates the mediator.
 */
using static XPI.Scene;
using ILRuntime.Redstone;
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingFindRabbitToyCityScene : HotfixScene
    {
        public override Tag SceneTag => Tag.ChineseCharacterTopic;

        protected override string SceneName() => "UnitTestingFindRabbitToyCity";

        protected override void OnInit()
        {
            new UnitTestingFindRabbitToyCitySceneView(this);
        }

        protected override void OnAwake()
        {

        }

        protected override void OnDispose()
        {

        }
    }
}
