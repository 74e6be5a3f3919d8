/*
 * Mediator for the main scene. It registers the proxies and the notice-to-command table that the
 * subpackage flow uses, binds the subpackage panel, and hides the banner ad on widget init. It
 * handles no notices itself; the registered commands do that work.
 */
using ILRuntime.Redstone;
using Babybus.Evo.Product.Ads;
using Babybus.Evo.Product.Analytics;
using System.Collections.Generic;
using System;
using PureMVC.Interfaces;

namespace Hotfix.VehicleWorld
{
	public class MainSceneMediator : SceneMediator
	{
		public const string NAME = nameof(MainSceneMediator);

		private readonly MainSceneView _view;
		private readonly SScene _sscene;

		public MainSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
		{
			// as gives null for any other view type, and ManualBindUI would then throw.
			_view = viewComponent as MainSceneView;
			_sscene = scene;
		}

		public override void ManualBindUI()
		{
			UIManager.BindUI(
				_view.UI_Wnd_SubpackagePanel.transform,
				typeof(UI_Wnd_SubpackagePanelView),
				UIs.WndSubpackagePanel);
		}

		public override List<IProxy> RegisterProxies() => new List<IProxy>
		{
			new StoryPanelTypesettingProxy(),
			new GamePanelTypesettingProxy(),
			new PanelTypesettingProx(),
			new GameConfigProxy(),
			new StoryConfigProxy(),
			new GameStateProxy(),
			new NewSubpackageIconProxy(),
			new AniIconLoaderProxy(),
			new SubpackageDownloadProxy(),
		};

		public override Dictionary<string, Type> RegisterCommandTypes() => new Dictionary<string, Type>
		{
			{NoticeName.WillToSubpackage, typeof(WillToSubpackageCmd)},
			{NoticeName.PlayVoiceToSubpackage, typeof(PlayVoiceToSubpackageCmd)},
			{NoticeName.ToSubpackage, typeof(ToSubpackageCmd)},
			{NoticeName.IntoSubpackage, typeof(IntoSubpackageCmd)},
			{NoticeName.BeforeIntoSubpackage, typeof(BeforeIntoSubpackageCmd)},
		};

		public override List<string> ListenNotices() => null;

		public override void HandleNotices(string name, params object[] args) { }

		protected override void OnRemoved() { }

		public override void OnInitData() { }

		public override void OnInitWidget()
		{
			BannerAD.Hide();
			GameDataProxy gameDataProxy=AppCore.Facade.GetProxy<GameDataProxy>(GameDataProxy.NAME);
			// A non-null LastPanelItemID means IntoSubpackageCmd has run, so the timed event it
			// started is closed here.
			if (gameDataProxy.LastPanelItemID!=null)
			{
				Aiolos.EndEvent("2DC0AAC0-CAFF-A39A-B628-47F66BE922AF");
			}
		}
	}
}
