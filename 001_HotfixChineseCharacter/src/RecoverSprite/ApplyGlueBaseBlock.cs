/*
 * Runs the glue-applying round of the sprite-recovery game as a mediator block. A START_APPLY_GLUE
 * notice starts Init, which picks the round words, loads the carpet, shadow and capture prefabs,
 * renders every word into textures and builds two paper sprites. An intro coroutine then calls
 * Start to set up the first question. Each question shows the word on the front paper sprite and
 * three glue options, one of them right. CheckOption judges a pick, and AddCount swaps the two
 * paper sprites until _targetCount rounds are done. Finish then hands over to MergePaperBlock,
 * while the guidance timer, loop voice and TV-remote bindings run alongside.
 */
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.RecoverSprite
{

    /// <summary>
    /// Base for the glue-step blocks: LoadInfo, Guidance and the drag handlers are empty hooks
    /// here. Nothing in this class assigns _thisTf, _glueTf, _glueHintTf or _glueCollider, yet
    /// Init, LoadSprite and the guidance code read them, so they must be set before LoadSprite
    /// runs, for example in an override of LoadInfo, which Init calls first.
    /// </summary>
    public class ApplyGlueBaseBlock : BlockMediator
    {
        public const string NAME = "ApplyGlueBaseBlock";

        /// <summary>
        /// Owner key for the intro coroutine registered in Init; created in OnRegistered and
        /// disposed in OnRemove.
        /// </summary>
        private ISObject _refObj;
        protected  RecoverSpriteSceneView _view;
        protected Transform[] _paperSpriteTfs;              // 纸片Transform
        protected Material[] _paperSpriteMats;          // 整片贴图材质
        protected Material[] _paperSpriteWordMats;      // 字体贴图材质

        protected Material[] _glueWordMats;             // 上胶区字体材质
        protected Texture2D[] _paperSpriteWordTextures; // 字体Texture
        protected Texture2D[] _glueWordTextures;
        /// <summary>
        /// Which of the two paper sprites (0 or 1) is in front; PaperSpriteMove flips it every
        /// round.
        /// </summary>
        protected int _currentSpriteIndex;             // 当前显示的是第几个精灵索引

        /// <summary>
        /// Copied from the proxy's GlueType; values 0, 1 and 2 choose the capture offsets, sprite
        /// poses and TV screen offsets below.
        /// </summary>
        protected int _typeIndex;
        protected string[] _allWords; // 当前环节全部的字
        /// <summary>
        /// One question word per round, read with _count as the index.
        /// </summary>
        protected string[] _levelWords;
        protected int _targetCount;
        /// <summary>
        /// Zero-based number of rounds finished so far; AddCount compares it with _targetCount.
        /// </summary>
        protected int _count; // 第几次完成。

        protected GameObject _parentObj;
        /// <summary>
        /// _glueTf, _glueHintTf, _glueCollider and _glueAnimator are parallel arrays indexed by
        /// option slot 0 to 2; GetHintObj depends on that pairing.
        /// </summary>
        protected Transform[] _glueTf; // 胶水位置点
        protected Transform[] _glueHintTf; // 胶水位置点
        protected BoxCollider[] _glueCollider;
        protected Animator[] _glueAnimator;
        protected Transform _thisTf;
        protected Transform _carpetTf;
        protected Camera _mainCamera;
        /// <summary>
        /// Slot (0, 1 or 2) that holds the right word this round, picked at random in
        /// SetGlueWordTexture.
        /// </summary>
        protected int _rightOptionIndex;
        /// <summary>
        /// Stays negative infinity until Init stores the first hint's rest rotation; StopShakeGuide
        /// writes this value back to every hint.
        /// </summary>
        private Vector3 _orignRotate = Vector3.negativeInfinity;

        protected bool _isAllColliderClose;

        /// <summary>
        /// Used as the second wrong option when the words alone cannot fill three slots.
        /// </summary>
        protected string _alternativesWord;
        protected Texture2D _alternativesPaperSpriteWordTexture;
        protected Texture2D _alternativesGlueWordTexture;
        protected RecoverSpriteProxy _recoverSpriteProxy;
        /// <summary>
        /// Set while a DoHint wiggle runs, so overlapping hints play the glue sound only once.
        /// </summary>
        protected bool _isPlayHintSound;
        protected Tween _hintTween;
        private Tween _loopGuideVoiceTween;
        private Tween _guidanceTween;
        /// <summary>
        /// Added to the carpet on first need by BindTVButton and reused after that.
        /// </summary>
        RemoteControlItemConfig _tvConfig;

        public ApplyGlueBaseBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Registers no proxies or commands of its own; it uses the proxies already in the facade.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Besides the start notice, it listens for a plain test string that swaps the sprite
        /// texture through CheatSetMat.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> lists = new List<string>();
            lists.Add(RecoverSpriteCmds.START_APPLY_GLUE);
            lists.Add("recoverspritecmds_test");
            return lists;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case RecoverSpriteCmds.START_APPLY_GLUE:
                    Init();
                    break;
                case "recoverspritecmds_test":
                    // The test notice must carry the sprite id as a string in its first argument.
                    CheatSetMat((string)args[0]);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // The view is null if ViewComponent is not a RecoverSpriteSceneView.
            _view = ViewComponent as RecoverSpriteSceneView;
            _refObj = new SObjectInternal();
        }

        /// <summary>
        /// Destroying the root object also removes the carpet, capture and paper-sprite instances,
        /// which were all created under it.
        /// </summary>
        public override void OnRemove()
        {
            if (_parentObj != null)
            {
                GameObject.Destroy(_parentObj);
            }
            ((IDisposable)_refObj)?.Dispose();
        }

        /// <summary>
        /// async void, so exceptions are not passed back to the caller. The order matters:
        /// _targetCount is set before GetWord sizes the word list, GetWord runs before the textures
        /// are captured from _allWords, and LoadInfo runs before LoadSprite reads _thisTf.
        /// </summary>
        protected virtual async void Init()
        {
            XPI.Log.Info("当前环节： 上胶水");
            _recoverSpriteProxy = AppCore.Facade.GetProxy<RecoverSpriteProxy>(nameof(RecoverSpriteProxy));
            // Uses a fixed scene path; if the object is missing, the GetComponent call throws.
            _mainCamera = GameObject.Find("场景加载/相机/Main Camera").GetComponent<Camera>();
            // The prop camera is taken as the main camera's first child.
            _recoverSpriteProxy.PropCamera = _mainCamera.transform.GetChild(0).GetComponent<Camera>();// 道具Camera
            if (!_recoverSpriteProxy.isHasSamePinYin)
            {
                _targetCount = _recoverSpriteProxy.GetTargetCount();
            }
            else
            {
                // With shared pinyin the round count is fixed at 4 rather than read from the
                // proxy.
                _targetCount = 4;
            }
            _typeIndex = _recoverSpriteProxy.GlueType;
            _parentObj = new GameObject();
            _parentObj.name = "上胶水";
            _carpetTf = LoadPrefab("recoversprite.seg/prefab/carpet.prefab", _parentObj.transform).transform;
            GetWord();

            LoadInfo();
            await LoadShdowCameraRT();
            await LoadSprite();
            await AppCore.UI.ShowAsync(UIs.WndGuide);
            await _recoverSpriteProxy.LoadWordAudioClip();
            // Captured only after every load, so hint shakes that start later are reset to this
            // pose.
            _orignRotate = _glueHintTf[0].localEulerAngles;
            ILRSTunnel.CurrentScene.Coroutine.Add(_refObj, StartAnimation());
        }

        /// <summary>
        /// Turns the shadow root off while its camera's target texture is swapped, then turns it
        /// back on whether or not the render texture loaded.
        /// </summary>
        async UniTask LoadShdowCameraRT()
        {
            GameObject shadowObj = GameObject.Find("[实时相机投影]");
            Camera shadowCamera = GameObject.Find("[实时相机投影]/Shadow/Shadow Camera").GetComponent<Camera>();

            shadowObj.SetActive(false);
            var shadowCameraRT = await AppCore.Res.LoadAsync<RenderTexture>("recoversprite.seg/texture/影子.rendertexture", Token);
            if (shadowCameraRT.IsLoaded)
            {
                shadowCamera.targetTexture = shadowCameraRT.Result;
                shadowCamera.enabled = true;
            }
            shadowObj.SetActive(true);
        }

        /// <summary>
        /// The capture prefab's child 0 is the sprite holder (its own child 0 is the default word),
        /// child 1 is the text mesh and child 2 is the capture camera. When the proxy already has a
        /// sprite, it is moved under the holder in place of the default word. At the end the prefab
        /// and sprite are hidden and the sprite is moved under _thisTf's grandparent.
        /// </summary>
        async UniTask LoadSprite()
        {
            // 先加载楷书图片。保存在 spritetexture
            // 保持节点后，再找路径 父节点。
            await _recoverSpriteProxy.GetSpriteModel();
            var spriteStateTf = LoadPrefab("recoversprite.seg/prefab/createspriteandwordtexture.prefab", _parentObj.transform).transform;
            Transform spriteTempTf = spriteStateTf.GetChild(0);
            var wordTf = spriteTempTf.GetChild(0);

            if (_recoverSpriteProxy.SpriteTf != null)
            {
                wordTf.gameObject.SetActive(false);
                _recoverSpriteProxy.SetSpriteParent(spriteTempTf);
            }

            TextMeshPro wordTMP = spriteStateTf.GetChild(1).GetComponent<TextMeshPro>();
            var takephotoCamera = spriteStateTf.GetChild(2).GetComponent<Camera>(); // 就是镜头1

            // Word textures are captured before the sprite holder is switched on; LoadPaperSprite
            // then runs with it active.
            LoadWordTexture(takephotoCamera, wordTMP);

            spriteTempTf.gameObject.SetActive(true);
            LoadPaperSprite(takephotoCamera);
            spriteStateTf.gameObject.SetActive(false);
            _recoverSpriteProxy.SpriteTf.gameObject.SetActive(false);
            _recoverSpriteProxy.SetSpriteParent(_thisTf.parent.parent);

        }

        /// <summary>
        /// Empty hook that Init calls after the words are chosen and before any textures are
        /// loaded.
        /// </summary>
        protected virtual void LoadInfo()
        {

        }

        /// <summary>
        /// Slides the carpet to local z -4 over 0.5 s. Only when that finishes does it remove this
        /// block, register MergePaperBlock into the proxy and send START_MERGE_PAPER. SetLink ties
        /// the tween to the root object, so destroying that root stops the handover.
        /// </summary>
        protected virtual void Finish()
        {
            UnbindTVButton();
            _carpetTf.DOLocalMoveZ(-4, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                XPI.Log.Info("结束上胶");
                RemoveBlockSelf();
                _recoverSpriteProxy.MergeBlock = RegisterBlock<MergePaperBlock>(_view);
                SendNotification(RecoverSpriteCmds.START_MERGE_PAPER);
            }).SetLink(_parentObj);
        }

        /// <summary>
        /// Paints the current round's word onto the word material of the sprite at
        /// _currentSpriteIndex. PaperSpriteMove flips the index before calling this, so there it
        /// paints the incoming sprite.
        /// </summary>
        protected void SetPaperSpriteWordTexture()
        {
            int wordIndex = GetWordIndex(_levelWords[_count]);
            _paperSpriteWordMats[_currentSpriteIndex].SetTexture("_MainTex", _paperSpriteWordTextures[wordIndex]);
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so the right slot is 0, 1 or 2.
        /// The other two slots take the wrong words in GetErrorWordIndex order. Example: words A B
        /// C D, current C, right slot 1 gives errors [0, 1], so slot 0 shows A and slot 2 shows B.
        /// With only A and B, current A gives [1, -1], so one slot shows B and the other the
        /// alternative texture.
        /// </summary>
        protected virtual void SetGlueWordTexture()
        {
            int[] errorWordIndex = GetErrorWordIndex(_levelWords[_count]);
            // Counts all words of the step, not the round list, because the distractors are drawn
            // from _allWords.
            int _allWordsCount = _allWords.Length;
            _rightOptionIndex = UnityEngine.Random.Range(0, 3);
            int wordIndex = GetWordIndex(_levelWords[_count]);
            _glueWordMats[_rightOptionIndex].SetTexture("_MainTex", _glueWordTextures[wordIndex]);
            switch (_rightOptionIndex)
            {
                case 0:
                    if (_allWordsCount > 2)
                    {
                        _glueWordMats[1].SetTexture("_MainTex", _glueWordTextures[errorWordIndex[0]]);
                        _glueWordMats[2].SetTexture("_MainTex", _glueWordTextures[errorWordIndex[1]]);
                    }
                    else
                    {
                        _glueWordMats[1].SetTexture("_MainTex", _glueWordTextures[errorWordIndex[0]]);
                        _glueWordMats[2].SetTexture("_MainTex", _alternativesGlueWordTexture);
                    }
                    break;
                case 1:
                    if (_allWordsCount > 2)
                    {
                        _glueWordMats[0].SetTexture("_MainTex", _glueWordTextures[errorWordIndex[0]]);
                        _glueWordMats[2].SetTexture("_MainTex", _glueWordTextures[errorWordIndex[1]]);
                    }
                    else
                    {
                        _glueWordMats[0].SetTexture("_MainTex", _glueWordTextures[errorWordIndex[0]]);
                        _glueWordMats[2].SetTexture("_MainTex", _alternativesGlueWordTexture);
                    }
                    break;
                case 2:
                    if (_allWordsCount > 2)
                    {
                        _glueWordMats[1].SetTexture("_MainTex", _glueWordTextures[errorWordIndex[0]]);
                        _glueWordMats[0].SetTexture("_MainTex", _glueWordTextures[errorWordIndex[1]]);
                    }
                    else
                    {
                        _glueWordMats[1].SetTexture("_MainTex", _glueWordTextures[errorWordIndex[0]]);
                        _glueWordMats[0].SetTexture("_MainTex", _alternativesGlueWordTexture);
                    }
                    break;
            }
        }

        // 获取错误的字
        protected int[] GetErrorWordIndex(string currentWord)
        {
            int[] targetIndex = new int[2];
            if (_allWords.Length < 3)
            {
                for (int i = 0; i < _allWords.Length; i++)
                {
                    if (currentWord != _allWords[i])
                    {
                        targetIndex[0] = i;
                        break;
                    }
                }
                targetIndex[1] = -1;
            }
            else
            {
                int count = 0;
                for (int i = 0; i < _allWords.Length; i++)
                {
                    if (currentWord != _allWords[i])
                    {
                        targetIndex[count] = i;
                        count++;
                        if (count >= 2)
                        {
                            break;
                        }
                    }
                }
            }
            return targetIndex;
        }

        /// <summary>
        /// Linear search that returns the first matching index, or -1 if the word is absent. Both
        /// texture arrays follow _allWords order, so this index selects a word's texture.
        /// </summary>
        protected int GetWordIndex(string word)
        {
            for (int i = 0; i < _allWords.Length; i++)
            {
                if (_allWords[i] == word)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Needs _targetCount to be set first. Without shared pinyin, the proxy supplies the
        /// question list and the array made on the next line is replaced at once. With shared
        /// pinyin, the list has max(word count, _targetCount) entries filled by cycling through the
        /// shuffled words. Example: 3 words and a target of 4 give w0 w1 w2 w0; 6 words give all
        /// six.
        /// </summary>
        void GetWord()
        {
            _allWords = _recoverSpriteProxy.LevelWords;
            if (!_recoverSpriteProxy.isHasSamePinYin)
            {
                // 是获取设置好的，3个
                _levelWords = new string[_recoverSpriteProxy.GetTargetCount()];
                _levelWords = _recoverSpriteProxy.GetQuestionWords();
            }
            else
            {
                // 获取，6个的，并且乱序，添加的全部问题中
                int currentCount = _allWords.Length;
                if (_allWords.Length > _targetCount)
                {
                    _levelWords = new string[_allWords.Length];
                }
                else
                {
                    _levelWords = new string[_targetCount];
                }
                _allWords.OutOfOrder();
                int index = 0;
                for (int i = 0; i < _levelWords.Length; i++)
                {
                    if (index >= currentCount)
                    {
                        index = 0;
                    }
                    _levelWords[i] = _allWords[index];
                    index++;
                }
            }
            _alternativesWord = _recoverSpriteProxy.AlternativesWord; // "替"
        }

        /// <summary>
        /// Renders each word, plus the alternative word, through the capture camera twice. The
        /// first pass makes 512x512 textures for the paper sprites, the second 128x128 textures for
        /// the glue slots, each array in _allWords order. Each temporary render texture is released
        /// after its pass. The text mesh is hidden again once its position and rotation are
        /// restored.
        /// </summary>
        protected void LoadWordTexture(Camera takePhotoCamera, TextMeshPro tmp)
        {
            tmp.gameObject.SetActive(true);
            // 贴图创建
            RenderTexture takePhotoCameraRT = RenderTexture.GetTemporary(512, 512, 24, RenderTextureFormat.Default);
            takePhotoCameraRT.wrapMode = TextureWrapMode.Repeat;
            takePhotoCameraRT.antiAliasing = 2;
            takePhotoCameraRT.filterMode = FilterMode.Bilinear;
            int wordCount = _allWords.Length;
            _paperSpriteWordTextures = new Texture2D[wordCount];
            for (int i = 0; i < wordCount; i++)
            {
                tmp.text = _allWords[i];
                _paperSpriteWordTextures[i] = _recoverSpriteProxy.TakePhoto(takePhotoCameraRT, takePhotoCamera);
            }
            tmp.text = _alternativesWord;
            _alternativesPaperSpriteWordTexture = _recoverSpriteProxy.TakePhoto(takePhotoCameraRT, takePhotoCamera);
            RenderTexture.ReleaseTemporary(takePhotoCameraRT);

            // 胶水贴图
            takePhotoCameraRT = RenderTexture.GetTemporary(128, 128, 24, RenderTextureFormat.Default);
            takePhotoCameraRT.filterMode = FilterMode.Bilinear;
            takePhotoCameraRT.wrapMode = TextureWrapMode.Repeat;
            takePhotoCameraRT.antiAliasing = 2;
            _glueWordTextures = new Texture2D[wordCount];
            Transform wordTmpTf = tmp.transform;

            Vector3 offsetPos = wordTmpTf.localPosition;
            Vector3 oldPos = wordTmpTf.localPosition;
            Vector3 oldEuler = wordTmpTf.localEulerAngles;

            // Glue captures move the text by type: type 0 moves it 2 further along local z, type 1
            // moves it 3, and type 2 turns it -90 degrees about z instead of moving it; both
            // values are restored after the loop.
            switch (_typeIndex)
            {
                case 0:
                    offsetPos.z += 2f;
                    wordTmpTf.localPosition = offsetPos;
                    break;
                case 1:
                    offsetPos.z += 3f;
                    wordTmpTf.localPosition = offsetPos;
                    break;
                case 2:
                    offsetPos = wordTmpTf.localEulerAngles;
                    offsetPos.z += -90f;
                    wordTmpTf.localEulerAngles = offsetPos;
                    break;
            }
            for (int i = 0; i < wordCount; i++)
            {
                tmp.text = _allWords[i];
                _glueWordTextures[i] = _recoverSpriteProxy.TakePhoto(takePhotoCameraRT, takePhotoCamera);
            }
            tmp.text = _alternativesWord;
            _alternativesGlueWordTexture = _recoverSpriteProxy.TakePhoto(takePhotoCameraRT, takePhotoCamera);
            RenderTexture.ReleaseTemporary(takePhotoCameraRT);
            wordTmpTf.localPosition = oldPos;
            wordTmpTf.localEulerAngles = oldEuler;
            tmp.gameObject.SetActive(false);
        }

        /// <summary>
        /// Builds the proxy's sprite texture if it is not yet set, then creates exactly two paper
        /// sprites that take turns as the front sheet. Reading renderer.material gives each sprite
        /// its own material instance, so changing _Dirty or the word on one sprite leaves the other
        /// alone.
        /// </summary>
        protected void LoadPaperSprite(Camera takePhotoCamera)
        {
            if (_recoverSpriteProxy.SpriteTexture == null)
            {
                _recoverSpriteProxy.SpriteTexture = _recoverSpriteProxy.GetSpriteTexture(_thisTf);
            }
            _currentSpriteIndex = 0;
            RenderTexture takePhotoCameraRT = RenderTexture.GetTemporary(512, 512, 24, RenderTextureFormat.Default);
            takePhotoCameraRT.wrapMode = TextureWrapMode.Repeat;
            takePhotoCameraRT.antiAliasing = 2;
            takePhotoCameraRT.filterMode = FilterMode.Bilinear;
            {
                // 两张楷书
                Transform parentSpriteTransform = null;
                _paperSpriteTfs = new Transform[2];
                _paperSpriteMats = new Material[2];
                _paperSpriteWordMats = new Material[2];
                Material tempMat = null;
                Vector3 spriteOffsetPos = Vector3.zero;
                // Both sprites start at local x 10, the same position PaperSpriteMove sends a
                // sheet back to after it slides out.
                spriteOffsetPos.x = 10;
                Vector3 spriteEuler = Vector3.zero;
                // Height, depth and tilt about x depend on the glue type; a type outside 0 to 2
                // leaves them at zero.
                switch (_typeIndex)
                {
                    case 0:
                        spriteOffsetPos.y = 2.38f;
                        spriteOffsetPos.z = 6.15f;
                        spriteEuler.x = 35;
                        break;
                    case 1:
                        spriteOffsetPos.y = 1.40f;
                        spriteOffsetPos.z = 4.48f;
                        spriteEuler.x = 70;
                        break;
                    case 2:
                        spriteOffsetPos.y = 1.4f;
                        spriteOffsetPos.z = 6.8f;
                        spriteEuler.x = 82;
                        break;
                }

                Vector3 spritePos = Vector3.zero;
                spritePos.z = -0.05f;

                for (int i = 0; i < 2; i++)
                {
                    parentSpriteTransform = LoadPrefab("recoversprite.seg/prefab/papersprite.prefab", _parentObj.transform).transform;
                    if (!_recoverSpriteProxy.isHasSamePinYin)
                    {
                        // Without shared pinyin, the prefab's word node is hidden.
                        parentSpriteTransform.Find("节点/精灵/字").gameObject.SetActive(false);
                    }

                    _paperSpriteTfs[i] = parentSpriteTransform;

                    parentSpriteTransform.localPosition = spriteOffsetPos;
                    parentSpriteTransform.localEulerAngles = spriteEuler;
                    // Child 0/0 holds the full-sheet material and its child holds the word
                    // material; the code relies on this nesting.
                    tempMat = parentSpriteTransform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material;
                    tempMat.SetTexture("_MainTex", _recoverSpriteProxy.SpriteTexture);
                    _paperSpriteMats[i] = tempMat;
                    tempMat = parentSpriteTransform.GetChild(0).GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material;
                    _paperSpriteWordMats[i] = tempMat;
                }
            }
            RenderTexture.ReleaseTemporary(takePhotoCameraRT);
        }


        /// <summary>
        /// Handles the test notice by loading a texture for the given id and putting it on both
        /// paper sheets, so LoadPaperSprite must have run first.
        /// </summary>
        async void CheatSetMat(string spriteID)
        {
            Texture spriteTexture = await _recoverSpriteProxy.CheatLoadPaperSprite(spriteID, _thisTf);
            for (int i = 0; i < _paperSpriteMats.Length; i++)
            {
                _paperSpriteMats[i].SetTexture("_MainTex", spriteTexture);
            }
        }

        /// <summary>
        /// Intro sequence. It loads the DiDa character, places it at the world position of the last
        /// child of the view's path and turns it through 180 degrees against the camera's pitch. It
        /// grows the character to scale 5, shows the imagine box with the sprite texture and plays
        /// the talk animation for the length of the voice clip. It then hides everything and calls
        /// Start, so the path needs at least one child.
        /// </summary>
        IEnumerator StartAnimation()
        {
            var diDaStateTF = _recoverSpriteProxy.LoadDiDa(_view.transform).transform;
            ChineseCharacterUtility.ChangeLayer(diDaStateTF, 12);
            diDaStateTF.localPosition = new Vector3(13, 1, 5);
            var diDaAni = diDaStateTF.GetChild(0).GetComponent<Animator>();

            var path = _view.Path.transform;
            int pathPointCount = path.childCount;
            Vector3[] pathPointPosition = new Vector3[pathPointCount];
            for (int i = 0; i < pathPointCount; i++)
            {
                pathPointPosition[i] = path.GetChild(i).position;
            }

            diDaStateTF.gameObject.SetActive(true);
            diDaStateTF.transform.position = pathPointPosition[pathPointPosition.Length - 1];
            float mainCameraRotateX = _mainCamera.transform.localEulerAngles.x;
            diDaStateTF.transform.localEulerAngles = new Vector3(-mainCameraRotateX, 180, 0);
            diDaStateTF.DOScale(Vector3.one * 5, 0.5f).SetLink(_thisTf.gameObject);
            yield return Coro.Wait(0.5f);
            diDaStateTF.GetChild(1).DOScale(0.5f, 0.2f).SetLink(_thisTf.gameObject);

            SendNotification(RecoverSpriteCmds.SHOW_IMAGINE_BOX, _recoverSpriteProxy.SpriteTexture);
            yield return Coro.Wait(0.3f);
            diDaAni.SetTrigger("Talk");
            yield return Coro.Wait(Audio.Voice.Play("recoversprite.seg/audio/voice/vgg02001.ogg", false).Length);
            SendNotification("recoverspritecmds_hide_imagine_box");
            diDaStateTF.gameObject.SetActive(false);
            // The first question is only set up after the intro finishes.
            Start();
        }


        /// <summary>
        /// Sets up the first question with the glue slots, the front sheet word and the move-in
        /// sound. The colliders start disabled; in this class they are turned back on only when a
        /// sheet finishes sliding out in PaperSpriteMove.
        /// </summary>
        protected virtual void Start()
        {
            if (_recoverSpriteProxy.isHasSamePinYin)
            {
                _recoverSpriteProxy.LoadWordAudioClip(_levelWords[_count]); // load level card word audio
            }
            SetGlueWordTexture();
            SetPaperSpriteWordTexture();
            ColliderSwitch(false);
            PlayMoveInSound();
        }

        /// <summary>
        /// Called once per finished round; _count goes up before anything else, so the next word is
        /// used. Example with _targetCount 4: after the fourth call _count is 4, so the front sheet
        /// only slides out and Finish runs. Otherwise the next word's audio is loaded, the guidance
        /// timer restarts and the sheets swap. The callback fires when the moving sheet arrives.
        /// </summary>
        protected virtual void AddCount(Action callback = null)
        {
            _count++;
            _recoverSpriteProxy.AddCurrentCount();
            if (_count < _targetCount)
            {
                if (_recoverSpriteProxy.isHasSamePinYin)
                {
                    _recoverSpriteProxy.LoadWordAudioClip(_levelWords[_count]); // load level card word audio
                }
                BeginGuidance();
                PaperSpriteMove(callback);
                GlueMove();
            }
            else
            {
                PaperSpriteMove(callback, true);
                Finish();
            }
        }

        /// <summary>
        /// Sets every glue collider on or off together and, on TV, adds or removes it as a
        /// remote-control button; _isAllColliderClose records which state was set last.
        /// </summary>
        protected virtual void ColliderSwitch(bool active)
        {
            for (int i = 0; i < _glueCollider.Length; i++)
            {
                var collider = _glueCollider[i];
                collider.enabled = active;
                if (active)
                {
                    BindTVButton(collider.gameObject);
                }
                else
                {
                    UnbindTVButton(collider.gameObject);
                }
            }
            _isAllColliderClose = !active;
        }

        /// <summary>
        /// Without shared pinyin, it shows the quest board with the proxy's current word; overrides
        /// can add the glue slots' own motion.
        /// </summary>
        protected virtual void GlueMove()
        {
            if (!_recoverSpriteProxy.isHasSamePinYin)
            {
                SendNotification(RecoverSpriteCmds.SHOW_QUEST_BOARD, _recoverSpriteProxy.GetCurrentWord());
            }
        }

        protected void PlayMoveInSound()
        {
            Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01005.ogg", false); // 翻页音效
        }

        protected void PlayMoveOutSound()
        {
            Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01006.ogg", false); // 翻页音效
        }

        /// <summary>
        /// Slides sheet a (the front one) out to x -10, and unless onlyOut is set, slides sheet b
        /// in to x 0 with the next word painted on it. Trace: with index 0, a is sheet 0, b is
        /// sheet 1 and the index becomes 1. When a has left, oldIndex is 0, so sheet 0 has _Dirty
        /// set to 1 at once, the colliders are enabled and the sheet jumps back to x 10 for reuse.
        /// </summary>
        private void PaperSpriteMove(Action callback, bool onlyOut = false)
        {
            Transform paperSpriteTf_a = null;
            Transform paperSpriteTf_b = null;
            if (_currentSpriteIndex == 0)
            {
                paperSpriteTf_a = _paperSpriteTfs[0];
                paperSpriteTf_b = _paperSpriteTfs[1];
                _currentSpriteIndex = 1;
            }
            else
            {
                paperSpriteTf_a = _paperSpriteTfs[1];
                paperSpriteTf_b = _paperSpriteTfs[0];
                _currentSpriteIndex = 0;
            }
            if (onlyOut)
            {
                paperSpriteTf_a.DOLocalMoveX(-10, 0.3f).OnComplete(() =>
                {
                    callback?.Invoke();
                }).SetLink(_parentObj);
            }
            else
            {
                SetPaperSpriteWordTexture();
                paperSpriteTf_b.DOLocalMoveX(0, 0.3f).OnComplete(() =>
                {
                    callback?.Invoke();
                }).SetLink(_parentObj);
                paperSpriteTf_a.DOLocalMoveX(-10, 0.3f).OnComplete(() =>
                {
                    int oldIndex = 0;
                    if (_currentSpriteIndex == 0)
                    {
                        oldIndex = 1;
                    }
                    ApplyGlue(oldIndex, 1f, 0);
                    ColliderSwitch(true);
                    paperSpriteTf_a.DOLocalMoveX(10, 0f).SetLink(_parentObj);
                }).SetLink(_parentObj);
            }
        }

        // 错误的答案
        protected virtual void ErrorOption(int optionIndex)
        {
            _recoverSpriteProxy.IsAllRight = false;
            _recoverSpriteProxy.StreakOfCorrectAnswers = 0;
            _recoverSpriteProxy.RecoverSpriteAnswerData(AnswerResultType.答错);
            AppCore.Facade.GetProxy<StorageLearningDataProxy>(nameof(StorageLearningDataProxy)).SetCourseWrongWord(_levelWords[_count]);
        }

        // 正确的答案
        protected virtual void RightOption(int optionIndex)
        {
            SendNotification(RecoverSpriteCmds.SHOW_FINISH_QUEST);
            SendNotification(RecoverSpriteCmds.HIDE_QUEST_BOARD);
            _recoverSpriteProxy.StreakOfCorrectAnswers += 1;
            _recoverSpriteProxy.RecoverSpriteAnswerData(AnswerResultType.答对);
        }

        // 检测指定位置是否为正确答案
        protected virtual void CheckOption(int optionIndex)
        {
            StopGuidance();
            _glueCollider[optionIndex].enabled = false;
            if (_rightOptionIndex == optionIndex)
            {
                if (!_recoverSpriteProxy.isHasSamePinYin)
                {
                    if (_recoverSpriteProxy.GetCurrentWord() != null)
                    {
                        _recoverSpriteProxy.PlayWordAudio(_recoverSpriteProxy.GetCurrentWord());
                    }
                }
                else
                {
                    Audio.Voice.Play(_recoverSpriteProxy.CharacterAudioClip.name, _recoverSpriteProxy.CharacterAudioClip);
                }
                RightOption(optionIndex);
                ColliderSwitch(false);
            }
            else
            {
                ErrorOption(optionIndex);
            }
        }


        /// <summary>
        /// Returns how long the caller should wait for the streak reward. At a streak that is a
        /// positive multiple of 3, the reward notice is sent after 0.8 s (0 s when isDelay is
        /// false). The streak is reset once it reaches 6 or more, checked when the notice fires.
        /// Example: streak 3 with delay returns 2 and keeps 3; streak 6 without delay returns 1.5
        /// and resets to 0.
        /// </summary>
        protected virtual float CheckNeedStreakOfCorrectAnswers(bool isDelay = true)
        {
            float needTime = 0;
            float delayTime = 0.8f;
            if (!isDelay)
            {
                delayTime = 0;
            }
            if (_recoverSpriteProxy.StreakOfCorrectAnswers > 0 && _recoverSpriteProxy.StreakOfCorrectAnswers % 3 == 0) // 检测是否触发3次正确颜值
            {
                needTime = 2f;
                DOTween.Sequence().AppendInterval(delayTime).AppendCallback(() =>
                {
                    AppCore.Facade.SendNotification(SettlementCmds.SHOW_CONTINUOUS_LIKES, _recoverSpriteProxy.StreakOfCorrectAnswers);
                    if (_recoverSpriteProxy.StreakOfCorrectAnswers >= 6)
                    {
                        _recoverSpriteProxy.StreakOfCorrectAnswers = 0;
                    }
                }).SetLink(_view.gameObject);
            }
            if (needTime > 0 && !isDelay)
            {
                needTime = 1.5f;
            }
            return needTime;
        }

        /// <summary>
        /// Wiggles tf about dir by +10, -20, +20 and -10 degrees, which adds to zero over 0.36 s.
        /// When it ends, it clears the sound flag, restarts the guidance timer and runs the
        /// callback. An existing playback entry for the glue sound is replayed rather than starting
        /// a new one.
        /// </summary>
        protected void DoHint(Transform tf, Vector3 dir, Action callback)
        {
            if (!_isPlayHintSound)
            {
                _isPlayHintSound = true;
                IAudioPlaybackInfo audioPlaybackInfo = Audio.Sound.GetInfo("_com/audio/sound/sfxcgty01010.ogg"); // 放胶水音效
                if (audioPlaybackInfo != null)
                {
                    audioPlaybackInfo.Play();
                }
                else
                {
                    Audio.Sound.Play("_com/audio/sound/sfxcgty01010.ogg");
                }
            }
            _hintTween = DOTween.Sequence().Append(tf.DOBlendableLocalRotateBy(dir * 10f, 0.06f).SetEase(Ease.Linear).SetLink(_parentObj)).
                                        Append(tf.DOBlendableLocalRotateBy(dir * -20f, 0.12f).SetEase(Ease.Linear).SetLink(_parentObj)).
                                        Append(tf.DOBlendableLocalRotateBy(dir * 20f, 0.12f).SetEase(Ease.Linear).SetLink(_parentObj)).
                                        Append(tf.DOBlendableLocalRotateBy(dir * -10f, 0.06f).SetEase(Ease.Linear).SetLink(_parentObj)).OnComplete(() =>
                                       {
                                           _isPlayHintSound = false;
                                           BeginGuidance();
                                           callback?.Invoke();
                                       }).SetLink(_parentObj);
        }

        /// <summary>
        /// Loads the asset synchronously through Result and instantiates a copy under the parent.
        /// </summary>
        protected GameObject LoadPrefab(string assestsName, Transform parent)
        {
            return GameObject.Instantiate(AppCore.Res.Load<GameObject>(assestsName).Result, parent);
        }

        /// <summary>
        /// Tweens the sheet material's _Dirty float to value; a zero duration sets it in one step,
        /// as PaperSpriteMove does.
        /// </summary>
        protected void ApplyGlue(int index, float value, float duration)
        {
            _paperSpriteMats[index].DOFloat(value, "_Dirty", duration).SetLink(_thisTf.gameObject);
        }

        /// <summary>
        /// Empty hook that the guidance timer calls once it runs out.
        /// </summary>
        protected virtual void Guidance()
        {

        }

        /// <summary>
        /// Does nothing on TV. Otherwise it cancels any running guidance and schedules Guidance
        /// after 0.3 s when imedeate is true, or after 5 s.
        /// </summary>
        protected virtual void BeginGuidance(bool imedeate = false)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }
            StopGuidance();
            float guidanceTime = imedeate ? 0.3f : 5;
            _guidanceTween = DOTween.Sequence().SetLink(_thisTf.gameObject).AppendInterval(guidanceTime).AppendCallback(Guidance);
        }

        /// <summary>
        /// Clears every form of guidance together: the loop voice, the guide UI, the pending timer
        /// and the hint shakes, whose rotation is reset.
        /// </summary>
        protected virtual void StopGuidance()
        {
            StopLoopVoice();
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
            _guidanceTween?.Kill();
            StopShakeGuide();
        }

        /// <summary>
        /// Shake axis by glue type: 0 uses up, 1 uses forward and anything else uses right.
        /// </summary>
        public void StartShakeAction()
        {
            Vector3 axis = Vector3.right;
            if (_recoverSpriteProxy.GlueType == 0)
            {
                axis = Vector3.up;
            }
            else if (_recoverSpriteProxy.GlueType == 1)
            {
                axis = Vector3.forward;
            }

            for (int i = 0; i < _glueHintTf.Length; i++)
            {
                if (_glueHintTf[i].transform != null)
                {
                    ShakeGuide(_glueHintTf[i].transform, axis);
                }
            }
        }

        /// <summary>
        /// The same net-zero wiggle as DoHint, but with no sound or callback, linked to the hint's
        /// GameObject.
        /// </summary>
        protected virtual void ShakeGuide(Transform tf, Vector3 dir)
        {
            DOTween.Sequence()
                   .Append(tf.DOBlendableLocalRotateBy(dir * 10, 0.06f).SetEase(Ease.Linear))
                   .Append(tf.DOBlendableLocalRotateBy(dir * -20, 0.12f).SetEase(Ease.Linear))
                   .Append(tf.DOBlendableLocalRotateBy(dir * 20, 0.12f).SetEase(Ease.Linear))
                   .Append(tf.DOBlendableLocalRotateBy(dir * -10, 0.06f).SetEase(Ease.Linear)).SetLink(tf.gameObject);
        }

        /// <summary>
        /// Kills tweens targeted at each hint's GameObject and writes back the rotation captured in
        /// Init, which comes from the first hint.
        /// </summary>
        protected virtual void StopShakeGuide()
        {
            for (int i = 0; i < _glueHintTf.Length; i++)
            {
                if (_glueHintTf[i] != null)
                {
                    DOTween.Kill(_glueHintTf[i].gameObject, false);
                    _glueHintTf[i].localEulerAngles = _orignRotate;
                }
            }
        }

        /// <summary>
        /// Plays key at once, then repeats the shake and the voice without end. The gap is interval
        /// plus the first play's clip length; for example, a 2 s clip with the default 5 repeats
        /// every 7 s. Starting a new loop kills the previous one.
        /// </summary>
        protected void PlayLoopVoice(string key, float interval = 5)
        {
            StopLoopVoice();
            StartShakeAction();
            interval += Audio.Voice.Play(key, false).Length;
            _loopGuideVoiceTween = DOTween.Sequence().SetLink(_thisTf.gameObject).AppendInterval(interval).AppendCallback(() =>
            {
                StartShakeAction();

                Audio.Voice.Play(key, false);
            }).SetLoops(-1);
        }

        void StopLoopVoice()
        {
            _loopGuideVoiceTween?.Kill();
        }

        /// <summary>
        /// Projects a world point through the main camera to the screen, then back through the UI
        /// camera at depth 1, giving a world position for UI elements over the scene object.
        /// </summary>
        protected Vector3 WordToUIPosition(Vector3 wordPos)
        {
            wordPos = _mainCamera.WorldToScreenPoint(wordPos);
            wordPos.z = 1;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }

        /// <summary>
        /// Any drag start cancels guidance; subclasses extend the drag hooks.
        /// </summary>
        protected virtual void OnDragDown(Babybus.Evo.Gestures.DragEvent3D dragEvent3D)
        {
            StopGuidance();
        }

        protected virtual void OnDrag(Babybus.Evo.Gestures.DragEvent3D dragEvent3D)
        {

        }

        protected virtual void OnDragUp(Babybus.Evo.Gestures.DragEvent3D dragEvent3D)
        {
        }

        /// <summary>
        /// Maps a glue collider's GameObject to the hint at the same index, or returns null if it
        /// is not one of the colliders.
        /// </summary>
        GameObject GetHintObj(GameObject obj)
        {
            for (int i = 0; i < _glueCollider.Length; i++)
            {
                if (obj == _glueCollider[i].gameObject)
                {
                    return _glueHintTf[i].gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// TV only. The first bind of an object adds a config entry with its hint as anchor and a
        /// vertical screen offset of -20 (types 0 and 2) or -35 (type 1), then sends the whole
        /// config again. isCanAdd is true when the object is already listed, so a repeat bind skips
        /// the entry and only re-adds the button, geometric navigation and wrap-around.
        /// </summary>
        protected virtual void BindTVButton(GameObject buttonObj)
        {
            if (!ChineseCharacterUtility.IsTV() || buttonObj == null)
            {
                return;
            }
            if (_tvConfig == null)
            {
                _tvConfig = _carpetTf.gameObject.AddComponent<RemoteControlItemConfig>();
            }
            bool isCanAdd = false;
            for (int i = 0; i < _tvConfig.configs.Count; i++)
            {
                if (_tvConfig.configs[i].item == buttonObj)
                {
                    isCanAdd = true;
                }
            }
            if (!isCanAdd)
            {
                Vector2 screenOffset = Vector2.zero;
                switch (_typeIndex)
                {
                    case 0:
                        screenOffset.y = -20;
                        break;
                    case 1:
                        screenOffset.y = -35;
                        break;
                    case 2:
                        screenOffset.y = -20;
                        break;
                }
                RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo
                {
                    item = buttonObj,
                    anchor = GetHintObj(buttonObj),
                    screenOffset = screenOffset
                };
                _tvConfig.configs.Add(info);
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName, _tvConfig);
            }
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, buttonObj);
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Geometry);
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_WRAP_AROUND, TVRemoteProxy.DefaultManifestName, 0, true);
        }

        /// <summary>
        /// 设置【玩家能够控制的物品】的默认配置
        /// </summary>
        protected virtual void SetDefaultButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, buttonObj);
            }
        }

        /// <summary>
        /// 禁用【玩家能够控制的物品】
        /// </summary>
        protected virtual void UnbindTVButton(GameObject buttonObj)
        {
            // Hides the remote cursor as well as removing the button.
            if (!ChineseCharacterUtility.IsTV() || buttonObj == null)
            {
                return;
            }
            RemoteControlManager.IsShowCursor = false;
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, buttonObj);
        }

        /// <summary>
        /// Removes every glue collider button and the item config, and hides the cursor. Finish and
        /// OnRemoved both call it, and the null checks let it run before the colliders exist; only
        /// the first collider's object is checked.
        /// </summary>
        protected virtual void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                if (_glueCollider != null)
                {
                    if (null != _glueCollider[0].gameObject)
                    {
                        for (int i = 0; i < _glueCollider.Length; i++)
                        {
                            UnbindTVButton(_glueCollider[i].gameObject);
                        }
                    }
                }
                RemoteControlManager.IsShowCursor = false;
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName);
            }
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            UnbindTVButton();
        }
    }
}
