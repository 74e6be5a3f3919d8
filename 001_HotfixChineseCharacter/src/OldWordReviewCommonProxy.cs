/*
 * Records which entrance opened an old-character review game, the characters chosen and the game
 * type. It then loads the matching review scene together with the asset segments those choices
 * need. Each Enter method stores its entrance value and arguments before calling EnterScene, which
 * reads that state. The order matters, and the public getters expose the values afterwards.
 */
using static Hotfix.AppCore;
using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
	public class OldWordReviewCommonProxy : BaseProxy
	{
		public new const string NAME = "OldWordReviewCommonProxy";

		public EntranceType EntranceType
		{
			get;
			private set;
		} = EntranceType.旧字复习;

		public string[] SelectWords
		{
			get;
			private set;
		} = new string[2] { "人", "手" };

		public OldWordReviewCommonProxy()
			: base("OldWordReviewCommonProxy")
		{
		}

		protected override void OnRegistered()
		{
		}

		protected override void OnRemoved()
		{
		}

		public OldWordGameType GameType
		{
			get;
			private set;
		}

		public AnswerQuestionType[] SelectAnswerQuestionTypes
		{
			get;
			private set;
		}

		public int MinCheckpoint
		{
			get;
			private set;
		}

		public string[] StageWord
		{
			get;
			private set;
		}

		public void EnterFromTrainRoom(OldWordGameType gameType, string[] selectWords, Action failCallback = null)
		{
			EntranceType = EntranceType.训练大厅;
			SelectWords = selectWords;
			GameType = gameType;
			EnterScene(null, failCallback);
		}

		public void EnterFromOldWordReview(OldWordGameType gameType, string[] selectWords, Action failCallback = null)
		{
			EntranceType = EntranceType.旧字复习;
			SelectWords = selectWords;
			GameType = gameType;
			EnterScene(null, failCallback);
		}

		/// <summary>
		/// Only this entrance sets StageWord, the answer types and MinCheckpoint, so the other
		/// entrances leave whatever an earlier stage entry stored. A successful load marks
		/// TrainingProxy as having entered a stage.
		/// </summary>
		public void EnterFromStageReview(OldWordGameType gameType, string[] selectWords, string[] stageWord, AnswerQuestionType[] selectAnswerQuestionType, int minCheckpoint, Action failCallback)
		{
			EntranceType = EntranceType.阶段复习;
			SelectWords = selectWords;
			StageWord = stageWord;
			GameType = gameType;
			SelectAnswerQuestionTypes = selectAnswerQuestionType;
			MinCheckpoint = minCheckpoint;
			EnterScene(delegate
			{
                Facade.GetProxy<TrainingProxy>("TrainingProxy").hasEnterStage = true;
			}, failCallback);
		}

		public void EnterFromAR(OldWordGameType gameType, string[] selectWords, Action failCallback = null)
		{
			EntranceType = EntranceType.AR字卡;
			SelectWords = selectWords;
			GameType = gameType;
			EnterScene(null, failCallback);
		}

		/// <summary>
		/// The segments are the per-character segments for SelectWords plus the review segments for
		/// the game type. The AR entrance requests its own variant of the review segments. The
		/// scene path comes from the ConfigProxy registered under "CommonProxy".
		/// </summary>
		private void EnterScene(Action successCallback = null, Action failCallback = null)
		{
			AssetUtilityProxy assetUtilityProxy = Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
			ConfigProxy configProxy = Facade.GetProxy<ConfigProxy>("CommonProxy");
			SegmentProxy segmentProxy = Facade.GetProxy<SegmentProxy>("SegmentProxy");
			List<string> wordSegmentName = segmentProxy.GetWordSegmentName(SelectWords);
			wordSegmentName.AddRange(segmentProxy.GetOldReviewSeg(GameType, EntranceType.Equals(EntranceType.AR字卡)));
			assetUtilityProxy.LoadScene(configProxy.GetOldReviewScenePath(GameType), wordSegmentName.ToArray(), ProjectID.Main, successCallback, failCallback);
		}
	}
}
