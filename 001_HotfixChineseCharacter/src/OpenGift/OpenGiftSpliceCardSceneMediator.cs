/*
 * Runs a card-splicing round in which two ducks release half cards along bubble paths and the
 * player drags the half that matches the word shown in a frame. StartLoad loads the material, the
 * Dida character and the word textures in sequence, and only then runs CameraMoveToBegin. The
 * Generate coroutine feeds cards through the shared _hcC slot: GetHalfCard fetches and initialises
 * a card, and GenerateHalfCard launches it. Each press and release on a card is judged against
 * _currentWord, _currentSide and the question type. A match advances the proxy count through
 * GetRight, which starts the next full card, a smoke-erase phase or the finish sequence.
 * _inSceneHalfCardList and _isStopEd are the shared state that every pause, resume and click
 * toggle works on.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using DragEvent3D = Babybus.Evo.Gestures.DragEvent3D;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
using XPI;
using static XPI.Aud;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine.Playables;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.OpenGift
{
    /// <summary>
    /// Mediator for the splice-card gift scene; it reads and writes round progress only through the
    /// inherited _proxy.
    /// </summary>
    public class OpenGiftSpliceCardSceneMediator : OpenGiftBaseSceneMediator
    {
        public const string NAME = "OpenGiftSpliceCardSceneMediator";
        private readonly OpenGiftSpliceCardSceneView _view;
        /// <summary>
        /// OnDragHc subtracts this offset from side-0 cards and adds it to all other cards.
        /// </summary>
        private readonly Vector3 _offset = new Vector3(0.15f, 0, 0);
        private readonly SScene _sscene;
        private SCGiftBoxControllerWidget _boxCtrlWidget;
        private DidaControllerWidget _didaWidget;
        private PintukuangManagerWidget _pituKuangWidget;
        private DuckControllerWidget[] _duckWs;
        private Camera _mainCam;
        private ItemPoolWidget _halfCardPool;
        private string[] _words;
        private string _currentWord;
        private Dictionary<string, Texture> _textureDictionary;
        private Material _smokeMat;
        private ClickOrDragEventWidget _clickOrDragEventWidget;
        /// <summary>
        /// Tween on the smoke material's _BlendRange; it is killed before each new fade so two
        /// fades never write the value at once.
        /// </summary>
        private Tween _showTween;
        private Tween _errorTween;
        private Vector3[] _path;
        private float _generateDuration;
        private bool _isEraseDone;
        /// <summary>
        /// True while live cards should sit paused; GetHalfCard resumes them all and clears the
        /// flag.
        /// </summary>
        private bool _isStopEd;
        private bool _isBeginDrag, _isClicked;
        /// <summary>
        /// True until the first ShowGuide call; while set, launched cards are not clickable.
        /// </summary>
        private bool _isFirstGenerate;
        /// <summary>
        /// Set by a correct release and cleared when the next full card finishes showing; while
        /// set, new cards launch unclickable and wrong releases are ignored.
        /// </summary>
        private bool _isAttacked;
        /// <summary>
        /// Lets OnPointerUpHc judge a press only once; OnPointerDownHc resets it.
        /// </summary>
        private bool _isUp;
        private bool _isGetGuideCharacter;
        /// <summary>
        /// The card most recently fetched by GetHalfCard; GenerateHalfCard launches whatever is in
        /// this slot.
        /// </summary>
        private HalfCardControllerWidget _hcC;
        /// <summary>
        /// Cards that are launched or waiting to launch. Cards leave it when pressed, through the
        /// HalfNumMinus callback, or when FinishGame recycles them.
        /// </summary>
        private List<HalfCardControllerWidget> _inSceneHalfCardList;
        /// <summary>
        /// _lastDuckIndex alternates 0 and 1 so the ducks take turns; _currentSide is the half the
        /// frame asks for.
        /// </summary>
        private int _lastDuckIndex, _tempIndex, _currentSide;
        private CoroutineID _hideEraseCor;
        private CoroutineID _generateCor;
        /// <summary>
        /// Coroutine ids kept so OnRemoved can stop any coroutine that is still recorded.
        /// </summary>
        private CoroutineID _tempCor, _showChaCor, _gameOverCor, _finishCor;
        private Tween _tipsVoiceTween;
        private ITimeHandler _forthITHandler;
        private List<HalfCardControllerWidget> _hcList;

        public OpenGiftSpliceCardSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // A view of another type gives null here, and every later _view access then fails.
            _view = viewComponent as OpenGiftSpliceCardSceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            base.OnInitData();
            // The drag plane collider stays off until the smoke fade-in completes in EraseToHide.
            _view.DragPlane_Col.enabled = false;
        }

        public override System.Collections.Generic.List<string> GetAllAudioClip()
        {
            // Adds this scene's music track plus every sound and voice clip of its segment to the
            // base list.
            var list = base.GetAllAudioClip();
            list.Add("opengiftsplicecard.seg/audio/bgmcggg01029.ogg");
            list.AddRange(R.Main.OpenGift.opengiftsplicecard_seg.audio.sound.all);
            list.AddRange(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.all);
            return list;
        }

        public override void OnInitWidget()
        {
            // Cached before Init, because Init hands _mainCam to the click-or-drag widget.
            _mainCam = _sceneCameraWidget.SelfCamera;
            Init();
            base.OnInitWidget();
        }

        protected override void InitGiftCharacter(Transform playerRt, Transform spriteRt)
        {
            // The box widget is built on the character object, and ShowFinalEf is passed in as its
            // callback.
            _boxCtrlWidget = AddWidget<SCGiftBoxControllerWidget>(_view.CharacterObj.transform);
            _boxCtrlWidget.SetUseSomeTrans(_sceneCameraWidget, _view.Shadow, _view.ShadowBoxParent, _view.TempVec, _view.TempLastPos);
            _boxCtrlWidget.Init(_proxy, _sceneCameraWidget.UpUICamera, ShowFinalEf);
            _boxCtrlWidget.SetCommonUI(playerRt, spriteRt);
            _sceneCameraWidget.PropCamera.enabled = true;
        }

        public void Init()
        {
            // Starts true so GenerateFullCard can schedule its tip while no erase phase is
            // pending.
            _isEraseDone = true;
            _isFirstGenerate = true;
            _inSceneHalfCardList = new List<HalfCardControllerWidget>();
            _pituKuangWidget = AddWidget<PintukuangManagerWidget>(_view.CardFrame.transform);
            _pituKuangWidget.Init(_view.CharacterObj.transform);
            _duckWs = new[]
            {
                AddWidget<DuckControllerWidget>(_view.Duck1.transform), AddWidget<DuckControllerWidget>(_view.Duck2.transform)
            };
            _duckWs[0].SetPath();
            _duckWs[1].SetPath();
            _halfCardPool = AddWidget<ItemPoolWidget>(_view.HalfCardPool.transform);
            _hcList = new List<HalfCardControllerWidget>();
            // Draws eight cards from the pool and calls SetMats on each. They are then returned
            // through AddItem and deactivated, and the temporary list is cleared.
            for (int i = 0; i < 8; i++)
            {
                _hcC = _halfCardPool.GetItemByType<HalfCardControllerWidget>();
                _hcC.SetMats();
                _hcList.Add(_hcC);
            }

            for (int i = 0; i < _hcList.Count; i++)
            {
                _halfCardPool.AddItem(_hcList[i]);
                _hcList[i].gameObject.SetActive(false);
            }

            _hcList.Clear();
            // The null check keeps a second Init call from adding another event widget.
            if (_clickOrDragEventWidget == null)
            {
                _clickOrDragEventWidget = AddWidget<ClickOrDragEventWidget>(_view.DragPlane.transform);
                _clickOrDragEventWidget.Init(_mainCam);
                _clickOrDragEventWidget.SetDownUpCallback(OnPointerDown, OnPointerUp, OnDrag);
            }
        }

        public override UniTask GameLoadAsyncMethod()
        {
            // SuppressCancellationThrow makes cancellation through the mediator token end the load
            // quietly instead of throwing.
            return ShowUI().SuppressCancellationThrow();
        }

        public async UniTask ShowUI()
        {
            // Loads the shadow render texture with immediate release. It becomes both the shadow
            // camera's target and the _MainTex of the mesh on the camera's parent, so the mesh
            // shows what the camera renders.
            var async = await AppCore.Res.LoadAsync<RenderTexture>("opengiftsplicecard.seg/texture/shadow.rendertexture", this.Token, ReleasePolicy.Immediately);
            // Returns without touching the view if the mediator was destroyed during the await or
            // the load failed.
            if (Destroyed || !async.IsLoaded)
            {
                return;
            }

            _view.ShadowCamera.targetTexture = async.Result;
            _view.ShadowCamera.enabled = true;
            _view.ShadowCamera.transform.parent.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", async.Result);
            // The eraser window is shown and then hidden straight away, once ShowAsync has
            // completed.
            await AppCore.UI.ShowAsync(Main.UIs.WndSCEraser);
            AppCore.UI.Hide(Main.UIs.WndSCEraser);
        }

        /// <summary>
        /// async void, so StartGame does not wait for it. Each step runs only if the mediator still
        /// exists, and CameraMoveToBegin must come after LoadTexture because it indexes
        /// _textureDictionary.
        /// </summary>
        public async void StartLoad()
        {
            _words = _proxy.GetQuestionWords();
            await LoadMatAndInit().SuppressCancellationThrow();
            if (!this.Destroyed)
            {
                await LoadDida().SuppressCancellationThrow();
            }

            if (!this.Destroyed)
            {
                await LoadTexture().SuppressCancellationThrow();
            }

            if (!this.Destroyed)
            {
                CameraMoveToBegin();
            }
        }

        protected override void StartGame()
        {
            SendNotification("audioplaymanagercmds_play_bgm", "opengiftsplicecard.seg/audio/bgmcggg01029.ogg", BgmAudioType.None);
            StartLoad();
        }

        private async UniTask LoadDida()
        {
            _didaWidget = AddWidget<DidaControllerWidget>(_view.Dida.transform);
            // Item2 of the suppressed result is the loaded prefab; the animator controller is
            // loaded afterwards, and both go into InitDida.
            var gameObject = (await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadSpriteDefaultPrefab("S00").SuppressCancellationThrow()).Item2;
            if (!Destroyed)
            {
                var async = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("t01.seg/animator/splicecard_dida.controller", this.Token, ReleasePolicy.Immediately);
                if (!Destroyed)
                {
                    var result = UnityEngine.Object.Instantiate(gameObject, _view.Dida.transform);
                    _didaWidget.InitDida(_view.DidaPathTrans.transform, result, async.Result);
                }
            }
        }

        private async UniTask LoadMatAndInit()
        {
            var async = await AppCore.Res.LoadAsync<Material>("opengiftsplicecard.seg/material/smokemat.mat", this.Token, ReleasePolicy.Immediately);
            if (!this.Destroyed)
            {
                _smokeMat = async.Result;
            }
        }

        private async UniTask LoadTexture()
        {
            // Keyed by lesson word. Dictionary.Add throws on a repeated lesson word, and every
            // entry of _words must be a key here or the lookups in GetHalfCard and
            // GenerateFullCard throw.
            _textureDictionary = new Dictionary<string, Texture>();
            var lessonWords = _proxy.GetLessonWords();
            var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            for (int i = 0; i < lessonWords.Length; i++)
            {
                string temp = lessonWords[i];
                var texture2D = (await resourceUtilityProxy.LoadWordHintTexture(lessonWords[i]).SuppressCancellationThrow()).Item2;
                // If the mediator is destroyed mid-load, the loop stops and the dictionary holds
                // only the words loaded so far.
                if (Destroyed)
                {
                    break;
                }

                _textureDictionary.Add(temp, texture2D);
            }
        }

        public void CameraMoveToBegin()
        {
            ChineseCharacterUtility.RemoveCor(_tempCor);
            _tempCor = null;
            // Chooses which half the frame asks for. The current word is the question word at the
            // proxy's current count, so a count of 2 means _words[2].
            _currentSide = _pituKuangWidget.SetRandomNum();
            _currentWord = _words[_proxy.GetCurrentCount()];
            _pituKuangWidget.SetMRenderer(_currentWord, _textureDictionary[_currentWord]);
            _tempIndex = 0;
            // Prepares the first card from _words[0]; the first Generate pass launches it without
            // fetching another.
            GetHalfCard(_tempIndex);
            // When the box has moved up, CameraMoveBack starts the intro coroutine.
            _boxCtrlWidget.BoxMoveUp(CameraMoveBack);
        }

        private IEnumerator Generate()
        {
            // On later starts, after ShowGuide or a press stopped generation, a fresh random card
            // is fetched first because the old _hcC may already have been launched.
            if (!_isFirstGenerate)
            {
                int firstIndex = UnityEngine.Random.Range(0, _words.Length);
                yield return null;
                GetHalfCard(firstIndex);
            }

            if (_isFirstGenerate)
            {
                yield return Coro.Wait(0.5f);
            }
            else
            {
                yield return null;
            }

            // Each pass launches _hcC, waits 1.3 s, picks a random word index, waits 0.4 s and
            // fetches the next card, so a card appears about every 1.7 s. CheckFinish is tested
            // only at the top of each pass.
            while (!_proxy.CheckFinish())
            {
                GenerateHalfCard(_hcC);
                yield return Coro.Wait(1.3f);
                int tempIndex = UnityEngine.Random.Range(0, _words.Length);
                yield return Coro.Wait(0.4f);
                GetHalfCard(tempIndex);
                yield return null;
            }
        }

        /// <summary>
        /// Called by the tip widget. It points the player at a matching card, or launches one if
        /// none is on screen, and then freezes the scene.
        /// </summary>
        private void ShowGuide()
        {
            // The first guide call unlocks every card launched so far, because cards launched
            // before it were made unclickable.
            if (_isFirstGenerate)
            {
                for (int i = 0; i < _inSceneHalfCardList.Count; i++)
                {
                    _inSceneHalfCardList[i].SetClickable(true);
                }

                _isFirstGenerate = false;
            }

            _isStopEd = true;
            // Scans newest to oldest. _isGetGuideCharacter makes only the first generated card
            // with the current word and side trigger the guide, and it stays set until the next
            // release.
            for (int i = _inSceneHalfCardList.Count - 1; i >= 0; i--)
            {
                if (_inSceneHalfCardList[i].character == _currentWord && !_isGetGuideCharacter && _inSceneHalfCardList[i].sideMark == _currentSide && _inSceneHalfCardList[i].isGenerate)
                {
                    _isGetGuideCharacter = true;
                    // World points are turned into main-camera screen points and then into
                    // UI-camera world points, so the drag guide runs from just above the bubble to
                    // just above the frame.
                    var v = _mainCam.WorldToScreenPoint(_inSceneHalfCardList[i].Bubble.transform.position + Vector3.up * 0.3f);
                    var v2 = _mainCam.WorldToScreenPoint(_pituKuangWidget.transform.position + (Vector3.up * 0.2f));
                    AppCore.Facade.SendNotification("appcmd_show_drag_guide", AppCore.UI.UICamera.ScreenToWorldPoint(v), AppCore.UI.UICamera.ScreenToWorldPoint(v2));
                    if (_generateCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_generateCor);
                        _generateCor = null;
                    }

                    for (int j = 0; j < _duckWs.Length; j++)
                    {
                        _duckWs[j].StopBubble();
                    }
                }
            }

            // With no matching card on screen, a card for the current word is fetched and
            // launched. GetHalfCard resumes every paused card, and after _generateDuration the
            // invoke pauses them all again.
            if (!_isGetGuideCharacter)
            {
                GetHalfCard(_proxy.GetCurrentCount());
                GenerateHalfCard(_hcC);
                _forthITHandler = ChineseCharacterUtility.Invoke(() =>
                {
                    // Sets the stopped flag again, because GetHalfCard cleared it when it resumed
                    // the cards.
                    _isStopEd = true;
                    if (_forthITHandler != null)
                    {
                        ChineseCharacterUtility.CancelInvoke(_forthITHandler);
                    }

                    for (int i = 0; i < _inSceneHalfCardList.Count; i++)
                    {
                        _inSceneHalfCardList[i].PauseTween();
                    }
                }, _generateDuration);
                if (_generateCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_generateCor);
                    _generateCor = null;
                    for (int i = 0; i < _duckWs.Length; i++)
                    {
                        _duckWs[i].StopBubble();
                    }
                }
            }
            else
            {
                for (int i = 0; i < _inSceneHalfCardList.Count; i++)
                {
                    _inSceneHalfCardList[i].PauseTween();
                }
            }
        }

        /// <summary>
        /// Completion callback of BoxMoveUp; it starts the intro that leads into card generation.
        /// </summary>
        public void CameraMoveBack()
        {
            _showChaCor = ChineseCharacterUtility.StartCor(ShowCharacterCard());
        }

        private IEnumerator ShowCharacterCard()
        {
            yield return Coro.Wait(0.8f);
            _sceneCameraWidget.UpUICamera.enabled = true;
            // When the camera reaches EndPos, the tip widget receives four callbacks: show the
            // guide, hide the guide and cancel the pending word voice, play the prompt voice, and
            // stop the prompt voices.
            _sceneCameraWidget.DoChangeToTarget(_view.EndPos, 0.5f, () =>
            {
                Audio.Sound.PlayAsync(R.Main.OpenGift.opengiftsplicecard_seg.audio.sound.sfxcggg01032_ogg, Token);
                _didaWidget.DidaMove();
                _tipControlWidget.InitTip(() => { ShowGuide(); }, () =>
                {
                    if (_tipsVoiceTween != null)
                    {
                        _tipsVoiceTween.Kill(false);
                    }

                    AppCore.Facade?.SendNotification("appcmd_hide_drag_guide");
                }, () =>
                {
                    // For question types not listed in the switch, length stays 0 and the word
                    // voice plays at once.
                    float length = 0;
                    switch (_proxy.GetCurrentQuestionType())
                    {
                        case AnswerQuestionType.听音辨字:
                        case AnswerQuestionType.听音组词:
                            length = Audio.Voice.Play(R.Main.OpenGift.opengiftcommon_seg.audio.voice.vgg04006_ogg, false).Length;
                            break;
                        case AnswerQuestionType.看图识字:
                        case AnswerQuestionType.象形字:
                            length = Audio.Voice.Play(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.vgg04002_ogg, false).Length;
                            break;
                    }

                    // The word voice follows the prompt after the prompt's length. SetLink ties
                    // the sequence to the view object so DOTween kills it when that object is
                    // destroyed.
                    _tipsVoiceTween = DOTween.Sequence().AppendInterval(length).AppendCallback(PlayWordVoice).SetLink(_view.gameObject);
                }, () =>
                {
                    StopVoice(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.vgg04002_ogg);
                    StopVoice(R.Main.OpenGift.opengiftcommon_seg.audio.voice.vgg04006_ogg);
                });
            });

            // Fixed waits stage the intro: Dida speaks, the frame appears, the word plays, the
            // progress bar shows and generation starts.
            yield return Coro.Wait(1.5f);
            _didaWidget.DidaSpeak();
            if (_proxy.IsComplete())
            {
                yield return Coro.Wait(Audio.Voice.Play(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.vgg04001_ogg, false).Length);
            }
            else
            {
                yield return Coro.Wait(Audio.Voice.Play(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.vgg04001_ogg, false).Length);
            }

            yield return Coro.Wait(0.3f);
            _didaWidget.Show(() =>
            {
                Audio.Sound.PlayAsync(R.Main.OpenGift.opengiftsplicecard_seg.audio.sound.sfxcggg01104_ogg, Token);
                _pituKuangWidget.ShowEff();
                _pituKuangWidget.Show();
                SendNotification(OpenGiftSpliceCardCmds.SHOW_GRID_PROGRASS);
            });

            yield return Coro.Wait(1.8f);
            PlayWordVoice();
            yield return Coro.Wait(0.5f);
            SendNotification("opengiftcommoncmds_show_progress_bar");
            // Generation starts only if nothing has started it already.
            if (_generateCor == null)
            {
                _generateCor = ChineseCharacterUtility.StartCor(Generate());
            }

            yield return Coro.Wait(1.5f);
            _tipControlWidget.InvokeTip(0, 7.5f);
            // Clears its own id at the end; OnRemoved only stops the coroutine while the id is
            // still recorded.
            ChineseCharacterUtility.RemoveCor(_showChaCor);
        }

        public void StopVoice(string audioName)
        {
            // A null info leaves nothing to stop, and the call does nothing.
            var info = Audio.Voice.GetInfo(audioName);
            if (info != null)
            {
                info.Stop(false, true);
            }
        }

        private void PlayWordVoice()
        {
            _pituKuangWidget.PlaySpeakerAnimation();
        }

        private void GetHalfCard(int randomIndex)
        {
            // Takes a pooled card and registers it as live before it launches, so pause and resume
            // loops include it.
            _hcC = _halfCardPool.GetItemByType<HalfCardControllerWidget>();
            _inSceneHalfCardList.Add(_hcC);
            // If the scene was frozen, fetching a card unfreezes every live card.
            if (_isStopEd)
            {
                for (int i = 0; i < _inSceneHalfCardList.Count; i++)
                {
                    _inSceneHalfCardList[i].ContinueTween();
                }
            }

            _isStopEd = false;
            var character = _words[randomIndex];
            // Every card is initialised with the frame's current side and the texture of
            // _words[randomIndex], so randomIndex must be within _words.
            _hcC.Init(_currentSide, _textureDictionary[character], randomIndex, character, _mainCam, OnPointerDownHc, OnPointerUpHc, OnDragHc);
        }

        private void GenerateHalfCard(HalfCardControllerWidget hcC)
        {
            // A launched card is clickable only when no correct answer is in progress and the
            // first guide has already run.
            if (!_isAttacked && !_isFirstGenerate)
            {
                hcC.SetClickable(true);
            }
            else if (_isAttacked)
            {
                hcC.SetClickable(false);
            }
            else if (_isFirstGenerate)
            {
                hcC.SetClickable(false);
            }

            // Ducks alternate: with _lastDuckIndex at 0, duck 0 launches and the index becomes 1,
            // so the next card comes from duck 1.
            int i = _lastDuckIndex;
            _lastDuckIndex = 1 - _lastDuckIndex;
            // Random.Range with int bounds excludes 2, so this picks bubble path 0 or 1.
            var path = UnityEngine.Random.Range(0, 2);
            _path = _duckWs[i].bubblePath[path];
            _duckWs[i].Bubble();
            // Duck 0 gives 0.6 s and duck 1 gives 0.7 s. ShowGuide reuses this value as the delay
            // before it pauses the cards.
            _generateDuration = 0.6f + i * 0.1f;
            Audio.Sound.PlayAsync(R.Main.OpenGift.opengiftsplicecard_seg.audio.sound.sfxcggg01033_ogg, Token);
            // The card calls HalfNumMinus to leave the live list and StopHCTween so it pauses if
            // the scene is frozen.
            hcC.Generate(_duckWs[i].GeneratePoint.transform, _path[0], _path, _generateDuration, HalfNumMinus, StopHCTween);
        }

        private void HalfNumMinus(HalfCardControllerWidget hc)
        {
            if (_inSceneHalfCardList.Contains(hc))
            {
                _inSceneHalfCardList.Remove(hc);
            }
        }

        private void StopHCTween(HalfCardControllerWidget hc)
        {
            if (_isStopEd)
            {
                hc.PauseTween();
            }
        }

        /// <summary>
        /// Sets the next target word and shows it in the frame, then unlocks the cards.
        /// </summary>
        private IEnumerator GenerateFullCard()
        {
            // A new side is picked only while questions remain.
            if (!_proxy.CheckFinish())
            {
                _currentSide = _pituKuangWidget.SetRandomNum();
            }

            float time = 2.8f;
            int currentCount = _proxy.GetCurrentCount();
            // Integer half of the target: with a target of 8 the wait is shortened at count 4, and
            // with a target of 7 at count 3. At that count this runs only after the erase phase,
            // from HideEraseFog.
            if (currentCount == _proxy.GetTargetCount() / 2)
            {
                time = 0.5f;
            }

            // _currentWord is set before the wait, so presses count again from here on.
            _currentWord = _words[currentCount];
            yield return Coro.Wait(time);

            _pituKuangWidget.SetMRenderer(_currentWord, _textureDictionary[_currentWord]);
            _pituKuangWidget.ShowCard(1, () =>
            {
                PlayWordVoice();
                _isAttacked = false;
                for (int i = 0; i < _inSceneHalfCardList.Count; i++)
                {
                    _inSceneHalfCardList[i].SetClickable(true);
                }

                // Skips the tip while an erase phase is pending; HideEraseFog schedules its own
                // tip.
                if (_isEraseDone)
                {
                    _tipControlWidget.InvokeTip(5, 7.5f);
                }
            });

            _pituKuangWidget.ChangeKuangColor(0);
        }

        private void OnPointerDownHc(HalfCardControllerWidget hc)
        {
            // An empty _currentWord marks the window between a correct answer and the next full
            // card; presses then do nothing.
            if (_currentWord != "")
            {
                ChineseCharacterUtility.ChangeLayer(hc.HalfCSelfTrans, 13);
                hc.bubbleAnim.enabled = false;
                // The pressed card leaves the live list, so later pause, resume and clickable
                // loops no longer touch it.
                if (_inSceneHalfCardList.Contains(hc))
                {
                    _inSceneHalfCardList.Remove(hc);
                }

                hc.KillTweens();
                hc.transform.DOKill(false);
                for (int i = 0; i < _inSceneHalfCardList.Count; i++)
                {
                    _inSceneHalfCardList[i].ContinueTween();
                }

                // A card for 他 also counts as a match when the current word is 她. A correct word
                // on the correct side locks every other card.
                if (hc.character == _currentWord || (hc.character == "他" && _currentWord == "她"))
                {
                    if (hc.sideMark == _currentSide)
                    {
                        for (int i = 0; i < _inSceneHalfCardList.Count; i++)
                        {
                            _inSceneHalfCardList[i].SetClickable(false);
                        }
                    }
                }

                _tipControlWidget.CancelTip(false);
                _isClicked = true;
                _isUp = false;
                hc.transform.localScale = Vector3.one * 1.5f;
                Audio.Sound.PlayAsync(R.Main.OpenGift.opengiftsplicecard_seg.audio.sound.sfxcggg01105_ogg, Token);
                hc.BubbleBroken();
                // Pressing a card restarts generation if ShowGuide stopped it.
                if (_generateCor == null)
                {
                    _generateCor = ChineseCharacterUtility.StartCor(Generate());
                }

                _isStopEd = false;
            }
        }

        private void OnPointerUpHc(HalfCardControllerWidget hc)
        {
            // _isUp limits judging to one release per press.
            if (!_isUp)
            {
                AnswerQuestionType questionType = _proxy.GetCurrentQuestionType();
                bool isHalf = false;
                // For 看图识字 and 象形字 the card's isHalf must be true; for other question types it
                // must be false.
                if (questionType == AnswerQuestionType.看图识字 || questionType == AnswerQuestionType.象形字)
                {
                    isHalf = true;
                }

                if (_currentWord != "")
                {
                    hc.SetClickable(false);
                    _isGetGuideCharacter = false;
                    hc.transform.localScale = Vector3.one * 1.2f;
                    // The 他/她 case bypasses the isHalf check.
                    if ((hc.character == _currentWord && hc.isHalf == isHalf) || (hc.character == "他" && _currentWord == "她"))
                    {
                        // Only 看图识字 also requires the card's side to match; other question types
                        // accept either side.
                        if (hc.sideMark == _currentSide || _proxy.GetCurrentQuestionType() != AnswerQuestionType.看图识字)
                        {
                            _pituKuangWidget.SetCanClickSpeak(false);
                            _proxy.TipsImageSwitch(false);
                            _isAttacked = true;
                            StopWrongVoice();
                            for (int i = 0; i < _inSceneHalfCardList.Count; i++)
                            {
                                _inSceneHalfCardList[i].SetClickable(false);
                            }

                            PlayWordVoice();
                            Audio.Sound.PlayAsync(R.Main.OpenGift.opengiftsplicecard_seg.audio.sound.sfxcggg01107_ogg, Token);
                            // Dida's kick is delayed 0.25 s after the correct sound.
                            ChineseCharacterUtility.Invoke(() => { _didaWidget.DidaKick(); }, 0.25f);

                            // Clearing the word blocks further presses until GenerateFullCard sets
                            // the next one. GetCouple later calls GetCouPle with this card.
                            _currentWord = "";
                            hc.GetCouple(GetCouPle);
                            _proxy.StreakOfCorrectAnswers += 1;
                            _proxy.OpenGiftAnswerData(AnswerResultType.答对);
                            // A notification goes out at every third consecutive right answer, and
                            // the streak resets once it reaches 6. Streaks 3 and 6 notify, 6 then
                            // becomes 0, and the next notice comes at 3 again.
                            if (_proxy.StreakOfCorrectAnswers > 0 && _proxy.StreakOfCorrectAnswers % 3 == 0)
                            {
                                AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes", _proxy.StreakOfCorrectAnswers);
                                if (_proxy.StreakOfCorrectAnswers >= 6)
                                {
                                    _proxy.StreakOfCorrectAnswers = 0;
                                }
                            }
                        }
                        else if (_isClicked && !_isAttacked)
                        {
                            _proxy.StreakOfCorrectAnswers = 0;
                            _proxy.OpenGiftAnswerData(AnswerResultType.答错);
                            // Shows the tip image for the word that was asked for and records that
                            // word, not the card's word, as a wrong word.
                            _proxy.TipsImageSwitch(true, _currentWord);
                            PlayWrongVoice();
                            hc.Shake();
                            _proxy.isAllRight = false;
                            AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy").SetCourseWrongWord(_currentWord);
                            _tipControlWidget.InvokeTip(5, 7.5f);
                            // Clearing _isClicked keeps the same press from being scored wrong
                            // twice.
                            _isClicked = false;
                        }
                    }
                    else if (_isClicked && !_isAttacked)
                    {
                        _proxy.StreakOfCorrectAnswers = 0;
                        _proxy.OpenGiftAnswerData(AnswerResultType.答错);
                        _proxy.TipsImageSwitch(true, _currentWord);
                        PlayWrongVoice();
                        hc.Shake();
                        _proxy.isAllRight = false;
                        AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy").SetCourseWrongWord(_currentWord);
                        _tipControlWidget.InvokeTip(5, 7.5f);
                        _isClicked = false;
                    }

                    _isUp = true;
                }
            }
        }

        private void StopWrongVoice()
        {
            if (_errorTween != null)
            {
                // Kills the pending word voice from a wrong answer so it cannot play over the
                // correct feedback.
                _errorTween.Kill(false);
            }

            StopVoice(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.vgg04003_ogg);
        }

        private void PlayWrongVoice()
        {
            float length = Audio.Voice.Play(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.vgg04003_ogg, false).Length;
            // The word voice replays once the wrong-answer voice has finished.
            _errorTween = DOTween.Sequence().AppendInterval(length).AppendCallback(PlayWordVoice).SetLink(_view.gameObject);
        }

        private void GetCouPle(HalfCardControllerWidget hc)
        {
            // The id is stored so CameraMoveToBegin and OnRemoved can stop this coroutine.
            _tempCor = ChineseCharacterUtility.StartCor(AfterGetCouple(hc));
        }

        private IEnumerator AfterGetCouple(HalfCardControllerWidget hc)
        {
            // Only 他 or 她 cards on side 1 pass their character and texture to the frame; every
            // other card fills it with an empty word and no texture.
            if ((hc.character == "她" && _currentSide == 1) || (hc.character == "他" && _currentSide == 1))
            {
                _pituKuangWidget.ChangeToFull(_currentSide, hc.character, _textureDictionary[hc.character]);
            }
            else
            {
                _pituKuangWidget.ChangeToFull(_currentSide, "", null);
            }

            hc.Recycle();
            // 看图识字 holds the full card 0.5 s longer before the frame turns to colour 1.
            if (_proxy.GetCurrentQuestionType() == AnswerQuestionType.看图识字)
            {
                yield return Coro.Wait(0.5f);
            }

            _pituKuangWidget.ChangeKuangColor(1);
            GetRight();
            if (_tempCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_tempCor);
            }

            _tempCor = null;
        }

        private void OnDragHc(HalfCardControllerWidget hc)
        {
            // Ignored while the card's current position is within 0.5 of the origin; after that
            // the card follows it, shifted by _offset away from its side.
            if (Vector3.Distance(hc.GetCurPos(), Vector3.zero) > 0.5f)
            {
                if (hc.sideMark == 0)
                {
                    hc.HalfCSelfTrans.position = hc.GetCurPos() - _offset;
                }
                else
                {
                    hc.HalfCSelfTrans.position = hc.GetCurPos() + _offset;
                }
            }
        }

        private void GetRight()
        {
            // Count first, then CheckFinish, so the last correct answer takes the finishing
            // branch.
            _proxy.AddCurrentCount();
            if (!_proxy.CheckFinish())
            {
                // When the frame's length change completes, the box takes a hit with EraseToHide
                // as its callback and the progress bar gets the new count.
                _pituKuangWidget.SetLength(-1, () =>
                {
                    _boxCtrlWidget.GetAttack(EraseToHide);
                    SendNotification(OpenGiftSpliceCardCmds.ADD_PERCENT_TO_PROGRASS, false, _proxy.GetCurrentCount(), 0.4f);
                });
                // At the midpoint the next card is not started here; the completion of
                // HideEraseFog starts it.
                if (_proxy.GetCurrentCount() == _proxy.GetTargetCount() / 2) return;
                ChineseCharacterUtility.StartCor(GenerateFullCard());
            }
            else
            {
                if (_generateCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_generateCor);
                }

                _generateCor = null;
                // Last answer: generation stops, the box takes a hit with no callback, and
                // FinishGame begins the ending.
                _pituKuangWidget.SetLength(-1, () =>
                {
                    _boxCtrlWidget.GetAttack(null);
                    SendNotification(OpenGiftSpliceCardCmds.ADD_PERCENT_TO_PROGRASS, true, _proxy.GetCurrentCount(), 0.4f);
                    SendNotification(OpenGiftSpliceCardCmds.SHOW_COMPLETE_IMAGE);
                });
                _finishCor = ChineseCharacterUtility.StartCor(FinishGame());
            }
        }

        private void EraseToHide()
        {
            // Runs 0.65 s later. It opens the eraser window, sets up painting on the named drag
            // plane and fades the smoke from 0 to 1 over 0.6 s.
            ChineseCharacterUtility.Invoke(() =>
            {
                _isEraseDone = false;
                float unit = 0;
                _smokeMat.SetFloat("_BlendRange", unit);
                AppCore.UI.Show(Main.UIs.WndSCEraser);
                SendNotification(OpenGiftSpliceCardCmds.INIT_PAINT, "dragPlane (1)", _mainCam);
                if (_showTween != null) _showTween.Kill(false);
                _showTween = DOTween.To(() => unit, x => unit = x, 1, 0.6f).OnUpdate(() => { _smokeMat.SetFloat("_BlendRange", unit); }).OnComplete(() =>
                {
                    // Only after the fade-in are the eraser hint shown, the collider enabled and a
                    // 3 s auto-clear started.
                    PlayEraserTip();
                    _view.DragPlane_Col.enabled = true;
                    _hideEraseCor = ChineseCharacterUtility.StartCor(HideErase());
                }).SetLink(_view.gameObject);
                _tipControlWidget.CancelTip(false);
            }, 0.65f);
        }

        private void OnPointerDown(DragEvent3D eventData)
        {
            // Any press cancels the 3 s auto-clear, so an erase in progress is not cut off; the
            // hint stops only if the eraser window is showing.
            _isBeginDrag = true;
            if (_hideEraseCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hideEraseCor);
                _hideEraseCor = null;
                if (AppCore.UI.IsShowing(Main.UIs.WndSCEraser))
                    StopEraserTip();
            }
        }

        private void OnPointerUp(DragEvent3D eventData)
        {
            _isBeginDrag = false;
            // Releasing the pointer ends the erase phase if one is pending.
            if (!_isEraseDone)
            {
                HideEraseFog();
            }
        }

        private void HideEraseFog()
        {
            // Marked done at the start, so HideErase and later releases do not run a second fade.
            _isEraseDone = true;
            _isBeginDrag = false;
            float unit = 1;
            if (_showTween != null)
            {
                _showTween.Kill(false);
            }

            // Fades the smoke from 1 to 0 over 0.5 s. Then the collider is disabled, the window
            // closed, the hint stopped and the next full card started.
            _showTween = DOTween.To(() => unit, x => unit = x, 0, 0.5f).OnUpdate(() => { _smokeMat.SetFloat("_BlendRange", unit); }).OnComplete(() =>
            {
                _view.DragPlane_Col.enabled = false;
                AppCore.UI.Close(Main.UIs.WndSCEraser);
                StopEraserTip();
                ChineseCharacterUtility.StartCor(GenerateFullCard());
            }).SetLink(_view.gameObject);
            _tipControlWidget.InvokeTip(5, 7.5f);
        }

        private void PlayEraserTip()
        {
            // The guide runs horizontally from -140 to +140 in UI space.
            AppCore.Facade.SendNotification("appcmd_show_drag_guide", new Vector3(-140, 0, 0), new Vector3(140, 0, 0));
            Audio.Voice.Play(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.vgg04005_ogg, true);
        }

        private void StopEraserTip()
        {
            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
            var info = Audio.Voice.GetInfo(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.vgg04005_ogg);
            if (info != null)
            {
                info.Stop(false, true);
            }
        }

        private IEnumerator HideErase()
        {
            // If there is no press within 3 s, the fog clears by itself so the round can continue.
            yield return Coro.Wait(3);
            if (!_isEraseDone)
            {
                HideEraseFog();
            }
        }

        private void OnDrag(DragEvent3D eventData)
        {
            // Paint positions are sent only between pointer down and up.
            if (_isBeginDrag)
            {
                var screenPoint = eventData.PointerEventData.position;
                SendNotification(OpenGiftSpliceCardCmds.PAINT, screenPoint);
            }
        }

        private void ShowFinalEf()
        {
            // Passed to the box widget in InitGiftCharacter.
            _gameOverCor = ChineseCharacterUtility.StartCor(Final());
        }

        /// <summary>
        /// 最后播放的
        /// </summary>
        /// <returns></returns>
        private IEnumerator Final()
        {
            // Rotates the camera back to the EndPos rotation before the base finish runs.
            _didaWidget.DidaBack();
            _mainCam.transform.DORotate(_view.EndPos.eulerAngles, 0.2f).SetEase(Ease.Linear).SetLink(_mainCam.gameObject);
            yield return Coro.Wait(0.5f);
            AppCore.UI.Close(Main.UIs.WndSCEraser);
            _sceneCameraWidget.UpUICamera.enabled = false;

            FinishGameMethod();
        }

        private IEnumerator FinishGame()
        {
            // Gives the last feedback 3 s, then recycles every remaining card by always removing
            // index 0 until the list is empty.
            yield return Coro.Wait(3);
            while (_inSceneHalfCardList.Count > 0)
            {
                _inSceneHalfCardList[0].Recycle();
                _inSceneHalfCardList.RemoveAt(0);
            }

            _pituKuangWidget.Hide();
            SendNotification(OpenGiftSpliceCardCmds.HIDE_GRID_PROGRASS);
            yield return Coro.Wait(0.3f);
            // Turns the camera toward the reward position while Dida celebrates, then opens the
            // box.
            _mainCam.transform.DORotate(_view.ThingShowCamPos.eulerAngles, 0.5f).SetEase(Ease.Linear).SetLink(_mainCam.gameObject);
            Audio.Voice.PlayAsync(R.Main.OpenGift.opengiftsplicecard_seg.audio.voice.vgg04004_ogg, Token);
            _didaWidget.DidaHappy();

            yield return Coro.Wait(0.5f);
            Audio.Sound.PlayAsync(R.Main.OpenGift.opengiftsplicecard_seg.audio.sound.sfxcggg01036_ogg, Token);
            _boxCtrlWidget.OpenBox();
        }

        protected override void HideCharacter()
        {
            _didaWidget.Hide();
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Stops each coroutine whose id is still recorded.
            if (_generateCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_generateCor);
            }

            if (_tempCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_tempCor);
            }

            if (_finishCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_finishCor);
            }

            if (_gameOverCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_gameOverCor);
            }

            if (_showChaCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_showChaCor);
            }
        }
    }
}
