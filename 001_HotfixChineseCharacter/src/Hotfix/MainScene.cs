/*
 * Main scene, tagged Main with scene name Main; on init it builds MainSceneView, which sets up the
 * mediator.
 */
using ILRuntime.Redstone;
using static XPI.Scene;

namespace Hotfix.VehicleWorld
{
	public sealed class MainScene : HotfixScene
	{
		public const string AllReady = "allready";

		public override Tag SceneTag => Tag.Main;

		protected override string SceneName() => "Main";

		protected override void OnInit() => new MainSceneView(this);

		protected override void OnAwake() { }

		protected override void OnDispose() { }
	}
}
