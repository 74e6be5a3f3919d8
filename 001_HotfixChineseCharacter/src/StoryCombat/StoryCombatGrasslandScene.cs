/*
 * Declares the grassland story-combat scene with its name and tag, and creates its view on init.
 * On awake it turns off automatic readiness and registers Ready for READY, which dispose
 * unregisters.
 */
using static Hotfix.AppCore;
using static XPI.Scene;
using Hotfix;
using XPI;
using App.Main;
using XPI.Impl;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.StoryCombat
{
	public sealed class StoryCombatGrasslandScene : HotfixScene
	{
		public const string READY = "StoryCombat.Ready";

		public override Tag SceneTag => Tag.Fantasy;

		protected override string SceneName()
		{
			return "StoryCombatGrassland";
		}

		protected override void OnInit()
		{
			new StoryCombatGrasslandSceneView(this);
		}

		protected override void OnAwake()
		{
			_autoReady = false;
			Caster.Add(READY, Ready);
		}

		protected override void OnDispose()
		{
			Caster.Remove(READY, Ready);
		}
	}
}
