/*
 * Hotfix scene for the generate-thing training. On init it constructs
 * SpriteTrainGenerateThingSceneView, which creates and registers the scene mediator. Awake and
 * dispose do nothing.
 */
using ILRuntime.Redstone;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public sealed class SpriteTrainGenerateThingScene : HotfixScene
	{
		public override Tag SceneTag => Tag.SpriteTrainGenerateThing;
		protected override string SceneName() => "SpriteTrainGenerateThing";

		protected override void OnInit()
		{
			new SpriteTrainGenerateThingSceneView(this);
		}

		protected override void OnAwake()
		{
		}

		protected override void OnDispose()
		{
		}
	}
}
