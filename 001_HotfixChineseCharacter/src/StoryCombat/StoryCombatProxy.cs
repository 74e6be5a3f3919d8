/*
 * Holds the per-lesson data and progress state for the story combat level: on registration it
 * picks the lesson's words and sprite, builds a question list with two questions per word, and
 * starts loading each word's audio and hint texture in the background. Init must run first because
 * every getter reads the dictionaries and arrays it fills. Question answers flow in through
 * SetCurrentQuest, SetQuestionAnswerState and OpenGiftAnswerData, which share _isFirstAnswerRight
 * and send events through SharjahEventProxy. Guide flags are read and written straight through
 * StorageGuideDataProxy.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using static XPI.Cheat;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using System.Collections.Generic;
using UnityEngine;
using Outer=XPI;


namespace Hotfix.ChineseCharacter.StoryCombat
{
	public class StoryCombatProxy : BaseProxy
	{
		public const string NAME = "StoryCombatProxy";
		/// <summary>
		/// Only assigned in debug or editor builds, so any use of it must sit behind the same build
		/// check.
		/// </summary>
		ICheatGroup _iCheatGroup;

		public StoryCombatProxy() : base(NAME)
		{
			
		}

		/// <summary>
		/// Init has to run before the cheat button is added, because the button's SharJahFinish
		/// call needs _sharjahEventProxy and CurrentLessonID.
		/// </summary>
		protected override void OnRegistered()
		{
			Init();

			if (Outer::Sys.Info.IsDebugBuild || Outer::Sys.Info.IsEditor)
			{
				_iCheatGroup = Outer::Cheat.GetGroup("RecoverSpriteGroup");
				_iCheatGroup.AddCheats(
					Entry.Button(
		        "跳过完成",
						() =>
						{
							Audio.Bgm.StopAll();
							Audio.Sound.StopAll();
							Audio.Voice.StopAll();
							
							// The cheat ends the level as completed (isClickBack false) before
							// closing the window, so the finish events go out even though no
							// questions were answered.
							SharJahFinish(false);
							AppCore.UI.Close(UIs.WndStoryCombat);
							AppCore.Facade.SendNotification("storycombatcmds_cheat_finish");
						}
					)
				);
			}
		}

		protected override void OnRemoved()
		{
			// Mirrors the build check in OnRegistered, which is the only place _iCheatGroup is
			// assigned.
			if (Outer::Sys.Info.IsDebugBuild || Outer::Sys.Info.IsEditor)
			{
				_iCheatGroup.Clear();
				Outer::Cheat.RemoveGroup(_iCheatGroup);
			}

			// Cancels only if not already cancelled, then disposes, so pending loads that use the
			// token can stop before the proxy goes away.
			if (_tokenSource is not null && !_tokenSource.IsCancellationRequested) _tokenSource.Cancel();
			_tokenSource?.Dispose();
		}

		///测试入口
		public bool IsTest { get; set; }
		///是第一次进入此关(指新词新题型)
		public bool IsStoryCombatFirstSpriteGuideEd
		{
			// These guide flags live in StorageGuideDataProxy rather than on this proxy, so their
			// values do not depend on this proxy's lifetime.
			get => _storageGuideDataProxy.IsStoryCombatFirstSpriteGuideEd;
			set => _storageGuideDataProxy.IsStoryCombatFirstSpriteGuideEd = value;
		}

		///是否是第一次进入战斗关卡
		public bool IsStoryCombatFirstGuideEd
		{
			get => _storageGuideDataProxy.IsStoryCombatFirstGuideEd;
			set => _storageGuideDataProxy.IsStoryCombatFirstGuideEd = value;
		}

		public bool IsDesertFirstErrorGuideEd
		{
			get => _storageGuideDataProxy.IsDesertFirstErrorGuideEd;
			set => _storageGuideDataProxy.IsDesertFirstErrorGuideEd = value;
		}

		public bool IsGrasslandFirstErrorGuideEd
		{
			get => _storageGuideDataProxy.IsGrasslandFirstErrorGuideEd;
			set => _storageGuideDataProxy.IsGrasslandFirstErrorGuideEd = value;
		}
	
		public bool IsSnowfieldFirstErrorGuideEd
		{
			get => _storageGuideDataProxy.IsSnowfieldFirstErrorGuideEd;
			set => _storageGuideDataProxy.IsSnowfieldFirstErrorGuideEd = value;
		}

		/// <summary>
		/// Selects which per-scene error-guide flag SetFirstErrorGuideEd and GetFirstErrorGuideEd
		/// use and which name GetSceneName stores. It has to be set before those calls.
		/// </summary>
		public SceneType SceneType { get; set; }

		/// 当前关卡精灵ID
		public string SpriteId { get; private set; }

		public int CurrentLessonID { get; private set; }
		public float SpriteSize { get; private set; }
		public string[] Words { get; private set; }
		
		/// <summary>
		/// Holds the word data in the same order as Words had at Init time. GetWordData searches it
		/// linearly.
		/// </summary>
		private WordLibrary[] _characterDatas;
		private Dictionary<string, AudioClip> _wordClipsDictionary;
		private Dictionary<string, AudioClip> _termCombineClipsDictionary;
		private Dictionary<string, Texture> _wordTextureDictionary;
		/// <summary>
		/// Maps each word to the one term chosen for it at load time, so audio lookups rebuild the
		/// same "{term}的{word}" key that was used when the clip was stored.
		/// </summary>
		private Dictionary<string, string> _wordTermDictionary;
		private SharjahEventProxy _sharjahEventProxy;
		private StorageGuideDataProxy _storageGuideDataProxy;
		private string _sceneName;
		private DrawWord _drawWord;

		/// <summary>
		/// 初始化
		/// </summary>
		private void Init()
		{
			_drawWord = new DrawWord();
			_sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
			_storageGuideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
			// These four characters are kept only in test mode, when no checkpoint id is set.
			Words = new []{ "人", "手", "三" ,"四"};
			
			var tableData = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
			_tableData = tableData;
			var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");

			CurrentLessonID = gameProxy.CurrentCheckpointId;
			// A checkpoint id of zero or less puts the proxy in test mode with lesson 1, so
			// LoadBoss and the events always see a positive lesson id.
			if (CurrentLessonID <= 0)
			{
				IsTest = true;
				SpriteId = "T02";
				CurrentLessonID = 1;
			}
			else
			{
				IsTest = false;
				Words = tableData.GetLessonWords(CurrentLessonID);
				SpriteId = gameProxy.Config.GetCheckpointGame(CurrentLessonID).SpriteOrGiftID;
			}
			
			_characterDatas = new WordLibrary[Words.Length];
			for (int i = 0; i < _characterDatas.Length; i++)
			{
				_characterDatas[i] = tableData.GetWordData(Words[i]);
			}
			
			// A size of 0 means the story combat table has no entry, and the sprite-recover table
			// size is used instead.
			SpriteSize = tableData.GetStoryCombatSpriteSize(SpriteId);
			if (SpriteSize == 0) SpriteSize = tableData.GetSpriteRecoverSpriteSize(SpriteId);
			// Order matters here. GetStoryCombatTypes reorders Words before the two loaders walk
			// it. The loaders are async void and run without being awaited, so their dictionaries
			// can still be filling when Init returns.
			GetStoryCombatTypes();
			LoadWordAudioClip();
			LoadWordTexture();
		}

		#region SharJahEnter

		/// <summary>
		/// 获取精灵名称
		/// </summary>
		public string GetSpriteName()
		{
			return AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteName(SpriteId);
		}

		/// <summary>
		/// 发送进入事件;
		/// </summary>
		public void SharJahEnter()
		{
			// Updates _sceneName from SceneType before the enter event is sent.
			GetSceneName();
			_sharjahEventProxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.巩固救精灵, "打小熊");
			SendNotification("appcmd_send_active_scene", ActiveSceneType.新字巩固);
		}

		/// <summary>
		/// 发送结束事件
		/// </summary>
		public void SharJahFinish(bool isClickBack)
		{
			// Clicking back reports 退出 and any other finish reports 完成. The same info goes to both
			// the level-finish and the common-game-finish events.
			var info = SharjahEventProxy.FinishInfo.完成;
			if (isClickBack) info = SharjahEventProxy.FinishInfo.退出;
			_sharjahEventProxy.SendFinishLevel(CurrentLessonID, SharjahEventProxy.LevelType.课程, info);
			_sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.巩固救精灵, "打小熊", info);
		}

		public List<string> GetErrorOptionWords(string rightWord, int length = 4, bool isNeedRemoveRight = true)
		{
			// DrawWord builds the candidate list around rightWord. List.Remove then drops only the
			// first matching entry when isNeedRemoveRight is set.
			var words = _drawWord.GetSelectedWordsBy5Recent(rightWord,length,true);
			if (isNeedRemoveRight)
			{
				words.Remove(rightWord);
			}
			return words;
		}

		private void GetSceneName()
		{
			// Scene types other than these three leave _sceneName unchanged.
			switch (SceneType)
			{
				case SceneType.Snowfield: _sceneName = "雪地"; break;
				case SceneType.Desert: _sceneName = "沙漠"; break;
				case SceneType.Grassland: _sceneName = "草原"; break;
			}
		}
		#endregion
		
		
		#region 加载AudioClip

		/// <summary>
		/// 根据汉字获取词
		/// </summary>
		string GetTerm(string[] terms)
		{
			// Terms must hold at least one entry. If the first term has two characters or fewer it
			// is returned as is. Otherwise a reordered copy is scanned for the first term of
			// length ≤ 2. If none qualifies, the last term scanned is returned, not terms[0].
			var term = terms[0];
			if (term.Length > 2)
			{
				List<string> strings = new List<string>(terms);
				strings.OutOfOrder();

				for (var i = 0; i < strings.Count; i++)
				{
					term = strings[i];
					if (term.Length <= 2)
					{
						return term;
					}
				}
			}

			return term;
		}

		async void LoadWordAudioClip()
		{
			var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
			// The dictionaries are created before the first await, so lookups made while loading
			// is still running return null instead of throwing.
			_wordClipsDictionary = new ();
			_termCombineClipsDictionary = new();
			_wordTermDictionary = new();
			for (int i = 0; i < Words.Length; i++)
			{
				string word = Words[i];
				string term = GetTerm(GetWordData(word).Terms);
				// TryAdd keeps the first term chosen if a word repeats.
				_wordTermDictionary.TryAdd(word, term);//词汇

				if (!_wordClipsDictionary.ContainsKey(word))
				{
					var (_, audioClip) = await resourceUtilityProxy.LoadWordAudio(word).SuppressCancellationThrow();
					// After each await the proxy may already be removed, and loading stops there
					// without touching the dictionaries.
					if (this.Destroyed == true) return;
					_wordClipsDictionary.Add(word,audioClip);
				}

				
				// For example, term "大人" and word "人" give the key "大人的人". GetTermCombineAudioClip
				// rebuilds exactly this key.
				var termCombineWord = $"{term}的{word}";
				if (!_termCombineClipsDictionary.ContainsKey(termCombineWord))
				{
					var (_, termCombineClipsDictionary) =
						await resourceUtilityProxy.LoadWordCombineTermAudio(word, term).SuppressCancellationThrow();
					if (this.Destroyed == true) return;
					_termCombineClipsDictionary.Add(termCombineWord, termCombineClipsDictionary);
				}
			}
		}

		public AudioClip GetWordAudioClip(string word)
		{
			if (_wordClipsDictionary.TryGetValue(word,out AudioClip clip))
			{
				return clip;
			}

			return null;
		}

		public AudioClip GetTermCombineAudioClip(string word)
		{
			// This is the string overload, which reads the term stored in _wordTermDictionary. It
			// returns null for a word that was never loaded, and the lookup then just misses.
			var term = GetTerm(word);
			if (_termCombineClipsDictionary.TryGetValue(term +"的"+ word, out AudioClip clip))
			{
				return clip;
			}

			return null;
		}

		#endregion

		#region 加载Texture

		async void LoadWordTexture()
		{
			var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
			_wordTextureDictionary = new ();
			for (int i = 0; i < Words.Length; i++)
			{
				var word = Words[i];
				var (_, texture2d) = await resourceUtilityProxy.LoadWordHintTexture(word).SuppressCancellationThrow();
				// Unlike the audio loader, the Destroyed check here comes after Add, so the last
				// texture is still stored when the proxy is removed.
				_wordTextureDictionary.Add(word, texture2d);
				
				if (this.Destroyed == true) return;
			}
		}


		public async UniTask<Sprite> GetTermSprite(string word,string term)
		{
			// The segment name comes from the first character's UTF-16 code as four hex digits in
			// lower case, for example "人" (0x4EBA) gives "z_0x4eba_addition".
			string seg = $"z_0x{((int)word[0]):X4}_addition".ToLower();
			await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
				.LoadSegmentCatalog(seg, ProjectID.CharacterLearning).SuppressCancellationThrow();

			(bool isDefault, Outer::Res.IRes<Sprite> res) = await AppCore.Res
				.LoadAsync<Sprite>($"{seg}.seg/normal/ui/{term}.png",this.Token)
				.AsUniTask().SuppressCancellationThrow();
			// A cancelled load, a load that did not finish, or a default result all fall through
			// to a blank 1×1 sprite, so callers never get null.
			if (res is not null && res.IsLoaded && !isDefault)
			{
				return res.Result;

			}
			var default_Texture2D = new Texture2D(1, 1);
			return Sprite.Create(default_Texture2D, new Rect(0, 0, default_Texture2D.width, default_Texture2D.height),new Vector2(0.5f,0.5f));
		}

		public string GetCurrentWordPinYin(string word)
		{
			var WordLibrary = _tableData.GetWordData(word);
			return WordLibrary.Pinyin;
		}
		
		public Texture GetLoadWordTexture(string word)
		{
			 
			if (_wordTextureDictionary.TryGetValue(word, out Texture clip))
			{
				return clip;
			}
			return null;
		}

		#endregion

		#region 获取词语数据
		/// <summary>
		/// 获取词语数据
		/// </summary>
		public WordLibrary GetWordData(string word)
		{
			// Returns null when the word is not among this lesson's words.
			WordLibrary characterData = null;
			for (int i = 0; i < _characterDatas.Length; i++)
			{
				characterData = _characterDatas[i];
				if (characterData.WORD == word)
				{
					return characterData;
				}
			}

			return null;
		}
		#endregion

		#region 获取词语对应的字

		public string GetTerm(string word)
		{
			if (_wordTermDictionary.TryGetValue(word, out string term))
			{
				return term;
			}

			return null;
		}

		#endregion

		#region 新手教程
		/// <summary>
		/// 设置战斗第一次触发导航
		/// </summary>
		public void SetStoryCombatFirstGuideEd()
		{
			IsStoryCombatFirstGuideEd = true;
		}

		/// <summary>
		/// 设置关卡第一次犯错导航
		/// </summary>
		public void SetFirstErrorGuideEd()
		{
			switch (SceneType)
			{
				case SceneType.Grassland:
					IsGrasslandFirstErrorGuideEd = true;
					break;
				case SceneType.Snowfield:
					IsSnowfieldFirstErrorGuideEd = true;
					break;
				case SceneType.Desert:
					IsDesertFirstErrorGuideEd = true;
					break;
			}
		}

		/// <summary>
		/// 获取第一次犯错导航是否触发；
		/// </summary>
		public bool GetFirstErrorGuideEd()
		{
			bool isFirstError = false;
			switch (SceneType)
			{
				case SceneType.Grassland:
					isFirstError = IsGrasslandFirstErrorGuideEd;
					break;
				case SceneType.Snowfield:
					isFirstError = IsSnowfieldFirstErrorGuideEd;
					break;
				case SceneType.Desert:
					isFirstError = IsDesertFirstErrorGuideEd;
					break;
			}
			return isFirstError;
		}
		#endregion

		#region 加载BOSS

		public async UniTask<GameObject> LoadBoss()
		{
			// The lesson id selects one of five bear prefabs in a cycle, for example lesson 1
			// gives 1 and bearthree, and lesson 5 gives 0 and beartwo. Init keeps the id positive,
			// so the remainder stays within 0–4.
			var id = CurrentLessonID % 5;
			var path = string.Empty;
			switch (id)
			{
				case 0:
					path = "storycombatbase.seg/prefab/beartwo.prefab";
					break;
				case 1:
					path = "storycombatbase.seg/prefab/bearthree.prefab";
					break;
				case 2:
					path = "storycombatbase.seg/prefab/bearfour.prefab";
					break;
				case 3:
					path = "storycombatbase.seg/prefab/bearfive.prefab";
					break;
				case 4:
					path = "storycombatbase.seg/prefab/bearone.prefab";
					break;
			}
			var go = await AppCore.Res.LoadAsync<GameObject>(path,Token);
			// Null-conditional access yields null when the load returns no handle.
			return go?.Result;
		}
		#endregion

		#region  词与答案题型

		public int StreakOfCorrectAnswers
		{
			get => _streakOfCorrectAnswers;
			set => _streakOfCorrectAnswers = value;
		}
		
		public int AnswerCount
		{
			get => _answerCount;
			set => _answerCount = value;
		}

		public string[] RightWords { get; private set; }
		
		public AnswerQuestionType[] AnswerQuestionTypes { get; private set; }
		

		/// <summary>
		/// An index of -1 means the current question, taken from AnswerCount. Valid indexes run
		/// from 0 to twice the word count minus one.
		/// </summary>
		public AnswerQuestionType GetCurrentQuestionTypes(int index = -1)
		{
			if (index == -1)
			{
				index = _answerCount;
			}
			return AnswerQuestionTypes[index];
		}
		
		public string GetCurrentWord(int index = -1)
		{
			if (index == -1)
			{
				index = _answerCount;
			}
			return RightWords[index];
		}
		
		/// <summary>
		/// 获取答题题型
		/// </summary>
		void GetStoryCombatTypes()
		{
			//固定题型获取
			_configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
			// Reordering Words here also changes the order in which the later loaders walk it.
			Words.OutOfOrder();
			// Each word is asked twice, in adjacent slots. With four words, RightWords becomes
			// 人,人,手,手,三,三,四,四 in whatever order OutOfOrder left them.
			var amount = Words.Length * 2;
			RightWords = new string[amount];
			for (int i = 0; i < Words.Length; i++)
			{
				RightWords[i*2] = Words[i];
				RightWords[i*2 + 1] = Words[i];
			}
			
			AnswerQuestionTypes = new AnswerQuestionType[amount];
			var list = new List<AnswerQuestionType>()
			{
				AnswerQuestionType.象形字,
				AnswerQuestionType.看图填词,
				AnswerQuestionType.听音辨字,
				AnswerQuestionType.听音填词,
				AnswerQuestionType.象形字,
				AnswerQuestionType.看图填词,
				AnswerQuestionType.听音辨字,
				AnswerQuestionType.听音填词,
			};
			// The eight types are copied in order, so with four words each word gets one pair: the
			// first word 象形字 and 看图填词, the second 听音辨字 and 听音填词, and then the pattern repeats.
			var forList = ListExtension.SubArray(list, 0, amount);
			for (int i = 0; i < forList.Count; i++)
			{
				AnswerQuestionTypes[i] = list[i];
			}
			
			CheckQuestions();
		}
		
		/// <summary>
		/// 检查题型正确性
		/// </summary>
		private void CheckQuestions()
		{
			// The first pass turns 看图填词 into 听音填词 when the word's lesson has no image. The second
			// pass turns 象形字 into 听音辨字 when the word has no pictogram. Neither pass creates a type
			// that the other pass checks.
			for (int i = 0; i < RightWords.Length; i++)
			{
				int lessonId = GetWordToLessonID(RightWords[i]);
				if (!HasImage(lessonId) && AnswerQuestionTypes[i] == AnswerQuestionType.看图填词)
				{
					Outer::Log.Warning($"{RightWords[i]}字不存在看图填词图片,题型替换为听音填词");
					AnswerQuestionTypes[i] = AnswerQuestionType.听音填词;
				}
			}
			
			for (int i = 0; i < RightWords.Length; i++)
			{
				if (AnswerQuestionTypes[i] == AnswerQuestionType.象形字 && !IsPictogram(RightWords[i]))
				{
					Outer::Log.Warning($"{RightWords[i]}字不存在象形字图片,题型替换为听音辨字");
					AnswerQuestionTypes[i] = AnswerQuestionType.听音辨字;
				}
			}
		}

		int GetWordToLessonID(string word)
		{
			// The lesson is looked up from the word's own table entry, which can differ from
			// CurrentLessonID.
			var wordLibrary = Finder.Get<WordLibrary>(word);
			return wordLibrary.Lesson;
		}
		
		bool HasImage(int lessonId)
		{
			var learnType = _configProxy.GetLearnType(lessonId);
			var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
			// A lesson counts as having an image only if it has a feedback prop and its learn type
			// is not 拼图.
			return gameProxy.IsLessonWithFeedbackProp(lessonId) && (learnType != LearnType.拼图);
		}
		
		/// <summary>
		/// 词语-有象行字图
		/// </summary>
		private bool IsPictogram(string word)
		{
			return _tableData.GetisXiangXing(word);
		}

		private TableDataProxy _tableData;
		/// <summary>
		/// 0 means no answer recorded yet for the current question, 1 means the first answer was
		/// right, and 2 means it was wrong. Later answers are ignored until OpenGiftMainReviewOver
		/// resets it to 0.
		/// </summary>
		int _isFirstAnswerRight;
		private AnswerQuestionType _currentQuest;
		private int _streakOfCorrectAnswers;
		private int _answerCount;
		private ConfigProxy _configProxy;

		/// <summary>
		/// 游戏开始
		/// </summary>
		public void OpenGiftMainReviewEnter(AnswerQuestionType answerQuestionType)
		{
			// The enter event goes out only while no answer is recorded, so repeated calls after
			// the first answer are skipped.
			if (_isFirstAnswerRight != 0) return;

			_sharjahEventProxy.SendMainreviewEnter(CurrentLessonID, SharjahEventProxy.LevelType.课程,answerQuestionType.ToString());
		}

		/// <summary>
		/// 游戏结束
		/// </summary>
		public void OpenGiftMainReviewOver(AnswerQuestionType answerQuestionType)
		{
			// Reports whether the first answer was right, then clears the state so the next
			// question starts fresh.
			_sharjahEventProxy.SendMainreviewOver(CurrentLessonID, SharjahEventProxy.LevelType.课程,_isFirstAnswerRight == 1,answerQuestionType.ToString());
			_isFirstAnswerRight = 0;
		}

		public void SetQuestionAnswerState(bool right)
		{
			if (_isFirstAnswerRight != 0) return;

			if(right) _isFirstAnswerRight = 1;
			else _isFirstAnswerRight = 2;
		}

		public void SetCurrentQuest(AnswerQuestionType quest)
		{
			_currentQuest = quest;
		}

		public void OpenGiftAnswerData(AnswerResultType type)
		{
			SetQuestionAnswerState(type == AnswerResultType.答对);
			// The answer is recorded first. A 直接结算 result counts as not right if it is the first
			// answer, and it also closes the question using the type last set through
			// SetCurrentQuest.
			if (type == AnswerResultType.直接结算) // 最后一个词
			{
				OpenGiftMainReviewOver(_currentQuest);
			}
		}

		#endregion
	}
}
