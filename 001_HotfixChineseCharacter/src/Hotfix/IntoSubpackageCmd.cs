/*
 * Enters the subpackage for the item ID in args[0]. It stops every download, records the ID and
 * panel type in GameDataProxy, stores the item's finish type and video flag in TempData and logs
 * analytics, then launches the sub-app by its download key. The game config is tried first; an ID
 * without one is read as a story config, and both branches run the same steps.
 */
using System;
using Babybus.Evo.Product;
using Babybus.Evo.Product.Analytics;
using Babybus.Evo.SubAppSys;
using XPI;

namespace Hotfix
{
	/// <summary>
	/// 进入子包
	/// </summary>
	public class IntoSubpackageCmd : BaseCommand
	{
		public override void OnExecute(string name, params object[] args)
		{
			// args must hold at least one element; a first element that is not a string becomes
			// null through as.
			string panelItemID = args[0] as string;
			ToSubpackage(panelItemID);
		}

		/// <summary>
		/// async void: OnExecute returns at the first await, and exceptions after it do not reach
		/// the caller.
		/// </summary>
		private async void ToSubpackage(string panelItemID)
		{
			FrameTool.Set30FrameRate();

			AppCore.Facade.GetProxy<SubpackageDownloadProxy>(SubpackageDownloadProxy.NAME).StopAllDownload();

			GameConfigProxy gameConfigProxy = AppCore.Facade.GetProxy<GameConfigProxy>(GameConfigProxy.NAME);
			StoryConfigProxy storyConfigProxy = AppCore.Facade.GetProxy<StoryConfigProxy>(StoryConfigProxy.NAME);

			GameDataProxy gameDataProxy = AppCore.Facade.GetProxy<GameDataProxy>(GameDataProxy.NAME);
			// MainSceneMediator.OnInitWidget checks this for non-null before ending the timed
			// event started below.
			gameDataProxy.LastPanelItemID = panelItemID;

			Table.GameConfig gameConfig = gameConfigProxy.GetGameConfig(panelItemID);

			// A null game config sends the ID down the story branch, where the story config is
			// used without a check.
			if (gameConfig != null)
			{
				gameDataProxy.LastPanelType = GameDataProxy.PanelType.Game;
				XPI.TempData.SetString("CurrentSubpackageType", gameConfig.FinishType);

				Aiolos.Event("96B8D082-0017-CBB4-82B6-1ADB8DD76DD2", gameConfig.FinishType, panelItemID);
				Aiolos.StartEvent("2DC0AAC0-CAFF-A39A-B628-47F66BE922AF", gameConfig.FinishType, panelItemID);

				XPI.TempData.SetBool("subpackageHasVideo", gameConfig.HasVideo, true);

				var label = gameConfig.Label;

				//直接进入子包
				if (string.IsNullOrEmpty(label))
				{
					SubAppSystem.Launch(gameConfig.DownloadKey);
				}
				//打开子包的特定页面
				else
				{
					SubApp app = await SubAppSystem.CreateAsync(gameConfig.DownloadKey);

					//从子游戏里找到label对应的resKey，然后设置到app里面
					foreach (SubAppEntryData entry in app.LaunchArgs.Entries)
					{
						// The first matching label wins; with no match EntryResKey keeps whatever
						// CreateAsync set, and the app still starts.
						if (label == entry.label)
						{
							app.LaunchArgs.EntryResKey = entry.resKey;
							break;
						}
					}

					await app.StartupAsync();
				}
			}
			else
			{
				Table.StoryConfig storyConfig = storyConfigProxy.GetStoryConfig(panelItemID);
				gameDataProxy.LastPanelType = GameDataProxy.PanelType.Story;
				XPI.TempData.SetString("CurrentSubpackageType", storyConfig.FinishType);
				Aiolos.Event("96B8D082-0017-CBB4-82B6-1ADB8DD76DD2", storyConfig.FinishType, panelItemID);
				Aiolos.StartEvent("2DC0AAC0-CAFF-A39A-B628-47F66BE922AF", storyConfig.FinishType, panelItemID);
				XPI.TempData.SetBool("subpackageHasVideo", storyConfig.HasVideo, true);
				var label = storyConfig.Label;

				//直接进入子包
				if (string.IsNullOrEmpty(label))
				{
					SubAppSystem.Launch(storyConfig.DownloadKey);
				}
				//打开子包的特定页面
				else
				{
					SubApp app = await SubAppSystem.CreateAsync(storyConfig.DownloadKey);

					//从子游戏里找到label对应的resKey，然后设置到app里面
					foreach (SubAppEntryData entry in app.LaunchArgs.Entries)
					{
						if (label == entry.label)
						{
							app.LaunchArgs.EntryResKey = entry.resKey;
							break;
						}
					}

					await app.StartupAsync();
				}
			}
		}
	}
}
