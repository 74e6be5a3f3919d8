/*
 * Runs the sprite-rescue review activity as a proxy registered with AppCore.Facade, with most work
 * delegated to other proxies. On registration, Init picks the sprite from the current checkpoint
 * and loads the lesson's words and a distractor word. Unless two lesson words share a pinyin, it
 * then builds the question list: two slots per word, with types taken from a fixed cycle and
 * replaced where images are missing. At run time the UI reads the current word and type through
 * _currentCount, which AddCurrentCount advances. LoadWordAudioClip() must finish before the audio
 * getters and GetTerm return anything, and must have run at least once before they are called. The
 * other members load sprite assets, capture the sprite into a texture through a camera, and send
 * analytics events that track the first answer to each question.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    using System;
    using UnityEngine;
    using App.Main;
    using XPI;
    using CharacterLearning.LearnStep;


    #region BD埋点 - 画面流

    /// <summary>
    /// Values are sent as analytics text through ToString, so renaming a member changes the
    /// reported value; the first member is also the default for unfilled slots in
    /// AnswerQuestionTypes.
    /// </summary>
    public enum AnswerQuestionType
    {
        听音辨字,
        看图填词,
        象形字,
        听音填词,
        听音组词,
        看图识字
    }

    /// <summary>
    /// Only 答对 triggers a per-question report in RecoverSpriteAnswerData; 答错 only records the
    /// first-answer state.
    /// </summary>
    public enum AnswerResultType
    {
        答对,
        答错
    }

    #endregion

    /// <summary>
    /// 救精灵代理类
    /// </summary>
    public class RecoverSpriteProxy : BaseProxy
    {
        /// <summary>
        /// 代理器名字
        /// </summary>
        public const string NAME = "RecoverSpriteProxy";
        /// <summary>
        /// Cancelled and disposed in OnRemoved when present.
        /// </summary>
        private CancellationTokenSource           _tokenSource;
        /// <summary>
        /// 绘图取词器
        /// </summary>
        private              DrawWord             _drawWord;
        private              SharjahEventProxy    _sharjahEventProxy;
        private              TableDataProxy       _tableDataProxy;
        /// <summary>
        /// Number of question slots, two per lesson word; it stays 0 when the question list is not
        /// built because pinyin repeats.
        /// </summary>
        private              int                  _targetCount;
        /// <summary>
        /// Index of the current slot. AddCurrentCount caps it at _targetCount, one past the last
        /// slot, to mark the end.
        /// </summary>
        private              int                  _currentCount;
        /// <summary>
        /// Lesson words with each word repeated in two consecutive slots, parallel to
        /// AnswerQuestionTypes.
        /// </summary>
        private              string[]             _questionWords;

        /// <summary>
        /// 单字语音剪辑字典
        /// </summary>
        private Dictionary<string, AudioClip> _wordClipsDictionary;

        /// <summary>
        /// 词语语音剪辑字典
        /// </summary>
        private Dictionary<string, AudioClip> _termCombineClipsDictionary;

        /// <summary>
        /// 单字对应使用词语词典
        /// </summary>
        private Dictionary<string, string> _wordTermClipsDict;

        /// <summary>
        /// Token
        /// </summary>
        private CancellationToken Token => default;

        private ConfigProxy _configProxy;
        private TableDataProxy _tableData;
        private ResourceUtilityProxy _resourceUtilityProxy;
        /// <summary>
        /// Only the first answer to a question sets this; RecoverSpriteMainReviewOver resets it to
        /// 0 for the next question.
        /// </summary>
        private int _isFirstAnswerRight; //1是对 2是错 0是没答过


        /// <summary>
        /// Question type reported by RecoverSpriteAnswerData; it must be set through
        /// SetCurrentQuest before an answer is reported.
        /// </summary>
        private AnswerQuestionType _currentQuest;


        /// <summary>
        /// 是否有读音一样的字
        /// </summary>
        public bool isHasSamePinYin;

        /// <summary>
        /// 域类
        /// </summary>
        public RecoverSpriteProxy() : base("RecoverSpriteProxy")
        {
        }

        /// <summary>
        /// 防止意外情况, 返回场景而没有调用HideWidget时, 无法重新显示Widget
        /// </summary>
        public bool IsNeedOver { get; set; } = true;

        /// <summary>
        /// 注册完成
        /// </summary>
        protected override void OnRegistered()
        {
            // Everything in Init runs once at registration, so its values reflect the checkpoint
            // current at that moment.
            Init();
        }

        /// <summary>
        /// 注销时的处理
        /// </summary>
        protected override void OnRemoved()
        {
            // Cancel is skipped when already requested, then Dispose runs; the null-conditional
            // handles a proxy that never created a source.
            if (_tokenSource is not null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }

            _tokenSource?.Dispose();
        }

        /// <summary>
        /// 精灵编号 T02
        /// </summary>
        public string SpriteId { get; private set; }

        /// <summary>
        /// 保存画出来的精灵Sprite
        /// </summary>
        public Texture2D SpriteTexture
        {
            get;
            set;
        }

        public int GlueType
        {
            get;
            set;
        }

        public int CurrentLessonID { get; private set; }

        public string MergeBlock { get; set; }

        public string GlueBlock { get; set; }

        /// <summary>
        /// 是否是教学已创造精灵, 用于加载对应精灵语音
        /// </summary>
        public bool IsTest { get; private set; }

        /// <summary>
        /// 是否是教学已解锁的已创造的精灵
        /// </summary>
        public bool IsDisplay { get; private set; }
        
        /// <summary>
        /// 所有答题都答对一次
        /// </summary>
        public bool IsAllRight { get; set; }

        /// <summary>
        /// 精灵预制体
        /// </summary>
        public Transform SpriteTf { get; set; }

        /// <summary>
        /// 本课字列表
        /// </summary>
        public string[] LevelWords { get; private set; }

        /// <summary>
        /// 干扰选项字
        /// </summary>
        public string AlternativesWord { get; private set; }

        /// <summary>
        /// 字音频
        /// </summary>
        public AudioClip CharacterAudioClip { get; private set; }

        /// <summary>
        /// 精灵类型名
        /// </summary>
        public string SpriteTypeName { get; private set; }

        /// <summary>
        /// 玩家提示
        /// </summary>
        public PlayerInfoWidget PlayerInfoWidget { get; set; }

        /// <summary>
        /// 造型摄像机
        /// </summary>
        public Camera PropCamera { get; set; }

        /// <summary>
        /// 本课字少于3个
        /// </summary>
        public bool IsLessThree { get; set; }

        /// <summary>
        /// Not stored here: every get and set goes through StorageGameDataProxy, so the flag
        /// outlives this proxy.
        /// </summary>
        public bool IsRecoverSpriteFinished { get => AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy").IsRecoverSpriteFinished; set => AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy").IsRecoverSpriteFinished = value; }


        /// <summary>
        /// 当前课程ID
        /// </summary>
        public int CurrentLessonId
        {
            get;
            private set;
        }

        /// <summary>
        /// 本课正确字列表 (重复)
        /// </summary>
        public string[] Characters
        {
            get;
            private set;
        }

        /// <summary>
        /// 题型列表
        /// </summary>
        public AnswerQuestionType[] AnswerQuestionTypes
        {
            get;
            private set;
        }

        /// <summary>
        /// 正确答案
        /// </summary>
        public string[] RightWords
        {
            get;
            private set;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // _drawWord and the table proxies must be assigned before GetWord runs below, because
            // GetWord and GetCurrentWordPinYin use them.
            _drawWord      = new DrawWord();
            IsAllRight = true;
            _sharjahEventProxy   = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _tableDataProxy      = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");

            _configProxy         = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _tableData           = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // 设置精灵
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // The config is looked up by CurrentCheckpointId. A missing config or a gift
            // checkpoint falls back to the fixed sprite "T02" with IsTest and IsDisplay set to
            // true.
            CheckpointConfigData checkpointConfigData = gameProxy.Config.GetCheckpointGame(gameProxy.CurrentCheckpointId);
            if (checkpointConfigData != null && !checkpointConfigData.IsGift())
            {
                IsTest = false;
                SpriteId = checkpointConfigData.SpriteOrGiftID;
                IsDisplay = gameProxy.IsDisplay(checkpointConfigData);
            }
            else
            {
                IsTest = true;
                SpriteId = "T02";
                IsDisplay = true;
            }
            // The type name is read after SpriteId is settled, so it matches whichever branch ran.
            SpriteTypeName = _tableData.GetSpriteTypeName(SpriteId);
            
            // Checkpoint ids of 0 or below are clamped to lesson 1.
            CurrentLessonID = AppCore.Facade.GetProxy<GameProxy>("GameProxy").CurrentCheckpointId;
            if (CurrentLessonID <= 0)
            {
                CurrentLessonID = 1;
            }
            GetWord();
            // GetWord sets isHasSamePinYin. When it is true, the question arrays stay null and
            // _targetCount stays 0, so GetCurrentQuestionType and GetCurrentWord cannot be used.
            if (!isHasSamePinYin)
            {
                GetRecoverSpriteTypes();//目前为需求改的
            }
        }

        /// <summary>
        /// 神策埋点 - 进入救精灵界面
        /// </summary>
        public void SharjahEnter()
        {
            // Sends the enter event and also the active-scene notification with
            // ActiveSceneType.新字巩固.
            _sharjahEventProxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.巩固救精灵, "纸片精灵");
            SendNotification("appcmd_send_active_scene",new object[]{ActiveSceneType.新字巩固});
        }

        /// <summary>
        /// 神策埋点 - 完成或退出救精灵界面
        /// </summary>
        /// <param name="isClickBack">是否退出（false：正常完成）</param>
        public void SharjahFinish(bool isClickBack)
        {
            // Only a normal completion (isClickBack false) marks IsRecoverSpriteFinished; both
            // outcomes send the level and game finish events.
            SharjahEventProxy.FinishInfo finishInfo = SharjahEventProxy.FinishInfo.完成;
            if (isClickBack)
            {
                finishInfo = SharjahEventProxy.FinishInfo.退出;
            }
            else
            {
                IsRecoverSpriteFinished = true;
            }
            _sharjahEventProxy.SendFinishLevel(CurrentLessonID, SharjahEventProxy.LevelType.课程, finishInfo);
            _sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.巩固救精灵, "纸片精灵", finishInfo);
        }

        /// <summary>
        /// 设置当前课程ID
        /// </summary>
        /// <param name="lessonID"></param>
        public void SetLessonID(int lessonID)
        {
            CurrentLessonID = lessonID;
        }

        /// <summary>
        /// 获得本课的词
        /// </summary>
        private void GetWord()
        {
            // 获取当前课程ID
            if (CurrentLessonID <= 0)
            {
                CurrentLessonID = 1;
            }

            // 选择本课的词
            LevelWords = _tableData.GetLessonWords(CurrentLessonID);
            // IsLessThree is only ever set to true here, never cleared.
            if (LevelWords.Length < 3)
            {
                IsLessThree = true;
            }
            // 取一整个数组
            List<string> selectedWords       = _drawWord.GetSelectedWordsBy5Recent(null, 7, false);
            foreach (var item in LevelWords)
            {
                if (selectedWords.Contains(item))
                {
                    selectedWords.Remove(item);
                }
            }
            // After removal and shuffling, the first candidate becomes AlternativesWord. If every
            // candidate was a lesson word, the list is empty and indexing it throws
            // ArgumentOutOfRangeException.
            selectedWords.OutOfOrder();
            List<string> currentWords = new List<string>();
            // Collects each word's pinyin and stops at the first repeat. For example, two lesson
            // words that both read "ma" set isHasSamePinYin to true.
            for (int i = 0 ; i < LevelWords.Length ; i++)
            {
                if (!currentWords.Contains(GetCurrentWordPinYin(LevelWords[i])))
                {
                    currentWords.Add(GetCurrentWordPinYin(LevelWords[i]));
                }
                else
                {
                    isHasSamePinYin = true;
                    break;
                }
            }
            // 干扰选项字从打乱后的候选字中获得
            AlternativesWord = selectedWords[0];
        }

        /// <summary>
        /// 取干扰词
        /// </summary>
        /// <param name="rightWord"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public List<string> GetErrorOptionWords(string rightWord, int length = 4,bool isNeedRemoveRight = true)
        {
            // The right word is passed to DrawWord. If the returned list contains it, one
            // occurrence is removed, so the result can hold length - 1 words.
            List<string> array = _drawWord.GetSelectedWordsBy5Recent(rightWord, length, true);
            if (isNeedRemoveRight)
            {
                array.Remove(rightWord);
            }
            return array;
        }

        /// <summary>
        /// 加载救精灵地搭预制体
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public GameObject LoadDiDa(Transform parent)
        {
            // Loaded synchronously and instantiated under parent; the caller owns the new
            // instance.
            return LoadPrefab("recoversprite.seg/prefab/defaultsprite.prefab", parent);
        }

        /// <summary>
        /// 加载单字语音资源
        /// </summary>
        /// <param name="word"></param>
        public async void LoadWordAudioClip(string word)
        {
            // 加载读字语音
            AudioClip character = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadWordAudio(word);
            // Because this is async void, the caller cannot await it: CharacterAudioClip stays at
            // its old value until the load completes, and exceptions do not reach the caller.
            CharacterAudioClip = character;
        }

        /// <summary>
        /// 获得精灵类型对应名称的欢呼语音素材
        /// </summary>
        /// <returns></returns>
        public async UniTask<AudioClip> GetSpriteHappySoundAudioClip()
        {
            // Uses the 通用_开心反馈2 animation type of the current SpriteId.
            return await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").GetSpriteAnimationSoundAudioClip(SpriteId, SpriteAnimationType.通用_开心反馈2);
        }

        /// <summary>
        /// Gets the name voice clip for the current SpriteId from ResourceUtilityProxy.
        /// </summary>
        public async UniTask<AudioClip> GetSpriteNameVoiceAudioClip()
        {
            return await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").GetSpriteNameVoiceAudioClip(SpriteId);
        }


        /// <summary>
        /// 获得精灵默认动画
        /// </summary>
        /// <returns></returns>
        public async UniTask<AnimatorOverrideController> GetSpriteDefaultAnimator()
        {
            // Token is the default CancellationToken, which is never cancelled, so these loads are
            // not stopped by the proxy.
            var controllerRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("_com/animator/sprite_default.controller", Token);
            // Wraps the shared controller so the slot replacement below affects only this
            // instance.
            AnimatorOverrideController animatorOverrideController = new(controllerRes?.Result);
            var clipRes = await AppCore.Res.LoadAsync<AnimationClip>(GetSpriteIdlePath(), Token);
            // If the clip fails to load, the controller keeps the base controller's clip for that
            // slot.
            if (clipRes?.Result != null)
            {
                // The override is keyed by the name of the clip in the base controller, so this
                // string must match that clip.
                animatorOverrideController["小嘀嗒_待机"] = clipRes.Result;
            }
            return animatorOverrideController;
        }

        /// <summary>
        /// 获取精灵待机动画的路径
        /// </summary>
        /// <returns></returns>
        private string GetSpriteIdlePath()
        {
            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            string type = tableDataProxy.GetSpriteTypeID(SpriteId);
            string typeName = tableDataProxy.GetSpriteTypeName(SpriteId);
            // Example: type id "X" and type name "Y" give "X.seg/animation/Y_通用_开心反馈2.anim",
            // because the enum is written by its member name.
            return $"{type}.seg/animation/{typeName}_{SpriteAnimationType.通用_开心反馈2}.anim";
        }
        
        /// <summary>
        /// 获激精灵模型
        /// </summary>
        public async UniTask GetSpriteModel()
        {
            // The model is created only once; later calls keep the existing SpriteTf and its
            // scale.
            if (SpriteTf == null)
            {
                GameObject prefab = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadSpriteDefaultPrefab(SpriteId);
                SpriteTf = GameObject.Instantiate(prefab).transform;
                // Uniform scale from the per-sprite size in the table.
                SpriteTf.localScale = Vector3.one * GetSpriteSize();
            }
        }

        /// <summary>
        /// 获得精灵X配置的大小
        /// </summary>
        /// <returns></returns>
        public float GetSpriteSize()
        {
            // Reads the per-sprite size from TableDataProxy; GetSpriteModel uses it as the uniform
            // scale.
            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            return tableDataProxy.GetSpriteRecoverSpriteSize(SpriteId);
        }

        /// <summary>
        /// 传入精灵父物体
        /// </summary>
        /// <param name="parent"></param>
        public void SetSpriteParent(Transform parent)
        {
            // SpriteTf must already exist, for example from GetSpriteModel. After reparenting,
            // position and rotation are zeroed so the sprite sits at the parent's origin facing
            // its forward.
            SpriteTf.SetParent(parent); // transform
            SpriteTf.localPosition   = Vector3.zero;
            SpriteTf.localEulerAngles = Vector3.zero;
        }


        // 作弊加载
        private GameObject _testObj;
        /// <summary>
        /// Renders the sprite given by spriteID, rather than SpriteId, into a new Texture2D using
        /// the same capture prefab as GetSpriteTexture. Only one capture object is kept: the
        /// previous _testObj is destroyed before a new one is loaded.
        /// </summary>
        public async UniTask<Texture> CheatLoadPaperSprite(string spriteID, Transform parent)
        {
            // A temporary texture is taken each call and returned to the pool after the capture.
            RenderTexture rt = RenderTexture.GetTemporary(512, 512, 24, RenderTextureFormat.ARGB32);
            rt.wrapMode = TextureWrapMode.Repeat;
            rt.antiAliasing = 2; // 在Texture2D中会无效
            rt.filterMode = FilterMode.Bilinear;
            if (_testObj != null)
            {
                UnityEngine.Object.Destroy(_testObj);
            }
            _testObj = LoadPrefab("recoversprite.seg/prefab/createspriteandwordtexture.prefab", parent);
            Transform tsf = _testObj.transform;
            // Relies on the prefab layout: child 0 holds the sprite, its child 0 is a placeholder,
            // and child 2 carries the camera.
            Transform targetManagerTsf = tsf.GetChild(0);
            // The placeholder is hidden so only the loaded sprite appears in the shot.
            targetManagerTsf.GetChild(0).gameObject.SetActive(false);
            GameObject prefab = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadSpriteDefaultPrefab(spriteID);
            Transform spriteTsf = GameObject.Instantiate(prefab, targetManagerTsf).transform;
            spriteTsf.localScale = Vector3.one * AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteRecoverSpriteSize(spriteID);
            spriteTsf.localPosition = Vector3.zero;
            spriteTsf.localEulerAngles = Vector3.zero;
            // Activated only after the sprite is placed, so the render sees the final pose.
            targetManagerTsf.gameObject.SetActive(true);
            Camera renderCam = tsf.GetChild(2).GetComponent<Camera>();
            renderCam.orthographic = true;
            // An orthographic size of 0.5 makes the view one unit tall, which frames a sprite
            // scaled by its configured size.
            renderCam.orthographicSize = 0.5f;
            Texture2D spriteTexture = TakePhoto(rt, renderCam);
            // The returned Texture2D holds its own copy of the pixels, so the temporary texture
            // can go back to the pool right away.
            RenderTexture.ReleaseTemporary(rt);
            tsf.gameObject.SetActive(false);
            // The camera is switched back to perspective after the root is deactivated.
            renderCam.orthographic = false;
            return spriteTexture;
        }
        
        /// <summary>
        /// 存储精灵图片
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public Texture2D GetSpriteTexture(Transform parent)
        {
            // Same capture as CheatLoadPaperSprite but for the current sprite. The capture object
            // is not destroyed: each call instantiates a new one and leaves it inactive under
            // parent.
            RenderTexture rt = RenderTexture.GetTemporary(512, 512, 24, RenderTextureFormat.ARGB32);
            rt.wrapMode = TextureWrapMode.Repeat;
            rt.antiAliasing = 2; // 在Texture2D中会无效
            rt.filterMode = FilterMode.Bilinear;
            Transform tsf               = LoadPrefab("recoversprite.seg/prefab/createspriteandwordtexture.prefab", parent).transform;
            Transform targetManagerTsf  = tsf.GetChild(0);
            Transform targetTsf         = targetManagerTsf.GetChild(0);
            // When SpriteTf exists, the placeholder is hidden and the existing sprite is
            // reparented instead of rebuilt. Without SpriteTf the placeholder stays visible and is
            // what gets captured.
            if (SpriteTf != null)
            {
                // 已创造的精灵重建会导致精灵突然转向
                targetTsf.gameObject.SetActive(false);
                // SpriteTf stays under this capture object, which is deactivated below, so
                // afterwards it is inactive in the hierarchy until reparented.
                SetSpriteParent(targetManagerTsf);
            }
            targetManagerTsf.gameObject.SetActive(true);
            Camera       renderCam = tsf.GetChild(2).GetComponent<Camera>();
            renderCam.orthographic     = true;
            renderCam.orthographicSize = 0.5f;
            Texture2D    spriteTexture  = TakePhoto(rt, renderCam);
            RenderTexture.ReleaseTemporary(rt);
            tsf.gameObject.SetActive(false);
            renderCam.orthographic = false;
            return spriteTexture;
        }


        /// <summary>
        /// 加载预制体
        /// </summary>
        /// <param name="assestsName"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        private GameObject LoadPrefab(string assestsName, Transform parent)
        {
            // Synchronous load; Result is used directly, so a failed load surfaces in Instantiate.
            Res.IRes<GameObject> prefabRes = AppCore.Res.Load<GameObject>(assestsName);
            GameObject           prefab    = prefabRes.Result;
            return GameObject.Instantiate(prefab, parent);
        }

        /// <summary>
        /// 获取精灵图片
        /// </summary>
        /// <param name="rtValue"></param>
        /// <param name="renderCam"></param>
        /// <returns></returns>
        public Texture2D TakePhoto(RenderTexture rtValue, Camera renderCam)
        {
            // The camera renders into this texture only during the call; its target is cleared
            // before returning. The caller owns the RenderTexture.
            renderCam.targetTexture = rtValue; // 将摄像机渲染的内容，放到创建的临时图片上  
            // Render is called explicitly so the texture is filled now rather than at the camera's
            // next frame.
            renderCam.Render(); // 强制渲染   
            // ReadPixels reads from RenderTexture.active, so this must be set before reading.
            RenderTexture.active = rtValue; // 设置激活的图片是我们创建的图片
            // 创建一张2D贴图  
            Texture2D targetTexture = new Texture2D(rtValue.width, rtValue.height, TextureFormat.RGBA32, false);
            // 从激活的图片上相对坐标(0,0)开始读取图片上所有的像素信息  
            targetTexture.ReadPixels(new Rect(0, 0, rtValue.width, rtValue.height), 0, 0);
            //保存像素信息(量大，毕竟不是很好的操作，建议找PS之类的修改图片)
            targetTexture.Apply();
            // Both resets are needed: otherwise later ReadPixels calls would keep reading this
            // texture, and the camera would keep drawing into a texture that is back in the pool.
            RenderTexture.active = null; // 让刚创建的图片不再被默认激活
            renderCam.targetTexture = null;
            return targetTexture;
        }

        /// <summary>
        /// 获得当前词拼音
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public string GetCurrentWordPinYin(string word)
        {
            // Throws if the table has no entry for word, since Pinyin is read from the result
            // directly.
            return _tableDataProxy.GetWordData(word).Pinyin;
        }


        /// <summary>
        /// Plain stored value; nothing in this class reads or changes it.
        /// </summary>
        public int StreakOfCorrectAnswers
        {
            get => _streakOfCorrectAnswers;
            set => _streakOfCorrectAnswers = value;
        }
        private int _streakOfCorrectAnswers;//连续做对次数

        /// <summary>
        /// 获取救精灵类型(暂时设定順序:听音辨字,看图填词,象形字,听音填词)
        /// </summary>
        private void GetRecoverSpriteTypes()
        {
            // Example with words A, B and C: targetCount is 6 and _questionWords becomes A, A, B,
            // B, C, C.
            int targetCount = LevelWords.Length * 2;
            _targetCount = targetCount;
            _questionWords = new string[targetCount];
            // The shuffle runs before the pairing, which then reads LevelWords.
            App.Main.ListExtension.OutOfOrder(LevelWords);
            for (int i = 0; i < LevelWords.Length; i++)
            {
                _questionWords[i * 2] = LevelWords[i];
                _questionWords[i * 2 + 1] = LevelWords[i];
            }
            // Slots not filled from the cycle below keep the enum default 听音辨字.
            AnswerQuestionTypes = new AnswerQuestionType[targetCount];
            // The cycle holds two rounds of four types. With three words, the first 6 entries are
            // used, so A gets 听音辨字 and 看图填词, B gets 象形字 and 听音填词, and C gets 听音辨字 and 看图填词.
            List<AnswerQuestionType> tempTypes = new List<AnswerQuestionType>()
            {
                AnswerQuestionType.听音辨字,
                AnswerQuestionType.看图填词,
                AnswerQuestionType.象形字,
                AnswerQuestionType.听音填词,
                AnswerQuestionType.听音辨字,
                AnswerQuestionType.看图填词,
                AnswerQuestionType.象形字,
                AnswerQuestionType.听音填词
            };
            // Takes the first _targetCount entries of the cycle.
            var tempTypesArray = tempTypes.SubArray(0, _targetCount);
            for (int i = 0; i < tempTypesArray.Count; i++)
            {
                AnswerQuestionTypes[i] = tempTypesArray[i];
            }
            // Replacements run after the types are assigned, so they see the final word in every
            // slot.
            CheckQuestions();
        }

        /// <summary>
        /// 进行题型检查
        /// </summary>
        private void CheckQuestions()
        {
              //这里进行一次筛选替换
              //(a)看图填词词语对应不到课程插图的,替换为听音填词; 
            for (int i = 0; i < _questionWords.Length; i++)
              {
                  // The lesson id is looked up for every slot, not only 看图填词 slots, so each
                  // question word needs a WordLibrary entry.
                  int lessonId = GetWordToLessonID(_questionWords[i]);
                  // 不具备看图填词的情况替换
                  if (!HasImage(lessonId) && AnswerQuestionTypes[i] == AnswerQuestionType.看图填词)
                  {
                      Log.Warning($"{_questionWords[i]}字不存在看图填词图片,题型替换为听音填词");
                      AnswerQuestionTypes[i] = AnswerQuestionType.听音填词;
                  }
              }
            //(b)象形字不存在对应图片的,替换为听音辨字
            for (int i = 0; i < _questionWords.Length; i++)
            {
                // This pass cannot conflict with the first, which only produces 听音填词, so the order
                // of the two passes does not change the result.
                if (AnswerQuestionTypes[i] == AnswerQuestionType.象形字 && !IsPictogram(_questionWords[i]))
                {
                    Log.Warning($"{_questionWords[i]}字不存在象形字图片,题型替换为听音辨字");
                    AnswerQuestionTypes[i] = AnswerQuestionType.听音辨字;
                }
            }
        }

        /// <summary>
        /// 根据词名称获得对应主课课程
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        private int GetWordToLessonID(string word)
        {
            // The word itself is the table key; the lesson comes from the word's own entry, not
            // from the current lesson.
            Hotfix.ChineseCharacter.Table.WordLibrary wordLibrary = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.WordLibrary>(word);
            return wordLibrary.Lesson;
        }

        /// <summary>
        /// 检查是否具有对应课程具有看图填词题型的图片
        /// </summary>
        /// <param name="lessonId"></param>
        /// <returns></returns>
        private bool HasImage(int lessonId)
        {
            LearnType learnType = _configProxy.GetLearnType(lessonId);
            // True only when GameProxy reports a feedback prop for the lesson and the lesson's
            // learn type is not 拼图.
            return AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsLessonWithFeedbackProp(lessonId) && learnType != LearnType.拼图;
        }

        /// <summary>
        /// 检查是否具有对应文字具有象形字题型的图片
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        private bool IsPictogram(string word)
        {
            // Reads the word's pictogram flag from TableDataProxy.
            return _tableDataProxy.GetisXiangXing(word);
        }

        /// <summary>
        /// 获得当前题型
        /// </summary>
        /// <returns></returns>
        public AnswerQuestionType GetCurrentQuestionType()
        {
            // Past the end, for example after AddCurrentCount reaches _targetCount, the last type
            // is returned. An empty array makes the index -1 and throws.
            if (_currentCount <= AnswerQuestionTypes.Length - 1)
            {
                return AnswerQuestionTypes[_currentCount];
            }
            else
            {
                return AnswerQuestionTypes[AnswerQuestionTypes.Length - 1];
            }
        }

        /// <summary>
        /// 获得当前词
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetCurrentWord(int index = -1)
        {
            // -1 means "use the current slot"; any other negative index throws.
            if (index == -1)
            {
                index = _currentCount;
            }
            // Example with 6 slots: index 6, the value AddCurrentCount stops at, returns null,
            // which marks the end of the questions.
            if (index > _questionWords.Length - 1)
            {
                return null;
            }
            return _questionWords[index];
        }

        /// <summary>
        /// Fills three caches for the lesson words: the single-character clip, the chosen term for
        /// each word, and the clip for "term 的 word". The caches are recreated on every call, so
        /// earlier clips are dropped.
        /// </summary>
        public async UniTask LoadWordAudioClip()
        {
            _wordClipsDictionary = new Dictionary<string, AudioClip>();
            _termCombineClipsDictionary = new Dictionary<string, AudioClip>();
            _wordTermClipsDict = new Dictionary<string, string>();
            foreach (var word in LevelWords)
            {
                // 检查是否已经加载过该词汇音频
                if (!_wordClipsDictionary.ContainsKey(word))
                {
                    // Cancellation is returned instead of thrown, so a cancelled load stores a
                    // null clip, which the play methods skip.
                    var (_, character) = await _resourceUtilityProxy.LoadWordAudio(word).SuppressCancellationThrow();
                    // Checked after every await so loading stops once the proxy is destroyed,
                    // leaving the caches partly filled.
                    if (Destroyed)
                    {
                        break;
                    }

                    _wordClipsDictionary.Add(word, character);
                }
                string randomTerm = GetRandomTerm(word);
                // TryAdd keeps the first term chosen for a word that appears twice, and
                // GetTermCombineAudioClip looks clips up by that stored term.
                _wordTermClipsDict.TryAdd(word, randomTerm);
                // Example: term T for word W gives the key "T的W".
                string key = $"{randomTerm}的{word}";
                // 尝试加载词语音频
                if (_termCombineClipsDictionary.ContainsKey(key))
                {
                    continue;
                }
                var (_, termCombine) = await _resourceUtilityProxy.LoadWordCombineTermAudio(word, randomTerm).SuppressCancellationThrow();
                if (Destroyed)
                {
                    break;
                }
                _termCombineClipsDictionary.Add(key, termCombine);
            }
        }

        public AudioClip GetWordAudioClip(string word)
        {
            // Returns null for a word that was not loaded. It throws if LoadWordAudioClip() has
            // never run, because the dictionary is still null.
            return _wordClipsDictionary.TryGetValue(word, out AudioClip audioClip) ? audioClip : null;
        }

        public AudioClip GetTermCombineAudioClip(string word)
        {
            // Uses the stored term rather than drawing a new one, so the key matches the one built
            // during loading.
            string randomTerm = GetTerm(word);
            // 加载词语
            return _termCombineClipsDictionary.TryGetValue($"{randomTerm}的{word}", out AudioClip audioClip) ? audioClip : null;
        }

        public void PlayWordAudio(string word)
        {
            AudioClip audioClip = GetWordAudioClip(word);
            // A missing or failed clip plays nothing and raises no error.
            if (audioClip == null)
            {
                return;
            }
            // 播放字
            Audio.Voice.Play(audioClip.name, audioClip);
        }

        public void PlayTermCombineAudio(string word)
        {
            // Looks up the "term 的 word" clip for the word's stored term; nothing plays if it is
            // missing.
            AudioClip audioClip = GetTermCombineAudioClip(word);
            if (audioClip == null)
            {
                return;
            }
            // 播放词语
            Audio.Voice.Play(audioClip.name, audioClip);
        }
        
        /// <summary>
        /// 随机获得一个词，错误词可能性低，优先较长的词(字数大于2)
        /// </summary>
        /// <param name="word">单字</param>
        /// <returns>随机词</returns>
        private string GetRandomTerm(string word)
        {
            // Throws when the word has no table entry; an empty Terms list makes words[0] below
            // throw.
            List<string> words = new List<string>(GetWordData(word).Terms);
            string[] terms;
            // Only the first two terms are ever considered, shuffled so either one can come first.
            if (words.Count >= 2)
            {
                // 随机取两个
                terms = new string[] { words[0], words[1] };
                terms.OutOfOrder();
            }
            else
            {
                // 只有一个，直接返回
                terms = new string[] { words[0] };
            }

            string randomTerm = terms[0];
            // 只考虑大几率词
            if (randomTerm.Length > 2)
            {
                // The term of at most two characters is preferred. For example, with terms "ABC"
                // and "DE", "DE" is returned; if both are longer, the last one visited after the
                // reshuffle is returned.
                terms.OutOfOrder();
                foreach (var term in terms)
                {
                    randomTerm = term;
                    if (randomTerm.Length <= 2)
                    {
                        return randomTerm;
                    }
                }
            }
            
            return randomTerm;
        }
        
        /// <summary>
        /// Returns null until LoadWordAudioClip() has stored a term for word.
        /// </summary>
        public string GetTerm(string word)
        {
            return _wordTermClipsDict.TryGetValue(word, out string term) ? term : null;
        }

        /// <summary>
        /// Delegates the term's pinyin lookup to TableDataProxy.
        /// </summary>
        public string[] GetTermPinyins(string word, string term)
        {
            return _tableDataProxy.GetTermPinyins(word, term);
        }

        /// <summary>
        /// 获取决定于词义的词
        /// </summary>
        /// <param name="word">单字</param>
        /// <param name="term">词⻚面显示的词语</param>
        /// <returns></returns>
        public async UniTask<Sprite> GetTermSprite(string word, string term)
        {
            // The atlas name comes from the first character's code as four uppercase hex digits,
            // then lowercased: a character with code 0x4E00 gives "z_0x4e00_addition".
            string atlasName = $"z_0x{(int)word[0]:X4}_addition".ToLower();
            await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog(atlasName, ProjectID.CharacterLearning).SuppressCancellationThrow();
            // The segment catalog must be loaded first so the sprite path inside it can be
            // resolved.
            var (isCanceled, sprite) = await AppCore.Res.LoadAsync<Sprite>($"{atlasName}.seg/normal/ui/{term}.png", Token).AsUniTask(true).SuppressCancellationThrow();
            // On cancellation or a failed load, a new 1x1 texture is wrapped into a sprite with a
            // centred pivot, so callers always get a non-null Sprite.
            if (sprite is not null && sprite.IsLoaded && !isCanceled)
            {
                return sprite.Result;
            }
            Texture2D defaultTexture = new Texture2D(1, 1);
            return Sprite.Create(defaultTexture, new Rect(0, 0, defaultTexture.width, defaultTexture.height),
                new Vector2(0.5f, 0.5f));
        }
        
        public Hotfix.ChineseCharacter.Table.WordLibrary GetWordData(string word)
        {
            return _tableDataProxy.GetWordData(word);
        }

        /// <summary>
        /// Two slots per lesson word, or 0 when the question list was not built.
        /// </summary>
        public int GetTargetCount()
        {
            return _targetCount;
        }

        /// <summary>
        /// Capping at _targetCount instead of wrapping keeps GetCurrentWord returning null at the
        /// end.
        /// </summary>
        public void AddCurrentCount()
        {
            _currentCount++;
            if (_currentCount > _targetCount)
            {
                _currentCount = _targetCount;
            }
        }
        
        /// <summary>
        /// Returns the internal array itself, so changes made by the caller affect GetCurrentWord.
        /// </summary>
        public string[] GetQuestionWords()
        {
            return _questionWords;
        }

        /// <summary>
        /// Sends the per-question enter event with the type's member name and CurrentLessonID.
        /// </summary>
        public void RecoverSpriteMainReviewEnter(AnswerQuestionType answerQuestionType)
        {
            _sharjahEventProxy.SendMainreviewEnter(CurrentLessonID, SharjahEventProxy.LevelType.课程, answerQuestionType.ToString());
        }

        /// <summary>
        /// 神策埋点 - 完成某一小课
        /// </summary>
        /// <param name="answerQuestionType"> 题型选项(字音辨析,看图填词,象形字)</param>
        public void RecoverSpriteMainReviewOver(AnswerQuestionType answerQuestionType)
        {
            // Reports true only if the first answer to this question was right; a wrong first
            // answer (2) or no answer (0) reports false. The state is then reset.
            _sharjahEventProxy.SendMainreviewOver(CurrentLessonID, SharjahEventProxy.LevelType.课程, _isFirstAnswerRight == 1 ? true : false, answerQuestionType.ToString());
            _isFirstAnswerRight = 0;
        }

        public void SetQuestionAnswerState(bool right)
        {
            // Later answers to the same question are ignored until RecoverSpriteMainReviewOver
            // resets the state.
            if (_isFirstAnswerRight != 0)
                return;
            if (right)
                _isFirstAnswerRight = 1;
            else
                _isFirstAnswerRight = 2;
        }

        /// <summary>
        /// Stores the type that RecoverSpriteAnswerData will report.
        /// </summary>
        public void SetCurrentQuest(AnswerQuestionType quest)
        {
            _currentQuest = quest;
        }

        /// <summary>
        /// 救精灵--巩固课神策
        /// </summary>
        public void RecoverSpriteAnswerData(AnswerResultType type)
        {
            // When lesson words share a pinyin, no answer analytics are recorded at all.
            if (isHasSamePinYin)
                return;
            SetQuestionAnswerState(type == AnswerResultType.答对);
            // A wrong answer only records state. The report is sent on the first correct answer,
            // so wrong then right sends false for that question.
            switch (type)
            {
                case AnswerResultType.答对:
                    RecoverSpriteMainReviewOver(_currentQuest);
                    break;
            }
        }
    }
}
