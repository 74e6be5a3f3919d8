/*
 * Hotfix scene for hide-and-seek training. On init it constructs SpriteTrainHideSeekSceneView;
 * awake and dispose do nothing.
 */
using ILRuntime.Redstone;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public sealed class SpriteTrainHideSeekScene : HotfixScene
	{
		public override Tag SceneTag => Tag.SpriteTrainHideSeek;
		protected override string SceneName() => "SpriteTrainHideSeek";

		protected override void OnInit()
		{
			new SpriteTrainHideSeekSceneView(this);
		}

		protected override void OnAwake()
		{
		}

		protected override void OnDispose()
		{
		}
	}
}
