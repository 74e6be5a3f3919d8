/*
 * Drives one slot on the award wall, which is in one of three states: locked (type -2), not yet
 * downloaded (-1) or earned (0 or above). For a locked slot at or near the learner's current
 * chapter, it counts the words still to learn and may add a progress-bar prefab. Clicks on the
 * slot or its download mark go to one owner callback, which decides the action from Type. The
 * owner reports download progress through the OnDownloading calls. OnDownloadDone then switches
 * the slot to the earned award.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using BDebug = XPI.Log;
using static XPI.Res;
using IRes = XPI.Res.IRes<UnityEngine.GameObject>;

namespace Hotfix.ChineseCharacter
{
	public class AwardOnWallWidget : BaseWidget
	{
		public int Type { get; private set; }
		public AwardInfo AwardInfo { get; private set; }
		public bool IsShowProgress { get; private set; }
		public int NeedLearnWord { get; private set; }
		public Sprite AwardSprite => Award_Widget.AwardSprite;
		private Action<AwardOnWallWidget> _clickCallback;
		/// <summary>
		/// index is this slot's position on the wall and progressId is the learner's current
		/// chapter slot. Both must be set before InitAward, because ShowNoGet compares them.
		/// </summary>
		public int index;
		public int progressId;
		public const string AB = "awardencouragement.seg/prefab/awardonwall.prefab";
		public Button Self_Button { get; private set; }
		public GameObject Award { get; private set; }
		public AwardWidget Award_Widget { get; private set; }
		public GameObject NoGet { get; private set; }
		public Image NoGet_Image { get; private set; }
		public GameObject NoDownload { get; private set; }
		public Image NoDownload_Image { get; private set; }
		public GameObject DownloadMark { get; private set; }
		public Button DownloadMark_Button { get; private set; }
		public GameObject Downloading { get; private set; }
		public Image Downloading_Image { get; private set; }
		public GameObject DownloadProcess { get; private set; }
		public Image DownloadProcess_Image { get; private set; }

		protected AwardOnWallWidget(Transform transform) : base(transform)
		{
		}
		
		protected override void Initialize()
		{
			base.Initialize();
			Self_Button.onClick.AddListener(OnClick);
			DownloadMark_Button.onClick.AddListener(OnClickDownload);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			// Listeners are removed only when InitFinder found the button.
			if (null != Self_Button)
			{
				Self_Button.onClick.RemoveAllListeners();
				DownloadMark_Button.onClick.RemoveAllListeners();
			}
		}

		public void InitAward(int type, AwardInfo awardInfo)
		{
			Type = type;
			AwardInfo = awardInfo;
			switch (type)
			{
				case -2:
					ShowNoGet();
					break;
				case -1:
					ShowNoDownload();
					break;
				default:
				{
					// Types below -2 match no branch and leave every state object hidden.
					if (type >= 0)
					{
						ShowAward();
					}
					break;
				}
			}
		}

		public void SetXOffset(int offset)
		{
			var rectTransform = transform.GetComponent<RectTransform>();
			var anchoredPos = rectTransform.anchoredPosition;
			anchoredPos.x += offset;
			rectTransform.anchoredPosition = anchoredPos;
		}

		public void SetClickCallback(Action<AwardOnWallWidget> callback)
		{
			_clickCallback = callback;
		}

		public void RefreshBabyName(string newBabyName)
		{
			Award_Widget.RefreshBabyName(newBabyName);
		}

		private void OnClick()
		{
			// Earned awards ignore clicks until AwardWidget has loaded its sprite. Locked and
			// not-downloaded slots pass straight through.
			if (Type >= 0)
			{
				if (Award_Widget == null || !Award_Widget.IsReady)
				{
					return;
				}
			}
			_clickCallback?.Invoke(this);
		}

		private void ShowNoGet()
		{
			NoGet.SetActive(true);
			var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
			// && binds tighter than ||, so this means (learning not finished and index ==
			// progressId) or index == progressId + 1. For example, with progressId 2, slot 3
			// always qualifies, and slot 2 qualifies only while learning continues.
			if (!gameProxy.IsAllFinishLearn() && index == progressId || index == progressId + 1)
			{
				var commonProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
				var storage = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
				var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
				if (index == 0)
				{
					var learnedCount = storage.LearnedWords.Count;
					// The first slot fills by learned words out of 3. For example, 2 learned words
					// gives about 0.67.
					LoadProgress(learnedCount / 3.0f).Forget();
					var words = tableDataProxy.GetLessonWords(1);
					var list = new List<string>();
					for (int i = 0; i < words.Length; i++)
					{
						if (!storage.SkipWordsList.Contains(words[i]) && !storage.LearnedWords.Contains(words[i])) 
							list.Add(words[i]);
					}
					NeedLearnWord = list.Count;
				}
				else
				{
					var maxCheckpoint = commonProxy.GetChapterMaxCheckpoint(progressId + 1);
					var currentId = storage.CurrentLessonId;
					var list = new List<string>();
					// Counts words that are neither skipped nor learned in each lesson from the
					// current lesson through the chapter's last checkpoint, inclusive.
					for (int i = currentId; i < maxCheckpoint + 1; i++)
					{
						var words = tableDataProxy.GetLessonWords(i);
						for (int j = 0; j < words.Length; j++)
						{
							if (!storage.SkipWordsList.Contains(words[j]) && !storage.LearnedWords.Contains(words[j]))
								list.Add(words[j]);
						}
					}

					NeedLearnWord = list.Count;
					BDebug.Info("currentId"+currentId+"maxCheckpoint"+maxCheckpoint+"NeedLearnWord"+NeedLearnWord, Color.yellow);
					// Below lesson 2 there is no progress bar, and IsShowProgress stays false.
					if (currentId < 2)
					{
						return;
					}
					var minCheckpoint = commonProxy.GetChapterMinCheckpoint(progressId + 1);
					// For example, current 5, min 3, max 8 gives (5-3)/(8-3+2) = 2/7, about 0.29.
					// A current lesson below min gives a negative value, which is clamped to 0.
					var progress = (float)(currentId - minCheckpoint) / (float)(maxCheckpoint - minCheckpoint + 2);
					LoadProgress(progress < 0 ? 0 : progress).Forget();
				}

				IsShowProgress = true;
			}
		}

		private async UniTaskVoid LoadProgress(float progress)
		{
			var res = await AppCore.Res.LoadAsync<GameObject>("awardencouragement.seg/prefab/certificateprogress.prefab", Token);
			// The widget may be disposed while the prefab loads, so nothing is touched after that.
			if(IsDisposed) return;
			if (res != null && res.IsLoaded)
			{
				var instantiate = UnityEngine.Object.Instantiate(res.Result, NoGet.transform);
				var image = instantiate.transform.GetChild(0).GetComponent<Image>();
				image.fillAmount = progress;
				// The new instance is the last child. Only the earlier children are repositioned
				// with the named layout key.
				for (int i = 0; i < NoGet.transform.childCount - 1; i++)
				{
					NoGet.transform.GetChild(i).SetLocalPosition("进度");
				}
			}
		}

		private void ShowNoDownload()
		{
			NoDownload.SetActive(true);
			ShowDownloadMark();
		}

		private void ShowAward()
		{
			// The sprite load is not awaited, so IsReady turns true later; OnClick waits for that.
			Award_Widget.InitAward(AwardInfo).SuppressCancellationThrow();
			Award_Widget.ShowShadow();
			Award.SetActive(true);
		}

		private void OnClickDownload()
		{
			// The download mark reuses the slot click, so the owner sees the same callback with
			// Type -1.
			OnClick();
		}
		
		public void ShowDownloadMark()
		{
			DownloadMark.SetActive(true);
			Downloading.SetActive(false);
		}
		
		public void ShowDownloadingMark()
		{
			DownloadMark.SetActive(false);
			Downloading.SetActive(true);
			DownloadProcess_Image.fillAmount = 0f;
		}
		
		public void OnStartDownload()
		{
			if (IsDisposed)
			{
				return;
			}
		}
		
		public void OnDownloading(float progress)
		{
			if (IsDisposed)
			{
				return;
			}
			DownloadProcess_Image.fillAmount = progress;
		}

		public void OnDownloadDone()
		{
			if (IsDisposed)
			{
				return;
			}
			DownloadMark.SetActive(false); //下载完成
			Downloading.SetActive(false);
			NoDownload.SetActive(false);
			// Replaces the -1 placeholder with the award's real type, so later clicks require
			// IsReady.
			Type = AwardInfo.type;
			ShowAward();
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			Self_Button = transform.GetComponent<Button>();
			Award = FindObject("Award", transform);
			Award_Widget = AddWidget<AwardWidget>(Award.transform);
			NoGet = FindObject("noGet", transform);
			NoGet_Image = NoGet.GetComponent<Image>();
			NoDownload = FindObject("noDownload", transform);
			NoDownload_Image = NoDownload.GetComponent<Image>();
			DownloadMark = FindObject("downloadMark", transform);
			DownloadMark_Button = DownloadMark.GetComponent<Button>();
			Downloading = FindObject("downloading", transform);
			Downloading_Image = Downloading.GetComponent<Image>();
			DownloadProcess = FindObject("downloading/下载进度", transform);
			DownloadProcess_Image = DownloadProcess.GetComponent<Image>();
		}
	}
}
