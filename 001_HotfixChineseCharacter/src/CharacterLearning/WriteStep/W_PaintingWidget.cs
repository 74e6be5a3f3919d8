/*
 * Runs the painting variant of the character-writing step. Init loads a gift model, either a fixed
 * common model or a character-specific model with its card and term audio, and starts an intro in
 * which the DiDa sprite scales in, speaks and flies onto the write panel. Each PlayFeedback call
 * sends a pooled carrier with a trail effect from the stroke to the pen and raises
 * _curNeedPaintingCount. One painting coroutine then raises _completePaintingNum until the two
 * counts match, asking the model widget to paint each part. After the last stroke the main sprite
 * turns to the camera; PlayFinishFeedback then plays the card and voice ending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;
using XPI;
using static XPI.Aud;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 笔顺绘画部分
    /// </summary>
    public class W_PaintingWidget : WriteInteractionBaseWidget
    {
        #region private params
        /// <summary>
        /// Widget that paints the model part by part. Each new model load replaces it, disposing
        /// the old one first, and Skip stops and disposes it.
        /// </summary>
        private PaintingModelBaseWidget _currentModelBaseWidget;
        /// <summary>
        /// The body and pen animators receive the same bool as _spriteAnimator in
        /// SetSpriteAnimator, so all three play the same state together.
        /// </summary>
        private Animator _bodyAnimator;
        private Animator _penAnimator;
        /// <summary>
        /// Number of strokes whose trail has reached the pen. PaintingPart keeps painting until
        /// _completePaintingNum catches up with this value.
        /// </summary>
        private int _curNeedPaintingCount;
        private int _completePaintingNum;
        /// <summary>
        /// Becomes true only after the first stroke's turn animation has played. Until then, later
        /// strokes are only counted.
        /// </summary>
        private bool _isCanPainting;
        /// <summary>
        /// True while PaintingPart is looping. A stroke that arrives during the loop joins it
        /// directly instead of replaying the start-painting animation.
        /// </summary>
        private bool _isPainting;
        /// <summary>
        /// Filled only by GetGiftModel. If it is still null, EndShow logs an error and uses a 1.5
        /// second length instead.
        /// </summary>
        private AudioClip _termsAudioClip;
        private string _character;
        /// <summary>
        /// Gets one entry per PlayFeedback call. Init and Skip stop every entry and clear the list.
        /// </summary>
        private List<CoroutineID> _flyToAddJucieCor = new List<CoroutineID>();
        private CoroutineID _startGameCor;
        private CoroutineID _endCor;
        private CoroutineID _paintingCor;
        /// <summary>
        /// Pool of carrier objects. A carrier with no children is free, because FlyToPen strips its
        /// trail effect when the flight ends.
        /// </summary>
        private List<GameObject> _flyObjs = new List<GameObject>();
        /// <summary>
        /// Trail effects that GetOrInstanceTrailEF has just instantiated. FlyToPen removes them
        /// from this list when it parks them.
        /// </summary>
        private List<Transform> _useLiquidObjs = new List<Transform>();
        /// <summary>
        /// Parked, inactive trail effects. GetOrInstanceTrailEF takes these before it instantiates
        /// a new one.
        /// </summary>
        private List<Transform> _liquidObjs = new List<Transform>();
        private Transform _penTf;
        private GameObject _paintingEffect;
        /// <summary>
        /// Pose values for DiDaSprite, set in Init and reused by ScaleShowDida and Skip.
        /// </summary>
        private Vector3 _didaOriPos;
        private Vector3 _didaOriScale;
        private Vector3 _didaOriEulerAngle;
        /// <summary>
        /// Running index into the fixed model's paint parts. It is used only when IsFixedGift,
        /// where one stroke can advance several parts.
        /// </summary>
        private int _paintingIndex;
        #endregion

        public GameObject GameMgr { get; private set; }
        public GameObject PaintingTrailEffect { get; private set; }
        public GameObject DiDaSprite { get; private set; }
        public Animator DiDaSpriteAnimator { get; private set; }
        public GameObject ChangeBrushEffect { get; private set; }
        public GameObject ChangeEffect { get; private set; }

        /// <summary> 游戏资源包 /// </summary>
        public const string AB = "writestep_painting.seg/prefab/w_painting.prefab";

        /// <summary>
        /// Fetched from the facade by name on every access, not cached.
        /// </summary>
        private W_PaintingProxy PaintingProxy
        {
            get { return AppCore.Facade.GetProxy<W_PaintingProxy>("W_PaintingProxy"); }
        }

        protected W_PaintingWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Each lookup is relative to this widget's transform and runs after the base lookups. The
        /// DiDa animator is read from a fixed child path under DiDaSprite.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            GameMgr = BaseView.FindObject("GameMgr", this.transform);
            PaintingTrailEffect = BaseView.FindObject("GameMgr/画画拖尾特效", this.transform);
            DiDaSprite = BaseView.FindObject("GameMgr/小滴答", this.transform);
            DiDaSpriteAnimator = BaseView.FindObject("GameMgr/小滴答/太一_NOani_0", this.transform).GetComponent<Animator>();
            ChangeBrushEffect = BaseView.FindObject("GameMgr/变笔刷特效", this.transform);
            ChangeEffect = BaseView.FindObject("GameMgr/变身特效", this.transform);
        }

        protected override void SetGameParameter()
        {
            // The single name in _spriteNameList is also the key under which LoadSprites stores
            // the loaded prefab.
            _wType = WritingInteractionType.Painting;
            _spriteNameList = new List<string> {"多宝"};
        }

        /// <summary> 获取游戏音频资源 /// </summary>
        protected override List<string> GetAllAudioClip()
        {
            // The same clip as the opening key set in AddOpenAndEndingAudioKeys.
            List<string> list = new List<string> {"writestep_painting.seg/audio/voice/vxzty0702.ogg"};
            return list;
        }

        /// <summary> 添加开场白和结束语音key /// </summary>
        protected override void AddOpenAndEndingAudioKeys()
        {
            _openAudioKeys = new[] {"writestep_painting.seg/audio/voice/vxzty0702.ogg"}; 
            // On the fixed-gift path the ending key is null, and EndShow plays its own clip
            // instead of calling GetEndingKey. This method reads _character and IsFixedGift, and
            // Init sets both before awaiting base.Init.
            _endingAudioKeys = new []
            {
                PaintingProxy.IsFixedGift? null : WriteStepProxy.SentenceAudio(_character)
            };
        }

        public override async UniTask Init(int strokeCount, Action finish)
        {
            // _character and the fixed-gift flag are set before base.Init runs, so code that
            // base.Init reaches already sees the current character.
            _character = WriteStepProxy.CurCharacter;
            PaintingProxy.SetIsFixedCommonGift(_character);
            await base.Init(strokeCount, finish);
            // After the await, the widget may have been disposed or hidden. Returning here skips
            // all setup and the intro coroutine.
            if (IsDisposed || !gameObject.activeSelf) return;
            // The counters reset on every Init, so a reused widget starts counting strokes from
            // zero.
            _curNeedPaintingCount = 0;
            _completePaintingNum = 0;
            _paintingIndex = 0;
            // Child indexes 3 and 1 depend on the prefab hierarchy. A reordered prefab would pick
            // the wrong animator.
            _bodyAnimator = this._spriteAnimator.transform.GetChild(3).GetComponent<Animator>();
            _penAnimator = _spritePrefab.transform.GetChild(1).GetComponent<Animator>();
            SetSpriteAnimator("Idle");
            _penTf = BaseView.FindObject("汉字@画笔_写字互动画图_NOani_0/画笔_1/画笔_2/画笔_3", _spritePrefab.transform).transform;
            _paintingEffect = _penTf.Find("画笔颜料飞溅特效").gameObject;
            _didaOriPos = new Vector3(-0.2f, 0.7f, -1.7f);
            _didaOriScale = new Vector3(1.5f, 1.5f, 1.5f);
            _didaOriEulerAngle = new Vector3(-5, 180, 0);

            // Both loaders are async void and are not awaited. StartGame begins at once, and
            // _currentModelBaseWidget may still be the old one or null for a while.
            if (PaintingProxy.IsFixedGift)
            {
                GetFixedGiftModel();
            }
            else
            {
                GetGiftModel();
            }

            _isCanPainting = false;
            _isPainting = false;
            // Stops fly coroutines left over from a previous run, so stale strokes don't add to
            // the fresh counters.
            for (int i = 0; i < _flyToAddJucieCor.Count; i++)
            {
                ChineseCharacterUtility.RemoveCor(_flyToAddJucieCor[i]);
            }
            _flyToAddJucieCor.Clear();
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }

            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }

        /// <summary>
        /// Waits 500 ms, then loads the fixed model. Every await is followed by a disposed/active
        /// check, so a closed widget never instantiates the model. Any existing model widget is
        /// disposed before the new one is attached and initialised with the stroke count.
        /// </summary>
        private async void GetFixedGiftModel()
        {
            await UniTask.Delay(500).SuppressCancellationThrow();
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            var ret = await PaintingProxy.GetFixedModel().SuppressCancellationThrow();
            GameObject modelPrefab = ret.Item2;
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            var model = GameObject.Instantiate(modelPrefab, GameMgr.transform);
            if (_currentModelBaseWidget != null)
            {
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }
            _currentModelBaseWidget = AddWidget<PaintingModelBaseWidget>(model.transform);
            _currentModelBaseWidget.Init(_character, _mainCamera, _totalStrokeCount);
        }

        /// <summary>
        /// Loads in order: the character card, then the term audio, then the model. Each stage
        /// returns early if the widget was disposed or hidden in the meantime, and a later stage
        /// doesn't run if an earlier one bailed.
        /// </summary>
        private async void GetGiftModel()
        {
            await LoadAndInitCharacterCard(_character);
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            var ret = await WriteStepProxy.GetTermAudioName(_character).SuppressCancellationThrow();
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            _termsAudioClip = ret.Item2;

            var ret2 = await WriteStepProxy.GetCharacterModel(_character).SuppressCancellationThrow();
            GameObject modelPrefab = ret2.Item2;
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            var model = GameObject.Instantiate(modelPrefab, GameMgr.transform);
            if (_currentModelBaseWidget != null)
            {
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }
            _currentModelBaseWidget = AddWidget<PaintingModelBaseWidget>(model.transform);
            _currentModelBaseWidget.Init(_character, _mainCamera, _totalStrokeCount);
        }
        
        /// <summary>
        /// A fresh dictionary is created on each call. If the load fails or the widget is disposed,
        /// the method returns with the dictionary empty. TryAdd leaves an existing key unchanged.
        /// </summary>
        protected override async UniTask LoadSprites()
        {
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();
            var res = await Res.LoadAsync<GameObject>("writestep_painting.seg/prefab/duobao.prefab",Token).AsUniTask(true);
            if (IsDisposed || res == null || null == res.Result) return;
            _spriteLoadedPreDic.TryAdd(_spriteNameList[0], res.Result);
        }

        /// <summary>
        /// The intro proceeds in 0.3 second steps: DiDa scales in, the main sprite appears, the
        /// write UI is readied, and then the prologue starts.
        /// </summary>
        private IEnumerator StartGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            yield return Coro.Wait(0.3f);
            ScaleShowDida();
            yield return Coro.Wait(0.3f);
            ScaleShowSprite();
            SetSpriteAnimator("Idle");
            yield return Coro.Wait(0.3f);
            ShowAndSetReadyToWriteUI();
            // EndShow sets this flag to true, and it is passed to the prologue as its show
            // argument.
            var isShow = WriteStepProxy.StorageGuideDataProxy.IsWFirstPainting;
            ChineseCharacterUtility.StartCor(RefSObject, PlayOpenPrologueToWrite(isShow));
        }

        /// <summary>
        /// DOScale(0).From() grows DiDa from zero to _didaOriScale over 0.3 s. SetLink kills the
        /// tween if the object is destroyed.
        /// </summary>
        private void ScaleShowDida()
        {
            DiDaSprite.transform.position = _didaOriPos;
            DiDaSprite.transform.localScale = _didaOriScale;
            DiDaSprite.transform.localEulerAngles = new Vector3(0, 180, 0);
            // EndShow moves DiDa back to layer 0.
            ChineseCharacterUtility.ChangeLayer(DiDaSprite.transform, 13);
            DiDaSprite.SetActive(true);
            DiDaSprite.transform.DOScale(0, 0.3f).From().SetLink(DiDaSprite);
            SetDidaAnimator("Idle");
        }
        
        protected override float PlayOpenPrologue()
        {
            // Speak is set before the base method starts the audio and returns its length.
            SetDidaAnimator("Speak");
            return base.PlayOpenPrologue();
        }

        public override void StopOpenPrologue()
        {
            // Without an opening audio name there is nothing to stop, so DiDa's animator is left
            // as it is.
            if (string.IsNullOrEmpty(_openKeyAudioName))
            {
                return;
            }
            base.StopOpenPrologue();
            SetDidaAnimator("Idle");
        }

        /// <summary>
        /// The path runs from DiDa's current position to 0.3 below _spriteChangeToPenPos. The
        /// midpoint is lifted 1 unit to arc the flight, so a start at (0,0,0) and an end at (2,0,0)
        /// give a midpoint of (1,1,0).
        /// </summary>
        protected override IEnumerator SpriteFlyToWritePanel()
        {
            Transform didaTf = DiDaSprite.transform;
            Vector3 spriteScale = didaTf.localScale;
            Vector3[] wps = new Vector3[3];
            wps[0] = didaTf.position;
            wps[2] = _spriteChangeToPenPos - Vector3.up * 0.3f;
            wps[1] = (wps[2] - wps[0]) / 2 + wps[0] + Vector3.up * 1;
            didaTf.DOLocalRotate(new Vector3(0, 135, 0), 0.3f).SetLink(didaTf.gameObject);
            yield return Coro.Wait(0.3f);
            didaTf.DOPath(wps, 0.8f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(didaTf.gameObject);
            didaTf.DOScale(spriteScale * 0.9f, 0.8f).SetLink(didaTf.gameObject);
            SetDidaAnimator("Fly");
            // The change-brush effect plays at 0.7 s, and DiDa is hidden at 0.8 s, when the flight
            // ends.
            yield return Coro.Wait(0.7f);
            PlaySpriteChangeEffect(ChangeBrushEffect, didaTf);
            yield return Coro.Wait(0.1f);
            SetDidaAnimator("Idle");
            didaTf.gameObject.SetActive(false);
            if (_wordTf != null)
            {
                // Kills any running path and scale tweens so they can't move DiDa after it is
                // placed.
                didaTf.DOKill();
                Vector3 pos = _uiCamera.WorldToScreenPoint(_wordTf.position);
                // DiDa is parked beside the word (its UI position converted to world, then
                // offset). EndShow reactivates it there.
                didaTf.position = UIPosToWorldPos(pos) - new Vector3(1.0f, 0.12f, 0);
            }
            didaTf.localEulerAngles = new Vector3(-5, -165, 0);
            didaTf.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            yield return Coro.Wait(0.1f);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Writing is enabled only after the fly sequence completes.
            AppCore.Facade.SendNotification("writestepcmds_set_can_write_character");
        }

        private void SetDidaAnimator(string name)
        {
            // Clears the four known states first, so only the requested bool stays true.
            DiDaSpriteAnimator.SetBool("Idle", false);
            DiDaSpriteAnimator.SetBool("Speak", false);
            DiDaSpriteAnimator.SetBool("Happy1", false);
            DiDaSpriteAnimator.SetBool("Fly", false);
            DiDaSpriteAnimator.SetBool(name, true);
        }

        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // The first stroke cancels the intro coroutine if it is still running.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            // pos arrives in world space. It is projected through the UI camera and converted back
            // with UIPosToWorldPos.
            Vector3 screen = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(screen);
            _flyToAddJucieCor.Add(ChineseCharacterUtility.StartCor(RefSObject, FlyToPen(pos, cb, finish)));
        }

        private IEnumerator FlyToPen(Vector3 pos, Action cb, Action finish)
        {
            // Takes a free carrier and places a trail effect at its origin, so child 0 of the
            // carrier is that effect.
            Transform curFlyTF = GetFlyObjTF();
            GetOrInstanceTrailEF(curFlyTF);
            curFlyTF.SetParent(GameMgr.transform);
            curFlyTF.position = pos;
            ChineseCharacterUtility.ChangeLayer(curFlyTF, 13);
            cb?.Invoke();
            Vector3[] wps = new Vector3[3];
            wps[0] = curFlyTF.position;
            wps[2] = _penTf.transform.position;
            // The arc midpoint sits 1 unit above the halfway point between the stroke and the pen.
            wps[1] = (wps[2] - wps[0]) / 2 + wps[0] + Vector3.up;
            curFlyTF.DOPath(wps, 1.0f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(curFlyTF.gameObject);
            curFlyTF.GetChild(0).gameObject.SetActive(true);
            Audio.Sound.Play("writestep_painting.seg/audio/sound/sfxcgxie001.ogg", false);
            // From 0.65 s, CurveToPen replaces the path tween with a per-frame pull toward the
            // pen, which may have moved.
            CurveToPen(curFlyTF);
            // Waits just short of the 1 s path, then detaches every child into _liquidObjs. The
            // carrier is left empty so GetFlyObjTF can reuse it.
            yield return Coro.Wait(0.98f);
            while (curFlyTF.childCount != 0)
            {
                Transform child = curFlyTF.GetChild(0);
                child.SetParent(transform);
                child.gameObject.SetActive(false);
                _liquidObjs.Add(child);
                if (_useLiquidObjs.Contains(child))
                {
                    _useLiquidObjs.Remove(child);
                }
            }
            // Strokes beyond _totalStrokeCount are still counted but trigger no painting.
            _curNeedPaintingCount++;
            if (_curNeedPaintingCount <= _totalStrokeCount)
            {
                // The first stroke plays the turn animation, enables painting after 0.5 s, and
                // waits for the start clip before painting.
                if (_curNeedPaintingCount == 1)
                {
                    //笔顺的第一次添加飞溅
                    SetSpriteAnimator("TurnToPainting");
                    yield return Coro.Wait(0.5f);
                    _isCanPainting = true;
                    SetSpriteAnimator("StartPainting");
                    // The wait uses the start clip's length from _spriteAnimator.
                    yield return Coro.Wait(GetAnimatorLength(_spriteAnimator, "多宝_写字互动画图_画画_1开始"));
                    PaintingMethod(finish);
                    yield break;
                }

                // A stroke that arrives while _isCanPainting is still false is only counted. The
                // loop started by the first stroke reads the new count and paints it as well.
                if (_isCanPainting)
                {
                    if (_isPainting)
                    {
                        PaintingMethod(finish);
                    }
                    else
                    {
                        // The previous loop ended and played EndPainting, so the start clip plays
                        // again before painting resumes.
                        SetSpriteAnimator("StartPainting");
                        yield return Coro.Wait(GetAnimatorLength(_spriteAnimator, "多宝_写字互动画图_画画_1开始"));
                        PaintingMethod(finish);
                    }
                }
            }
        }
        
        private void CurveToPen(Transform curFlyTF)
        {
            // A dummy 0 to 1 tween acts as a timer. After 0.65 s it kills the carrier's path
            // tween, then for 0.35 s lerps the carrier toward the pen by 5 × deltaTime each frame.
            // At 60 fps that is about 8% of the remaining gap per frame.
            DOTween.To(() => { return 0; }, x => { }, 1, 0.35f).SetDelay(0.65f).OnStart(() =>
            {
                curFlyTF.DOKill();
            }).OnUpdate(() =>
            {
                curFlyTF.transform.position = Vector3.Lerp(curFlyTF.transform.position, _penTf.transform.position, 5 * Time.deltaTime);
            }).SetLink(curFlyTF.gameObject);
        }

        private void PaintingMethod(Action finish)
        {
            // Stops any running loop so only one PaintingPart runs at a time. A restart begins the
            // next unpainted part immediately.
            if (_paintingCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_paintingCor);
            }
            _paintingCor = ChineseCharacterUtility.StartCor(RefSObject, PaintingPart(finish));
        }

        private IEnumerator PaintingPart(Action finish)
        {
            _isPainting = true;
            SetSpriteAnimator("Painting");
            Audio.Sound.Play("writestep_painting.seg/audio/sound/sfxcgxie002.ogg", false);
            // The count is re-read on every pass, so strokes that arrive during a wait extend the
            // loop.
            while (_completePaintingNum < _curNeedPaintingCount)
            {
                Log.Warning($"====完成的笔画数======={_completePaintingNum}");
                // Hiding and then showing the splash effect restarts it for each part.
                App.Main.EffectManager.HideHolders(_paintingEffect.name, _paintingEffect);
                App.Main.EffectManager.ShowHolders(_paintingEffect.name, _paintingEffect);
                _completePaintingNum++;
                // Normally stroke n paints part n−1. For a fixed gift, _paintingIndex adds
                // GetNeedPaintingNum for each stroke: counts of 2 then 1 give indices 1 then 2.
                var index = _completePaintingNum - 1;
                if (PaintingProxy.IsFixedGift)
                {
                    _paintingIndex += PaintingProxy.GetNeedPaintingNum(_completePaintingNum);
                    index = _paintingIndex - 1;
                }
                // The model widget returns the duration to wait for this part.
                yield return Coro.Wait(_currentModelBaseWidget.PaintingPart(index));
            }

            // With strokes still to come, the sprite drops into PaintingIdle and waits for the
            // next PlayFeedback. After the last stroke it turns to the camera and calls finish.
            if (_curNeedPaintingCount < _totalStrokeCount)
            {
                _isPainting = false;
                SetSpriteAnimator("EndPainting");
                yield return Coro.Wait(GetAnimatorLength(_spriteAnimator, "多宝_写字互动画图_画画_3结束"));
                SetSpriteAnimator("PaintingIdle");
                App.Main.EffectManager.HideHolders(_paintingEffect.name, _paintingEffect);
            }
            else
            {
                _isPainting = false;
                SetSpriteAnimator("EndPainting");
                yield return Coro.Wait(GetAnimatorLength(_spriteAnimator, "多宝_写字互动画图_画画_3结束"));
                App.Main.EffectManager.HideHolders(_paintingEffect.name, _paintingEffect);
                TurnToCamera(finish);
            }
        }

        private void TurnToCamera(Action finish)
        {
            SetSpriteAnimator("TurnToCamera");
            // Idle is set and finish is called once the turn clip's length has elapsed.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                SetSpriteAnimator("Idle");
                finish?.Invoke();
            }, GetAnimatorLength(_spriteAnimator, "多宝_写字互动画图_转回正面"));
        }

        private Transform GetFlyObjTF()
        {
            bool isExist = false;
            int index = -1;
            // Returns the first carrier with no children, or creates and pools a new one. Carriers
            // are kept in the pool and reused, not destroyed.
            for (int i = 0; i < _flyObjs.Count; i++)
            {
                if (_flyObjs[i].transform.childCount == 0)
                {
                    isExist = true;
                    index = i;
                    break;
                }
            }

            if (!isExist)
            {
                GameObject obj = new GameObject("飞行物体");
                _flyObjs.Add(obj);
                return obj.transform;
            }

            return _flyObjs[index].transform;
        }

        private GameObject GetOrInstanceTrailEF(Transform parent)
        {
            GameObject efObj;
            // Reuses the first parked effect if there is one. Otherwise it instantiates a copy of
            // PaintingTrailEffect and records it in _useLiquidObjs.
            if (_liquidObjs.Count <= 0)
            {
                efObj = GameObject.Instantiate(PaintingTrailEffect, parent);
                _useLiquidObjs.Add(efObj.transform);
            }
            else
            {
                efObj = _liquidObjs[0].gameObject;
                efObj.transform.SetParent(parent);
                _liquidObjs.RemoveAt(0);
            }

            // Zeroing the local position puts the effect at the carrier's origin.
            efObj.transform.localPosition = Vector3.zero;
            return efObj;
        }

        public override void PlayFinishFeedback(Action finish)
        {
            // Any previous ending run is stopped before a new one starts.
            if (_endCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_endCor);
            }
            _endCor = ChineseCharacterUtility.StartCor(RefSObject, EndShow(finish));
        }

        private IEnumerator EndShow(Action finish)
        {
            // Setting this flag changes what the next StartGame passes to the prologue.
            WriteStepProxy.StorageGuideDataProxy.IsWFirstPainting = true;
            _saveWordPicture?.Invoke();
            AppCore.Facade.SendNotification("writestepcmds_is_direct_show_common_write_ui", false);
            // DiDa reappears at the spot SpriteFlyToWritePanel parked it, after the change effect
            // plays.
            PlaySpriteChangeEffect(ChangeEffect, DiDaSprite.transform);
            yield return Coro.Wait(0.1f);
            SetSpriteAnimator("Idle");
            DiDaSprite.SetActive(true);
            SetDidaAnimator("Idle");
            yield return Coro.Wait(0.5f);
            ChineseCharacterUtility.ChangeLayer(DiDaSprite.transform, 0);
            
            if (!PaintingProxy.IsFixedGift)
            {
                // The model's CardsPos is projected through the main camera to screen space, then
                // back into the UI camera's world so the cards open over the model.
                Vector3 screenWF = _mainCamera.WorldToScreenPoint(_currentModelBaseWidget.CardsPos.transform.position);
                Vector3 uiPos = AppCore.UI.UICamera.ScreenToWorldPoint(screenWF);
                AppCore.Facade.SendNotification("writestepcmds_show_cards", uiPos);
                yield return Coro.Wait(0.3f);
                // IsDiDaVoice picks which sprite animates while each line plays.
                if (IsDiDaVoice())
                {
                    SetDidaAnimator("Speak");
                }
                else
                {
                    SetSpriteAnimator("Speak");
                }
                float termsAudioLen = 1.5f;
                if (_termsAudioClip == null)
                {
                    Log.Error("音频为空");
                }
                else
                {
                    // The term clip's length drives both the card-scaling notification and the
                    // wait.
                    termsAudioLen = Audio.Voice.Play(_termsAudioClip.name, _termsAudioClip).Length;
                }
                AppCore.Facade.SendNotification("writestepcmds_read_and_scale_cards", termsAudioLen);
                yield return Coro.Wait(termsAudioLen);
                if (IsDiDaVoice())
                {
                    SetDidaAnimator("Speak");
                }
                else
                {
                    SetSpriteAnimator("Speak");
                }
                //读句子
                float endLen = Audio.Voice.Play(GetEndingKey()).Length;
                yield return Coro.Wait(endLen);
                if (IsDiDaVoice())
                {
                    SetDidaAnimator("Idle");
                }
                else
                {
                    SetSpriteAnimator("Idle");
                }
                
            }
            else
            {
                // The fixed-gift path shows no cards and plays its own fixed closing line.
                SetSpriteAnimator("Speak");
                float len = Audio.Voice.Play("writestep_painting.seg/audio/voice/vxzty0703.ogg").Length;
                yield return Coro.Wait(len);
                SetSpriteAnimator("Idle");
            }
            // After a short pause, the caller's finish runs.
            yield return Coro.Wait(0.5f);
            finish?.Invoke();
        }

        public override string GetEndingKey()
        {
            // Null when IsFixedGift. EndShow's fixed path doesn't call this.
            return _endingAudioKeys[0];
        }

        public override void PlayHappy()
        {
            ShowFinalEffect();
        }

        public override void SpeakSentenceOver()
        {
            // Returns whichever sprite spoke the sentence to Idle.
            if (IsDiDaVoice())
            {
                SetDidaAnimator("Idle");
            }
            else
            {
                SetSpriteAnimator("Idle");
            }
        }

        private void SetSpriteAnimator(string animName)
        {
            // ResetAnim clears every state name this class passes, so exactly one of them is true
            // on all three animators afterwards.
            ResetAnim();
            _spriteAnimator.SetBool(animName, true);
            _bodyAnimator.SetBool(animName, true);
            _penAnimator.SetBool(animName, true);
        }

        private void ResetAnim()
        {
            _spriteAnimator.SetBool("Happy", false);
            _bodyAnimator.SetBool("Happy", false);
            _penAnimator.SetBool("Happy", false);
            _spriteAnimator.SetBool("Speak", false);
            _bodyAnimator.SetBool("Speak", false);
            _penAnimator.SetBool("Speak", false);
            _spriteAnimator.SetBool("Idle", false);
            _bodyAnimator.SetBool("Idle", false);
            _penAnimator.SetBool("Idle", false);
            _spriteAnimator.SetBool("TurnToPainting", false);
            _bodyAnimator.SetBool("TurnToPainting", false);
            _penAnimator.SetBool("TurnToPainting", false);
            _spriteAnimator.SetBool("TurnToCamera", false);
            _bodyAnimator.SetBool("TurnToCamera", false);
            _penAnimator.SetBool("TurnToCamera", false);
            _spriteAnimator.SetBool("StartPainting", false);
            _bodyAnimator.SetBool("StartPainting", false);
            _penAnimator.SetBool("StartPainting", false);
            _spriteAnimator.SetBool("Painting", false);
            _bodyAnimator.SetBool("Painting", false);
            _penAnimator.SetBool("Painting", false);
            _spriteAnimator.SetBool("EndPainting", false);
            _bodyAnimator.SetBool("EndPainting", false);
            _penAnimator.SetBool("EndPainting", false);
            _spriteAnimator.SetBool("PaintingIdle", false);
            _bodyAnimator.SetBool("PaintingIdle", false);
            _penAnimator.SetBool("PaintingIdle", false);
        }

        public override void Skip()
        {
            // Stops the intro, painting and fly coroutines before tearing down the cards window,
            // the model and the effects.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }

            if (_paintingCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_paintingCor);
            }

            for (int i = _flyToAddJucieCor.Count - 1; i >= 0; i--)
            {
                ChineseCharacterUtility.RemoveCor(_flyToAddJucieCor[i]);
            }
            _flyToAddJucieCor.Clear();
            
            AppCore.UI.Close(UIs.WndCharacterCards);
            // The model widget is stopped before it is disposed, and the field is cleared so a
            // later load doesn't dispose it twice.
            if (_currentModelBaseWidget != null)
            {
                _currentModelBaseWidget.Stop();
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }
            // DiDa is hidden and returned to its stored pose so the next StartGame begins from the
            // same state.
            DiDaSprite.SetActive(false);
            DiDaSprite.transform.localEulerAngles = _didaOriEulerAngle;
            DiDaSprite.transform.localPosition = _didaOriPos;
            DiDaSprite.transform.localScale = _didaOriScale;
            App.Main.EffectManager.HideHolders(ChangeEffect.name, ChangeEffect);
            App.Main.EffectManager.HideHolders(ChangeBrushEffect.name, ChangeBrushEffect);
            base.Skip();
            AppCore.UI.Close(UIs.WndCharacterCards);
        }
        
        private bool IsDiDaVoice()
        {
            // For the two characters in this list, DiDa speaks the ending lines. For any other
            // character, the main sprite does.
            var temps = new List<string>() {"日", "月"};
            return temps.Contains(_character);
        }
    }
}
