/*
 * Drives one row of a reading report: a character with its pinyin, a score clamped to 0–100, a
 * button that replays the learner's own recording and a button that plays the standard
 * pronunciation. One of the two Init overloads fills the row. The ReadVoice overload takes the
 * learner's clip from the record's audio URL, and the word/score overload takes it from clips
 * stored locally under the word. Both reset the row first, then set up the standard button, the
 * player button, the colours and the score in that order, because the colour and score steps read
 * the player button's interactable flag set just before them. Playback uses an AudioSource
 * supplied by the caller, and each click starts a coroutine that animates the wave images for the
 * clip's length.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
	public class ReportReadingItemWidget : BaseWidget
	{
		/// <summary>
		/// Colours and sprites read by SetColorState, SetPlayerVoiceButton and SetScore while Init
		/// runs, so SetStyle has to come before Init.
		/// </summary>
		private ReportReadingWidget.ReportReadingStyle _itemStyle;

		/// <summary>
		/// Assigned only by the ReadVoice overload of Init, and SetDefaultState does not clear it.
		/// </summary>
		private ReadVoice _readVoiceData;

		private WordLibrary _currentWord;

		private StorageCommonDataProxy _commonDataProxy;

		private StroageKeyProxy _stroageKeyProxy;

		private ResourceUtilityProxy _resourceUtilityProxy;

		/// <summary>
		/// Handle of the running wave animation; it is removed before a new one starts and on
		/// reset.
		/// </summary>
		private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _voiceEffectCoroutineID;

		/// <summary>
		/// Handle of the coroutine downloading the learner's clip from the audio URL.
		/// </summary>
		private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _loadPlayerClipCoroutineID;

		private AudioClip _standClip;

		private AudioClip _playerClip;

		private AudioSource _audioSource;

		/// <summary>
		/// Invoked when the player button is clicked while no learner clip is loaded.
		/// </summary>
		private System.Action _noClipCallback;

		/// <summary>
		/// Time.time until which the learner clip is still playing; clicks before then are ignored.
		/// StopVoiceEffect resets it to 0.
		/// </summary>
		private float _lastReadPlayerVoiceTime;

		/// <summary>
		/// Same cooldown for the standard clip, kept apart so each button has its own lock.
		/// </summary>
		private float _lastReadStandarVoiceTime;

		private bool _isSkip;

		private int _score;

		public const string AB = "storymapuiaddition.seg/prefab/reportreadingitem.prefab";

		private TMP_Text _wordText;

		private TMP_Text _pinyinText;

		private TMP_Text _playerVoiceText;

		public Image playerVoiceImage;

		public Image standardVoiceImage;

		private RectTransform _playerVoiceRectTransform;

		private RectTransform _standardVoiceRectTransform;

		private Button _playerVoiceButton;

		private Button _standardVoiceButton;

		private GameObject _skipObj;

		/// <summary>
		/// Index 0 is the speaker icon and stays visible; only indices 1 and 2 (the waves) are
		/// hidden and shown by the animation.
		/// </summary>
		private Image[] _playerVoiceImages;

		private Image[] _standerVoiceImages;

		public Image rightImage;

		private GameObject _medalObj;

		private TMP_Text _scoreText;

		/// <summary>
		/// Width of the player button as laid out in the prefab, measured once so the widened
		/// no-permission layout can be undone on the next Init.
		/// </summary>
		private float _playerVoiceWidthX;

		protected override void Initialize()
		{
			this._commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
			this._stroageKeyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
			this._resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
			// Listeners are bound once here, so a row can be re-filled through Init any number of
			// times without piling up handlers.
			this._playerVoiceButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.PlayerVoiceButtonOnClick));
			this._standardVoiceButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.StandardVoiceButtonOnClick));
		}

		protected override void OnDispose()
		{
			// Listeners are removed only while the GameObject still exists.
			if (!(this.gameObject == null))
			{
				this._playerVoiceButton.onClick.RemoveAllListeners();
				this._standardVoiceButton.onClick.RemoveAllListeners();
			}
		}

		/// <summary>
		/// Scores are clamped so that 130 shows as 100 and -5 as 0.
		/// </summary>
		public void Init(ReadVoice data, AudioSource audioSource)
		{
			this.SetDefaultState();
			this._readVoiceData = data;
			this._audioSource = audioSource;
			this._currentWord = Finder.Get<WordLibrary>(data.word);
			// A skipped word hides both voice buttons and the score panel, and its text turns
			// light gray.
			this._isSkip = this._commonDataProxy.IsSkipWord(this._currentWord.WORD);
			this._score = data.score;
			if (this._score < 0)
			{
				this._score = 0;
			}
			else if (this._score > 100)
			{
				this._score = 100;
			}
			this._wordText.text = data.word;
			this._pinyinText.text = this._currentWord.Pinyin;
			this._skipObj.SetActive(this._isSkip);
			// SetStandardVoiceButton is async void and returns at its first await, so the steps
			// after it run before the standard clip is known.
			this.SetStandardVoiceButton();
			this.SetPlayerVoiceButton(true);
			this.SetColorState();
			this.SetScore();
		}

		/// <summary>
		/// A negative score is treated as the word missing from the saved report: it is logged and
		/// shown as 0.
		/// </summary>
		public void Init(string word, int score, AudioSource audioSource)
		{
			this.SetDefaultState();
			this._currentWord = Finder.Get<WordLibrary>(word);
			this._audioSource = audioSource;
			this._isSkip = this._commonDataProxy.IsSkipWord(this._currentWord.WORD);
			if (score >= 0)
			{
				this._score = score;
			}
			else
			{
				XPI.Log.Info("保存的跟读报告没有该字数据", Color.cyan);
				this._score = 0;
			}
			// After the branch above the score can no longer be negative, so only the upper clamp
			// to 100 can take effect.
			if (this._score < 0)
			{
				this._score = 0;
			}
			else if (this._score > 100)
			{
				this._score = 100;
			}
			this._wordText.text = this._currentWord.WORD;
			this._pinyinText.text = this._currentWord.Pinyin;
			this._skipObj.SetActive(this._isSkip);
			this.SetStandardVoiceButton();
			this.SetPlayerVoiceButton(false);
			this.SetColorState();
			this.SetScore();
		}

		/// <summary>
		/// Clears the clips, texts and coroutines and shows every wave image again, so a reused row
		/// carries nothing over from its previous word.
		/// </summary>
		public void SetDefaultState()
		{
			this._score = 0;
			this._standClip = null;
			this._playerClip = null;
			this._scoreText.text = "";
			this._wordText.text = "";
			this._pinyinText.text = "";
			if (null != this._voiceEffectCoroutineID)
			{
				ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(this._voiceEffectCoroutineID);
			}
			if (null != this._loadPlayerClipCoroutineID)
			{
				ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(this._loadPlayerClipCoroutineID);
			}
			// Starts at 1 to leave the speaker icon alone.
			for (int i = 1; i < this._standerVoiceImages.Length; i++)
			{
				this._standerVoiceImages[i].gameObject.SetActive(true);
			}
			for (int j = 1; j < this._playerVoiceImages.Length; j++)
			{
				this._playerVoiceImages[j].gameObject.SetActive(true);
			}
		}

		public void SetNoClipCallback(System.Action callback)
		{
			this._noClipCallback = callback;
		}

		public void SetStyle(ReportReadingWidget.ReportReadingStyle style)
		{
			this._itemStyle = style;
		}

		/// <summary>
		/// Skipped or non-interactable rows are light gray. Otherwise a score up to 50 is red and
		/// anything higher is gray, so 50 is red and 51 is gray.
		/// </summary>
		private void SetColorState()
		{
			if (this._isSkip)
			{
				this._wordText.color = this._itemStyle.lightGrayWordColor;
				this._pinyinText.color = this._itemStyle.lightGrayWordColor;
				return;
			}
			if (this._playerVoiceButton.interactable)
			{
				if (this._score <= 50)
				{
					this._wordText.color = this._itemStyle.redWordColor;
					this._pinyinText.color = this._itemStyle.redWordColor;
					return;
				}
				this._wordText.color = this._itemStyle.grayWordColor;
				this._pinyinText.color = this._itemStyle.grayWordColor;
				return;
			}
			else
			{
				this._wordText.color = this._itemStyle.lightGrayWordColor;
				this._pinyinText.color = this._itemStyle.lightGrayWordColor;
				return;
			}
		}

		private async void SetStandardVoiceButton()
		{
			if (this._isSkip)
			{
				this._standardVoiceButton.gameObject.SetActive(false);
			}
			else
			{
				// SuppressCancellationThrow turns cancellation into a tuple instead of an
				// exception. Item2 is the loaded clip, and a missing clip leaves the button
				// hidden.
				this._standClip = (await this._resourceUtilityProxy.LoadWordAudio(this._currentWord.WORD, null).SuppressCancellationThrow()).Item2;
				// The row may be disposed while the load is pending, in which case the UI is left
				// untouched.
				if (!this.IsDisposed)
				{
					if (this._standClip == null)
					{
						this._standardVoiceButton.gameObject.SetActive(false);
					}
					else
					{
						this._standardVoiceButton.gameObject.SetActive(true);
					}
				}
			}
		}

		/// <summary>
		/// isLogin picks the source of the learner clip: true reads the ReadVoice audio URL, false
		/// reads the clip stored locally under the word.
		/// </summary>
		private void SetPlayerVoiceButton(bool isLogin)
		{
			if (this._isSkip)
			{
				this._playerVoiceButton.gameObject.SetActive(false);
			}
			else
			{
				this._playerVoiceButton.gameObject.SetActive(true);
				// The default positions and width are restored on every call because the
				// no-permission branch below moves and widens the buttons.
				this._playerVoiceRectTransform.anchoredPosition3D = new Vector3(420f, 0f, 0f);
				this._playerVoiceRectTransform.SetWidth(this._playerVoiceWidthX);
				this._standardVoiceRectTransform.anchoredPosition3D = new Vector3(765f, 0f, 0f);
				if ((isLogin && !string.IsNullOrEmpty(this._readVoiceData.audioUrl)) || (!isLogin && this._stroageKeyProxy.HasBabyVoiceClip(this._currentWord.WORD)))
				{
					this._playerVoiceButton.interactable = true;
					this.playerVoiceImage.sprite = this._itemStyle.orangeBtSprite;
					this._playerVoiceText.text = "宝贝发音";
				}
				else
				{
					this._playerVoiceButton.interactable = false;
					this.playerVoiceImage.sprite = this._itemStyle.grayBtSprite;
					// Without record permission the longer label needs room: the player button
					// widens by 140 and moves from 420 to 495, and the standard button moves from
					// 765 to 920. SetScore later checks this label text to hide the right panel.
					if (AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").HasRecordPermission())
					{
						this._playerVoiceText.text = "未跟读";
						this._playerVoiceText.alignment = TextAlignmentOptions.Center;
					}
					else
					{
						this._playerVoiceText.text = "未开启录音权限";
						this._playerVoiceRectTransform.SetWidth(this._playerVoiceWidthX + 140f);
						this._playerVoiceRectTransform.anchoredPosition3D = new Vector3(495f, 0f, 0f);
						this._standardVoiceRectTransform.anchoredPosition3D = new Vector3(920f, 0f, 0f);
					}
				}
			}
			// Cleared before reloading so a clip left from an earlier word is never played.
			this._playerClip = null;
			if (this._playerVoiceButton.interactable)
			{
				if (isLogin)
				{
					// The download is asynchronous. Until its callback runs, _playerClip stays
					// null and clicks take the no-clip path.
					this.GetBabyVoiceByUrl();
				}
				else
				{
					this._playerClip = this._stroageKeyProxy.GetBabyVoiceClip(this._currentWord.WORD);
				}
			}
		}

		/// <summary>
		/// Drops any pending download before starting a new one. The callback stores the clip
		/// whenever it arrives.
		/// </summary>
		private void GetBabyVoiceByUrl()
		{
			if (null != this._loadPlayerClipCoroutineID)
			{
				ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(this._loadPlayerClipCoroutineID);
			}
			this._loadPlayerClipCoroutineID = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene, ChineseCharacterUtility.LoadPlayAudioClip(this._readVoiceData.audioUrl, delegate(AudioClip c)
			{
				this._playerClip = c;
			}));
		}

		/// <summary>
		/// An interactable row with a score of 100 shows the medal instead of the number. Scores up
		/// to 50 get red, and 51–99 get blue. A non-interactable row always shows the number in
		/// gray.
		/// </summary>
		private void SetScore()
		{
			if (this._isSkip)
			{
				this.rightImage.gameObject.SetActive(false);
				return;
			}
			// The right panel is hidden when the player label reads as no record permission.
			this.rightImage.gameObject.SetActive(!this._playerVoiceText.text.Equals("未开启录音权限"));
			if (this._playerVoiceButton.interactable)
			{
				if (this._score >= 100)
				{
					this._medalObj.SetActive(true);
					this._scoreText.gameObject.SetActive(false);
					return;
				}
				this._medalObj.SetActive(false);
				this._scoreText.gameObject.SetActive(true);
				// Rich text: the number at size 90, followed by the unit character.
				this._scoreText.text = string.Format("<size=90>{0}</size>分", this._score);
				if (this._score <= 50)
				{
					this.rightImage.sprite = this._itemStyle.redBgSprite;
					this._scoreText.color = this._itemStyle.redWordColor;
					return;
				}
				this.rightImage.sprite = this._itemStyle.blueBgSprite;
				this._scoreText.color = this._itemStyle.blueWordColor;
				return;
			}
			else
			{
				this._medalObj.SetActive(false);
				this._scoreText.gameObject.SetActive(true);
				this.rightImage.sprite = this._itemStyle.grayBgSprite;
				this._scoreText.color = this._itemStyle.grayWordColor;
				this._scoreText.text = string.Format("<size=90>{0}</size>分", this._score);
				return;
			}
		}

		private void StandardVoiceButtonOnClick()
		{
			// Ignored while the previous standard playback is still running.
			if (this._lastReadStandarVoiceTime > Time.time)
			{
				return;
			}
			if (this._standClip == null)
			{
				return;
			}
			AppCore.Facade.SendNotification("storymapcmds_stop_voice_effect", new object[]
			{
				this
			});
			this.StopVoiceEffect();
			this.PlayClip(this._standClip);
			float length = this._standClip.length;
			// For a 1.5 s clip clicked at Time.time 10, clicks on this button are ignored until
			// 11.5.
			this._lastReadStandarVoiceTime = length + Time.time;
			this._voiceEffectCoroutineID = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene, this.VoiceEffect(this._standerVoiceImages, length));
		}

		private void PlayerVoiceButtonOnClick()
		{
			if (this._lastReadPlayerVoiceTime > Time.time)
			{
				return;
			}
			if (this._playerClip == null)
			{
				// With no clip yet, a download is retried if a URL exists and the callback is
				// notified. This click plays nothing, even if the download finishes later.
				if (this._readVoiceData != null && !string.IsNullOrWhiteSpace(this._readVoiceData.audioUrl))
				{
					this.GetBabyVoiceByUrl();
				}
				System.Action noClipCallback = this._noClipCallback;
				if (noClipCallback != null)
				{
					noClipCallback();
				}
				return;
			}
			AppCore.Facade.SendNotification("storymapcmds_stop_voice_effect", new object[]
			{
				this
			});
			this.StopVoiceEffect();
			this.PlayClip(this._playerClip);
			float length = this._playerClip.length;
			// Sets the same kind of cooldown as the standard button, but for the learner clip.
			this._lastReadPlayerVoiceTime = Time.time + length;
			this._voiceEffectCoroutineID = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene, this.VoiceEffect(this._playerVoiceImages, length));
		}

		/// <summary>
		/// Resets both cooldowns so either button responds at once, stops the animation and shows
		/// the waves again. It does not stop the AudioSource.
		/// </summary>
		public void StopVoiceEffect()
		{
			this._lastReadPlayerVoiceTime = 0f;
			this._lastReadStandarVoiceTime = 0f;
			if (null != this._voiceEffectCoroutineID)
			{
				ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(this._voiceEffectCoroutineID);
			}
			for (int i = 1; i < this._playerVoiceImages.Length; i++)
			{
				this._playerVoiceImages[i].gameObject.SetActive(true);
			}
			for (int j = 1; j < this._standerVoiceImages.Length; j++)
			{
				this._standerVoiceImages[j].gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Stops whatever the shared source is playing before switching clips. With no source
		/// nothing is heard, but the cooldown and animation still run.
		/// </summary>
		private void PlayClip(AudioClip clip)
		{
			if (this._audioSource == null)
			{
				return;
			}
			if (this._audioSource.isPlaying)
			{
				this._audioSource.Stop();
			}
			this._audioSource.clip = clip;
			this._audioSource.Play();
		}

		/// <summary>
		/// Hides the waves, then every 0.2 s reveals the next one. Once all are shown, they are
		/// hidden and the cycle restarts. With three images that is: nothing, wave 1, wave 2,
		/// reset, wave 1 and so on. It runs for about duration/0.2 ticks, then leaves every wave
		/// visible.
		/// </summary>
		private IEnumerator VoiceEffect(Image[] voiceImages, float duration)
		{
			for (int i = 1; i < voiceImages.Length; i++)
			{
				voiceImages[i].gameObject.SetActive(false);
			}
			int index = 1;
			while (duration > 0f)
			{
				yield return ILRuntime.Redstone.Coro.Wait(0.2f);
				duration -= 0.2f;
				if (index >= voiceImages.Length)
				{
					for (int j = 1; j < voiceImages.Length; j++)
					{
						voiceImages[j].gameObject.SetActive(false);
					}
					index = 1;
				}
				else
				{
					voiceImages[index].gameObject.SetActive(true);
					int num = index;
					index = num + 1;
				}
			}
			for (int k = 1; k < voiceImages.Length; k++)
			{
				voiceImages[k].gameObject.SetActive(true);
			}
			yield break;
		}

		protected ReportReadingItemWidget(Transform transform) : base(transform)
		{
		}

		/// <summary>
		/// Finds the row's children by path. Each voice button gets three images, with the speaker
		/// at index 0 and the two waves after it. The player button width is read before anything
		/// resizes it.
		/// </summary>
		protected override void InitFinder()
		{
			this._wordText = BaseView.FindObject("字/Text", this.transform).GetComponent<TMP_Text>();
			this._pinyinText = BaseView.FindObject("拼音", this.transform).GetComponent<TMP_Text>();
			this.playerVoiceImage = BaseView.FindObject("宝宝发音", this.transform).GetComponent<Image>();
			this._playerVoiceButton = this.playerVoiceImage.GetComponent<Button>();
			this._playerVoiceRectTransform = this.playerVoiceImage.GetComponent<RectTransform>();
			this._playerVoiceWidthX = this._playerVoiceRectTransform.rect.width;
			this._playerVoiceImages = new Image[3];
			this._playerVoiceImages[0] = BaseView.FindObject("Content/喇叭", this.playerVoiceImage.transform).GetComponent<Image>();
			this._playerVoiceImages[1] = BaseView.FindObject("Content/音波1", this.playerVoiceImage.transform).GetComponent<Image>();
			this._playerVoiceImages[2] = BaseView.FindObject("Content/音波2", this.playerVoiceImage.transform).GetComponent<Image>();
			this._playerVoiceText = BaseView.FindObject("Content/Text", this.playerVoiceImage.transform).GetComponent<TMP_Text>();
			this._standardVoiceButton = BaseView.FindObject("标准发音", this.transform).GetComponent<Button>();
			this._standardVoiceRectTransform = this._standardVoiceButton.GetComponent<RectTransform>();
			this.standardVoiceImage = this._standardVoiceRectTransform.GetComponent<Image>();
			this._standerVoiceImages = new Image[3];
			this._standerVoiceImages[0] = BaseView.FindObject("喇叭", this._standardVoiceButton.transform).GetComponent<Image>();
			this._standerVoiceImages[1] = BaseView.FindObject("音波1", this._standardVoiceButton.transform).GetComponent<Image>();
			this._standerVoiceImages[2] = BaseView.FindObject("音波2", this._standardVoiceButton.transform).GetComponent<Image>();
			this._skipObj = BaseView.FindObject("已跳过", this.transform);
			this.rightImage = BaseView.FindObject("右边", this.transform).GetComponent<Image>();
			this._medalObj = BaseView.FindObject("奖章", this.rightImage.transform);
			this._scoreText = BaseView.FindObject("分数Text", this.rightImage.transform).GetComponent<TMP_Text>();
		}
	}
}
