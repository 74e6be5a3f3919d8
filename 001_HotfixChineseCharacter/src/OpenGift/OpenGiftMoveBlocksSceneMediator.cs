/*
 * Runs a two-level sliding-block pairing game on a 3 by 3 grid whose cells are numbered row by row
 * from 0 to 8, so a cell's neighbour above is its index minus 3, below plus 3, left minus 1 and
 * right plus 1. StartGame launches a timed intro coroutine that opens the gift box, lays out the
 * level's blocks and enables clicks; after that, play is driven by the three pointer callbacks
 * each block receives in ShowBlocks. OnDrag slides the held block one cell at a time through the
 * drag proxy, and OnPointerUp snaps or reverts it; when the block lands beside a block with the
 * same index, OnPointerUp hands both to DestroyBlocks, which counts pairs and either starts the
 * next level or runs FinishGame. The drag proxy's indices and direction flags, together with the
 * puzzle widget's per-cell bItem references, are the state these methods share, and ShowGuide,
 * handed to the tip widget, scans that same grid to choose a drag hint.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using MoveBlocksAudio = Hotfix.ChineseCharacter.R.Main.OpenGift.opengiftmoveblocks_seg.audio;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftMoveBlocksSceneMediator : OpenGiftBaseSceneMediator
    {
        public const string NAME = "OpenGiftMoveBlocksSceneMediator";
        
        /// <summary>
        /// Cast with as, so it is null when the view component passed in is of another type; nearly
        /// every method below dereferences it.
        /// </summary>
        private readonly OpenGiftMoveBlocksSceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// Holds the drag state the pointer callbacks share: currentIndex (cell the held block
        /// started from or last settled in), moveToIndex (cell it is heading for, -1 for none),
        /// targetIndex (matched neighbour, -1 until a match), the four direction flags and the pair
        /// counters.
        /// </summary>
        private OpenGiftMoveBlocksProxy _moveBlockProxy;
        private GiftBoxControllerWidget _boxController;
        /// <summary>
        /// Owns the grid: areaController[(int)currentLevel] is the cell array of the current level,
        /// each cell with a woodBlocks anchor, a placeAreaTrans parent, a nearPosIndex list and the
        /// bItem block standing on it, null when the cell is empty.
        /// </summary>
        private PuzzlePresetWidget _puzzlePre;
        
        public GameObject redCharacterEffect;
        /// <summary>
        /// Built by LoadCharacterEffectAndShadowCam and passed to ShowCharacter on each pair; it
        /// stays null if loading returned early because the mediator was destroyed.
        /// </summary>
        private CharacterEffectWidget _loadRedCharacterEffect;

        /// <summary>
        /// Block currently held by the pointer; OnPointerUp acts only on this same block, and it is
        /// cleared once that block is paired.
        /// </summary>
        private BlockItemWidget _currentBI;

        /// <summary>
        /// Set when the final pair of the last level is destroyed; from then on the pointer
        /// callbacks and ShowGuide return at once.
        /// </summary>
        private bool _isFinish;

        /// <summary>
        /// Handles for the intro, Final and FinishGame coroutines, kept so OnRemoved can stop them.
        /// </summary>
        private CoroutineID _startGameCor;
        private CoroutineID _gameOverCor;
        private CoroutineID _finishCor;

        /// <summary>
        /// True between an accepted pointer-down and its pointer-up, so a second block cannot be
        /// grabbed while one is held.
        /// </summary>
        private bool _isDown;
     
        /// <summary>
        /// Filled by GetWords; ShowBlocks indexes it by block index, shifted by 4 on the second
        /// level, so it must hold at least 4 more entries than the highest block index used there.
        /// </summary>
        private List<string> _characterList = new List<string>();
        
        public OpenGiftMoveBlocksSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as OpenGiftMoveBlocksSceneView;
            _sscene = scene;
        }
        
        public override void ManualBindUI()
        {
        }

        /// <summary>
        /// Adds this game's drag proxy and the character-effect proxy to the list the base call
        /// starts; OnInitData later fetches the drag proxy from the facade by name, so it only
        /// finds it once this registration has been applied.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            _registerProxy.Add(new OpenGiftMoveBlocksProxy());
            _registerProxy.Add(new CharacterEffectProxy());
            return _registerProxy;
        }

        /// <summary>
        /// Registers no command types of its own and returns null rather than an empty dictionary.
        /// </summary>
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
        }

        public override void OnInitData()
        {
            base.OnInitData();
            // The pointer callbacks all dereference _moveBlockProxy, so they depend on this lookup
            // having run.
            _moveBlockProxy = AppCore.Facade.GetProxy<OpenGiftMoveBlocksProxy>("OpenGiftMoveBlocksProxy");
        }
        
        /// <summary>
        /// Extends the base class's clip list with the background track StartGame plays and every
        /// clip listed in this segment's sound and voice groups.
        /// </summary>
        public override List<string> GetAllAudioClip()
        {
            var audioList = base.GetAllAudioClip();
            audioList.Add("opengiftmoveblocks.seg/audio/bgmcggg01020.ogg"); 
            audioList.AddRange(MoveBlocksAudio.sound.all);
            audioList.AddRange(MoveBlocksAudio.voice.all);
            return audioList;
        }

        /// <summary>
        /// The puzzle widget is created under the view's pool object and initialised with the
        /// BlocksParents transform before the base widget setup runs.
        /// </summary>
        public override void OnInitWidget()
        {
            _puzzlePre = AddWidget<PuzzlePresetWidget>(_view.Pools.transform);
            _puzzlePre.Init(_view.BlocksParents.transform);
            base.OnInitWidget();
            
        }

        /// <summary>
        /// Starts the segment's background track, then the intro coroutine, whose handle is kept so
        /// OnRemoved can stop it.
        /// </summary>
        protected override void StartGame()
        {
            SendNotification("audioplaymanagercmds_play_bgm", "opengiftmoveblocks.seg/audio/bgmcggg01020.ogg", BgmAudioType.None);
            _startGameCor = ChineseCharacterUtility.StartCor(StartGameMethod());
        }

        /// <summary>
        /// UniTask's SuppressCancellationThrow turns a cancelled Token into a result instead of an
        /// exception, so cancelling ends the load quietly for the caller.
        /// </summary>
        public override UniTask GameLoadAsyncMethod()
        {
            return LoadCharacterEffectAndShadowCam().SuppressCancellationThrow();
        }

        /// <summary>
        /// Loads and wires the shadow render texture, then instantiates the character effect
        /// prefab, checking Destroyed after each await.
        /// </summary>
        private async UniTask LoadCharacterEffectAndShadowCam()
        {
            var shadowRenderTextureRes = await AppCore.Res.LoadAsync<RenderTexture>("opengiftmoveblocks.seg/texture/shadow.rendertexture", Token);
            
            // Once the mediator is destroyed the method returns without touching the view, leaving
            // _loadRedCharacterEffect null.
            if(Destroyed) return;
            
            // When the texture did not load, the shadow camera is left as it was and only the
            // effect loading continues.
            if (shadowRenderTextureRes.IsLoaded)
            {
                _view.ShadowCamera.targetTexture = shadowRenderTextureRes.Result;
                _view.ShadowCamera.enabled = true;
                // The same texture becomes _MainTex of the material on the shadow camera's parent
                // mesh, so that mesh shows what the camera renders.
                _view.ShadowCamera.transform.parent.GetComponent<MeshRenderer>().material.SetTexture("_MainTex",shadowRenderTextureRes.Result);
            }
            
            var characterEffectRes = await AppCore.Res.LoadAsync<GameObject>("opengiftmoveblocks.seg/prefab/charactereffect.prefab", Token);
            
            if(Destroyed) return;

            // The instance is parented under CharacterEF and wrapped in a widget, and the effect
            // is prepared for the first lesson word with type 少位移字, which needs GetLessonWords to
            // return at least one word.
            GameObject characterEffect = Object.Instantiate(characterEffectRes.Result, _view.CharacterEF.transform);
            _loadRedCharacterEffect = AddWidget<CharacterEffectWidget>(characterEffect.transform);
            _loadRedCharacterEffect.GetCharacterEffect(_proxy.GetLessonWords()[0],CharacterEffectType.少位移字);

            // The instance starts inactive; only the widget reference is used later, in
            // ShowCharacter.
            characterEffect.SetActive(false);
        }
        
        
        /// <summary>
        /// Builds the gift-box controller with the proxy, the upper UI camera and FinalEF as its
        /// callback, which is the only route in this class to Final and FinishGameMethod.
        /// </summary>
        protected override void InitGiftCharacter(Transform playerRt, Transform spriteRt)
        {
            _boxController = AddWidget<GiftBoxControllerWidget>(_view.GiftCharacterObj.transform);
            _boxController.Init(_proxy,_sceneCameraWidget.UpUICamera, FinalEF);
            _boxController.SetCommonUI(playerRt, spriteRt);
        }
        
        
        /// <summary>
        /// Blocks stay unclickable until the loop at the end, which runs after 9.25 s of fixed
        /// waits plus the length of whichever voice clip is chosen.
        /// </summary>
        private IEnumerator StartGameMethod()
        {
            // GetWords must run before ShowBlocks starts, because ShowBlocks reads _characterList
            // to label each block.
            GetWords();
            
            yield return Coro.Wait(0.15f);
            
            // ShowBlocks runs as its own coroutine without a kept handle, so the intro keeps its
            // own timing while the layout is built.
            ChineseCharacterUtility.StartCor(ShowBlocks());
            
            yield return Coro.Wait(0.1f);
            
            _boxController.boxAnim.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.InQuint).SetLink(_boxController.boxAnim.gameObject);
            
            yield return Coro.Wait(0.2f);
            
            _boxController.JumpOut();

            yield return Coro.Wait(1.4f);
            
            _boxController.ShowBlocks();
            
            yield return Coro.Wait(0.4f);
            
            _view.BlocksAnim.SetTrigger("Show");
            
            yield return Coro.Wait(3.1f);
            
            // The voice line depends on the base proxy's IsComplete, and the coroutine waits for
            // the returned clip's full length before moving the camera.
            if (_proxy.IsComplete())
            {
                yield return Coro.Wait(Audio.Voice.Play("opengiftmoveblocks.seg/audio/voice/vgg05002.ogg",false).Length);
            }
            else
            {
                yield return Coro.Wait(Audio.Voice.Play("opengiftmoveblocks.seg/audio/voice/vgg05001.ogg",false).Length);
            }

            var parentTrans = _view.BlocksAnim.transform.parent;
            
            // The camera move takes 1 second, and the tweens below start 0.7 s in, overlapping its
            // end; SetLink ties each tween to the GameObject so DOTween kills it if that object is
            // destroyed.
            _sceneCameraWidget.DoChangeToTarget(_view.DownCamTrans, 1f, null, Ease.Linear, Ease.InQuad);
            
            yield return Coro.Wait(0.7f);
            
            parentTrans.DOLocalMove(new Vector3(-0.27f,-0.01f,0.04f), 0.3f).SetLink(parentTrans.gameObject);
            
            parentTrans.DOScale(Vector3.one * 0.88f, 0.3f).SetLink(parentTrans.gameObject);
            
            // Shadows stay hidden for the whole puzzle; FinishGame turns them back on.
            _view.Shadows.SetActive(false);
            
            yield return Coro.Wait(0.8f);
            
            List<Vector3> vectorsList = new List<Vector3>();
            Vector3 newVector3 =
                _sceneCameraWidget.SelfCamera.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][4].woodBlocks.position);
            vectorsList.Add(newVector3);
            
            Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01101.ogg", Token);
            
            yield return Coro.Wait(0.2f);
            
            // Once the layout allows blocks to be shown, four actions are registered with the tip
            // widget: ShowGuide, a drag-guide hide that is skipped on TV, a voice prompt, and an
            // empty one.
            _puzzlePre.CanShowBlocks(() =>
            {
                _tipControlWidget.InitTip(() =>
                {
                    ShowGuide();
                }, ()=>
                {
                    if (ChineseCharacterUtility.IsTV()) return;
                    AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
                }, ()=>
                {
                    Audio.Voice.PlayAsync("opengiftmoveblocks.seg/audio/voice/vgg05003.ogg", Token);
                }, () =>
                {
                   
                });
            });
            
            // The progress bar is shown here and raised once per pair in DestroyBlocks.
            SendNotification("opengiftcommoncmds_show_progress_bar");
            
            yield return Coro.Wait(2f);
            
            // Starts the tip timer with 0 and 12; OnPointerUp and the second level restart it with
            // 5 and 9.5.
            _tipControlWidget.InvokeTip(0,12);
            
            yield return Coro.Wait(0.2f);
            
            // Only cells that hold a block are made clickable; empty cells are skipped.
            for (var i = 0; i < _puzzlePre.areaController[(int)_puzzlePre.currentLevel].Length; i++)
            {
                if (_puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].bItem != null)
                {
                    _puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].bItem.SetClickable(true);
                }
            }
        }
        
        /// <summary>
        /// Copies the question words into a new list, so later changes to the proxy's collection do
        /// not reach the block labels.
        /// </summary>
        private void GetWords()
        {
            var words = _proxy.GetQuestionWords();
            
            _characterList = new List<string>(words);
        }

        /// <summary>
        /// Lays out the current level and initialises each block with the ray point, the scene
        /// camera, its label and the three pointer callbacks; it runs from the intro and again from
        /// DestroyBlocks after a level change.
        /// </summary>
        private IEnumerator ShowBlocks()
        {
            _puzzlePre.SetPuzzle(_puzzlePre.GetPuzzle());

            yield return Coro.Wait(0.1f);
            
            for (var i = 0; i < _puzzlePre.blockItemWidgetList.Count; i++)
            {
                // Null entries in blockItemWidgetList are skipped.
                if (_puzzlePre.blockItemWidgetList[i] != null)
                {
                    // Level One labels a block with _characterList[index]; any other level shifts
                    // by 4, so block index 2 there shows _characterList[6].
                    if (_puzzlePre.currentLevel == Level.One)
                    {
                        _puzzlePre.blockItemWidgetList[i].Init(_view.RayPoint, false, _sceneCameraWidget.SelfCamera,
                            _characterList[_puzzlePre.blockItemWidgetList[i].index], OnPointerDown,
                            OnPointerUp,  OnDrag);
                    }
                    else
                    {
                        _puzzlePre.blockItemWidgetList[i].Init(_view.RayPoint, false, _sceneCameraWidget.SelfCamera,
                            _characterList[4+_puzzlePre.blockItemWidgetList[i].index], OnPointerDown, OnPointerUp,  OnDrag);
                    }
                    
                }
            }

            // DestroyBlocks cancels the tip before a level change, so on Level Two the timer is
            // restarted here with the same 5 and 9.5 used after each drop.
            if (_puzzlePre.currentLevel == Level.Two)
            {
                _puzzlePre.CanShowBlocks(() =>
                {
                    _tipControlWidget.InvokeTip(5, 9.5f); 
                });
            }
        } 
        
        /// <summary>
        /// Accepts a grab only while the game runs and no block is held; it records the block and
        /// its cell as currentIndex, calls SetDownUpLeftRightMoving(true) before any drag so
        /// OnDrag's direction flags start fresh, and cancels any pending tip.
        /// </summary>
        private void OnPointerDown(BlockItemWidget bi)
        {
            if (_isFinish || _isDown)
            {
                return;
            }
            _isDown = true;
            
            _moveBlockProxy.SetDownUpLeftRightMoving(true);
            _currentBI = bi;
            
            _moveBlockProxy.currentIndex = bi.posIndex;
            
            // -1 in both means no destination and no match yet; OnDrag and OnPointerUp test these
            // for >= 0.
            _moveBlockProxy.targetIndex = -1;
            _moveBlockProxy.moveToIndex = -1;
            
            _tipControlWidget.CancelTip(false);
        }

        /// <summary>
        /// Releases only the block that was grabbed; with a destination chosen it either snaps the
        /// block into that cell and looks for a twin beside it, or returns it to currentIndex, and
        /// with no destination nothing moves here.
        /// </summary>
        private void OnPointerUp(BlockItemWidget bi)
        {
            if (_isFinish || !_isDown || bi != _currentBI)
            {
                return;
            }
            _isDown = false;
            // The tip timer restarts on every accepted release, even when a pair is found below;
            // DestroyBlocks may cancel it again before a level change.
            _tipControlWidget.InvokeTip(5, 9.5f); 
            
            _moveBlockProxy.SetDownUpLeftRightMoving(false);
            
            // moveToIndex stays -1 when OnDrag never found an open neighbour, in which case
            // neither this branch nor the final update runs.
            if (_moveBlockProxy.moveToIndex >= 0)
            {
                // A drop within 0.25 world units of the destination anchor counts; farther away
                // the block goes back to where the grab began.
                if (Vector3.Distance(bi.transform.position,
                        _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.moveToIndex]
                            .woodBlocks.position) <= 0.25f)
                {
                    bi.transform.position = _puzzlePre
                        .areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.moveToIndex].woodBlocks.position;

                    // Scans the destination's nearPosIndex for a block sharing bi.index; the first
                    // hit forms the pair and ends the method.
                    for (var i = 0;
                         i < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.moveToIndex]
                             .nearPosIndex.Count;
                         i++)
                    {
                        var nearIndex = _puzzlePre
                            .areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.moveToIndex].nearPosIndex[i];
                        // bItem is null-checked before its index is read, since empty cells hold
                        // null.
                        if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem != null &&
                            _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem.index ==
                            bi.index)
                        {
                            // Every block becomes unclickable while the pair plays out;
                            // DestroyBlocks re-enables the survivors after 0.4 s if the level is
                            // not done.
                            for (var j = 0;
                                 j < _puzzlePre.areaController[(int) _puzzlePre.currentLevel].Length;
                                 j++)
                            {
                                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][j].bItem != null)
                                {
                                    _puzzlePre.areaController[(int) _puzzlePre.currentLevel][j].bItem.SetClickable(false);
                                }
                            }

                            _proxy.PlayWordAudio(bi.character);
                            if (!_sceneCameraWidget.UpUICamera.enabled)
                            {
                                _sceneCameraWidget.UpUICamera.enabled = true;
                            }

                            bi.ShowCharacter(_loadRedCharacterEffect);
                            bi.SetClickable(false);
                            // targetIndex becomes >= 0 here, recording the match.
                            _moveBlockProxy.targetIndex = nearIndex;
                            // The origin cell is emptied now; the drop cell is cleared later
                            // inside DestroyBlocks.
                            if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.currentIndex]
                                    .bItem !=
                                null)
                            {
                                _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.currentIndex]
                                    .bItem = null;
                            }

                            // With _currentBI cleared, a later pointer-up for this block fails the
                            // check at the top and is ignored.
                            _currentBI = null;
                            // DestroyBlocks receives the twin's cell, the drop cell and the
                            // dropped block.
                            DestroyBlocks(nearIndex, _moveBlockProxy.moveToIndex, bi);
                            return;
                        }
                    }
                }
                else
                {
                    // Reverting restores posIndex and resets moveToIndex to -1, which also skips
                    // the update below, then puts the block back on and under the origin cell and
                    // records it there.
                    bi.posIndex = _moveBlockProxy.currentIndex; 
                    _moveBlockProxy.moveToIndex = -1;
                    
                    bi.transform.position =
                        _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.currentIndex]
                            .woodBlocks
                            .position;
                    bi.transform.parent = _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.currentIndex]
                        .placeAreaTrans;

                    _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.currentIndex].bItem = bi;
                }
            }

            // Reached for a drop with no twin beside it: the origin is cleared first and the
            // destination set second, so when both are the same cell, as after OnDrag already
            // moved currentIndex there, the block still ends up recorded.
            if (_moveBlockProxy.targetIndex < 0 && _moveBlockProxy.moveToIndex >= 0)
            {
                bi.posIndex = _moveBlockProxy.moveToIndex;
                _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.currentIndex].bItem = null;
                _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.moveToIndex].bItem = bi;
            }
        }

        /// <summary>
        /// Runs on every drag update; the four checks pick at most one open neighbour to aim for,
        /// clearing the other three flags so the block is locked to that direction until it
        /// arrives, and the rest moves it toward that cell or snaps it in.
        /// </summary>
        private void OnDrag(BlockItemWidget bi)
        {
            if (_isFinish)
            {
                return;
            }
            
            // GetDirection returns a single Direction, so at most one of the four checks below can
            // pass on an update.
            _moveBlockProxy.direction = bi.GetDirection();
            
            // Up needs posIndex - 3 >= 0: from 4 the target is 1, while from 2 the result -1
            // fails.
            if (_moveBlockProxy.direction == Direction.Up && 
                (bi.posIndex-3) >= 0 && 
                _puzzlePre.areaController[(int)_puzzlePre.currentLevel][bi.posIndex - 3].bItem == null &&
                _moveBlockProxy.isUp)
            {
                _moveBlockProxy.isDown = false;
                _moveBlockProxy.isLeft = false;
                _moveBlockProxy.isRight = false;
                
                _moveBlockProxy.moveToIndex = bi.posIndex - 3;
            }
            // Down needs posIndex + 3 <= 8: from 5 the target is 8, while from 6 it would be 9 and
            // fails.
            if (_moveBlockProxy.direction == Direction.Down && 
                (bi.posIndex+3) <= 8 && 
                _puzzlePre.areaController[(int)_puzzlePre.currentLevel][bi.posIndex + 3].bItem == null &&
                _moveBlockProxy.isDown)
            {
                _moveBlockProxy.isUp = false;
                _moveBlockProxy.isLeft = false;
                _moveBlockProxy.isRight = false;

                _moveBlockProxy.moveToIndex = bi.posIndex + 3;
            }
            // Left is barred in column 0: from 3, 3 % 3 == 0, so the block cannot wrap to cell 2
            // at the end of the row above.
            if (_moveBlockProxy.direction == Direction.Left && 
                bi.posIndex % 3 != 0 && 
                _puzzlePre.areaController[(int)_puzzlePre.currentLevel][bi.posIndex -1].bItem == null &&
                _moveBlockProxy.isLeft)
            {
                _moveBlockProxy.isDown = false;
                _moveBlockProxy.isUp = false;
                _moveBlockProxy.isRight = false;
                
                _moveBlockProxy.moveToIndex = bi.posIndex - 1;
            }
            // Right is barred in column 2: from 5, 5 % 3 == 2, so the block cannot wrap to cell 6.
            if (_moveBlockProxy.direction == Direction.Right && 
                bi.posIndex % 3 != 2 && 
                _puzzlePre.areaController[(int)_puzzlePre.currentLevel][bi.posIndex + 1].bItem == null &&
                _moveBlockProxy.isRight)
            {
                _moveBlockProxy.isDown = false;
                _moveBlockProxy.isUp = false;
                _moveBlockProxy.isLeft = false;
                
                _moveBlockProxy.moveToIndex = bi.posIndex + 1;
            }

            // Moves only when a destination other than the block's own cell exists within the 0 to
            // 8 range of the grid.
            if (bi.posIndex != _moveBlockProxy.moveToIndex && _moveBlockProxy.moveToIndex >= 0 && _moveBlockProxy.moveToIndex <= 8)
            {
                // More than 0.1 units away, the proxy's move method for the matching offset
                // carries the block; the slide sound plays only while isMoving is true, and
                // clearing it keeps the sound from replaying on each update.
                if (Vector3.Distance(bi.transform.position,
                        _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.moveToIndex]
                            .woodBlocks
                            .position) > 0.1f)
                {
                    if (_moveBlockProxy.moveToIndex == bi.posIndex - 1)
                    {
                        if (_moveBlockProxy.isMoving)
                        {
                            Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01020.ogg", Token);
                            _moveBlockProxy.isMoving = false;
                        }
                        _moveBlockProxy.MoveToLeft(bi, _puzzlePre);
                    }
                    else if (_moveBlockProxy.moveToIndex == bi.posIndex - 3)
                    {
                        if (_moveBlockProxy.isMoving)
                        {
                            Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01020.ogg", Token);
                            _moveBlockProxy.isMoving = false;
                        }
                        _moveBlockProxy.MoveToUp(bi, _puzzlePre);
                    }
                    else if (_moveBlockProxy.moveToIndex == bi.posIndex + 1)
                    {
                        if (_moveBlockProxy.isMoving)
                        {
                            Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01020.ogg", Token);
                            _moveBlockProxy.isMoving = false;
                        }
                        _moveBlockProxy.MoveToRight(bi, _puzzlePre);
                    }
                    else if (_moveBlockProxy.moveToIndex == bi.posIndex + 3)
                    {
                        if (_moveBlockProxy.isMoving)
                        {
                            Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01020.ogg", Token);
                            _moveBlockProxy.isMoving = false;
                        }
                        _moveBlockProxy.MoveToDown(bi, _puzzlePre);
                    }
                }
                else
                {
                    // Within 0.1 units the block is snapped in; the test passes whenever any
                    // direction flag is cleared, which holds after one of the checks above chose
                    // this direction.
                    if (!_moveBlockProxy.isUp || !_moveBlockProxy.isDown || !_moveBlockProxy.isLeft ||
                        !_moveBlockProxy.isRight)
                    {
                        bi.transform.position = _puzzlePre
                            .areaController[(int) _puzzlePre.currentLevel][_moveBlockProxy.moveToIndex].woodBlocks
                            .position;

                        // posIndex and currentIndex both advance, the direction resets and the
                        // flags are set again, so one drag can chain steps: held at 4 and dragged
                        // up to 1, the next update may carry it on from 1.
                        bi.posIndex = _moveBlockProxy.moveToIndex;
                        _moveBlockProxy.currentIndex = bi.posIndex;


                        _moveBlockProxy.direction = Direction.None;
                        _moveBlockProxy.SetDownUpLeftRightMoving(true);

                        bi.SerLastPos();
                    }
                }
            }
        }
        
        /// <summary>
        /// Plays a pair out in two 0.2 s Invoke steps: first the sound and MoveCorrect on both
        /// blocks, then destroying their Block objects, clearing both cells and counting the pair;
        /// index is the twin's cell and tempMoveIndex the drop cell.
        /// </summary>
        private void DestroyBlocks(int index, int tempMoveIndex, BlockItemWidget bi)
        {
            ChineseCharacterUtility.Invoke(() =>
            {
                Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01102.ogg", Token);
                
                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][index].bItem != null)
                {
                    _puzzlePre.areaController[(int) _puzzlePre.currentLevel][index].bItem.MoveCorrect();
                }

                if (bi != null)
                {
                    bi.MoveCorrect();
                }

                ChineseCharacterUtility.Invoke(() =>
                {
                    if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][index].bItem != null &&
                        _puzzlePre.areaController[(int) _puzzlePre.currentLevel][index].bItem.Block != null)
                    {
                        _puzzlePre.areaController[(int) _puzzlePre.currentLevel][index].bItem.Block.SetActive(false);
                        Object.DestroyImmediate(
                            _puzzlePre.areaController[(int) _puzzlePre.currentLevel][index].bItem.Block);
                    }

                    if (bi != null && bi.Block != null)
                    {
                        bi.Block.SetActive(false);
                        Object.DestroyImmediate(bi.Block);
                    }

                    // Setting both cells to null is what the click loop below, OnDrag and
                    // ShowGuide read as empty.
                    if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][index].bItem != null)
                    {
                        _puzzlePre.areaController[(int) _puzzlePre.currentLevel][index].bItem = null;
                    }

                    if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][tempMoveIndex].bItem != null)
                    {
                        _puzzlePre.areaController[(int) _puzzlePre.currentLevel][tempMoveIndex].bItem = null;
                    }

                    // The progress bar is raised once per pair; when currentPairedNum reaches
                    // targetPairedNum the level ends.
                    _moveBlockProxy.currentPairedNum += 1;
                    SendNotification("opengiftcommoncmds_up_progress_bar");
                    if (_moveBlockProxy.currentPairedNum >= _moveBlockProxy.targetPairedNum)
                    {
                        // Only a level whose integer value is below 1 advances; any other ends the
                        // game.
                        if ((int) _puzzlePre.currentLevel < 1)
                        {
                            _tipControlWidget.CancelTip(false);
                            _puzzlePre.currentLevel = _puzzlePre.currentLevel + 1;
                            // The count is reset 0.7 s later, inside the same delayed action that
                            // lays out the next level, so until then it still reads as reached.
                            ChineseCharacterUtility.Invoke(() =>
                            {
                                ChineseCharacterUtility.StartCor(ShowBlocks());
                                _moveBlockProxy.currentPairedNum = 0;
                            }, 0.7f);
                        }
                        else
                        {
                            // _isFinish is set before FinishGame starts so the callbacks and
                            // ShowGuide stop at once, and an earlier FinishGame coroutine, if one
                            // exists, is removed first.
                            _isFinish = true;
                            if(_finishCor!=null) 
                                ChineseCharacterUtility.RemoveCor(_finishCor);
                            _finishCor = ChineseCharacterUtility.StartCor(FinishGame());
                        }
                    }
                    else
                    {
                        // When pairs remain, every remaining block becomes clickable again,
                        // undoing the lock set in OnPointerUp.
                        for (var i = 0; i < _puzzlePre.areaController[(int) _puzzlePre.currentLevel].Length; i++)
                        {
                            if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].bItem != null)
                            {
                                _puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].bItem.SetClickable(true);
                            }
                        }
                    }
                }, 0.2f);
            },0.2f);
        }

        /// <summary>
        /// Ends the puzzle: after 0.9 s the whole block parent is disabled and destroyed, the
        /// camera returns to InitCamTrans, shadows return, and 1 s later the box opens while the
        /// closing voice plays.
        /// </summary>
        private IEnumerator FinishGame()
        {
            _tipControlWidget.CancelTip(false);
            
            yield return Coro.Wait(0.9f);
            
            // After this point nothing may touch the grid's transforms; _isFinish already stops
            // the pointer callbacks and ShowGuide.
            _view.BlocksParents.SetActive(false);
            Object.DestroyImmediate(_view.BlocksParents);
            
            _sceneCameraWidget.DoChangeToTarget(_view.InitCamTrans, 1f, null, Ease.Linear, Ease.OutQuad);
            
            _view.Shadows.SetActive(true);
            
            yield return Coro.Wait(1f);
            
            _boxController.OpenBox();
            
            yield return Coro.Wait(Audio.Voice.Play("opengiftmoveblocks.seg/audio/voice/vgg05004.ogg",false).Length);
        }

        /// <summary>
        /// Callback handed to the box controller in InitGiftCharacter; the handle is kept so
        /// OnRemoved can stop the coroutine.
        /// </summary>
        private void FinalEF()
        {
            _gameOverCor = ChineseCharacterUtility.StartCor(Final());
        }

        /// <summary>
        /// Closes the box after 0.2 s and calls the base class's FinishGameMethod 1 s later, split
        /// into two 0.5 s waits.
        /// </summary>
        private IEnumerator Final()
        {
            yield return Coro.Wait(0.2f);
            
            _boxController.Close();

            yield return Coro.Wait(0.5f);

            yield return Coro.Wait(0.5f);
            
            FinishGameMethod();
        }

        /// <summary>
        /// Picks one drag hint by running pattern searches in turn and stopping at the first that
        /// sends appcmd_show_drag_guide with a start and an end point; grid positions go from the
        /// scene camera's screen space into the UI camera's world space so the guide matches what
        /// the player sees.
        /// </summary>
        private void ShowGuide()
        {
            if (_isFinish)
            {
                return;
            }
            
            var selfCam = _sceneCameraWidget.SelfCamera;
            
            //空盘 滑动 相同
            for (var i = 0; i < _puzzlePre.areaController[(int) _puzzlePre.currentLevel].Length; i++)
            {
                // First search: an empty cell i with two listed neighbours whose blocks share an
                // index; the hint drags the first of them into i, putting it beside its twin.
                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].bItem == null)
                {
                    var endT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].placeAreaTrans.position));
                    var startT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][0].placeAreaTrans.position));

                    for (var j = 0; j < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].nearPosIndex.Count; j++)
                    {
                        var nearIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].nearPosIndex[j];
                        if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem != null)
                        {
                            // k starts at j + 1, so each pair of neighbours is compared once and
                            // no cell with itself.
                            for (int k = j+1; k < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].nearPosIndex.Count; k++)
                            {
                                var otherNearIndex = _puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].nearPosIndex[k];
                                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][otherNearIndex].bItem != null && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][otherNearIndex].bItem.index == _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem.index)
                                {
                                    // This search takes its start point from the block's own
                                    // transform, while the other searches use a cell's
                                    // placeAreaTrans.
                                    startT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].bItem.gameObject.transform.position));
                                    AppCore.Facade.SendNotification("appcmd_show_drag_guide", startT, endT);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            
            //空盘 滑动 不相同
            for (var i = 0; i < _puzzlePre.areaController[(int) _puzzlePre.currentLevel].Length; i++)
            {
                // Second search: an empty cell i next to an occupied cell nearIndex whose other
                // neighbours hold a matching pair; the hint drags nearIndex's block into i,
                // opening nearIndex so one of the pair can slide in beside the other.
                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].bItem == null)
                {
                    var endT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].placeAreaTrans.position));

                    for (var j = 0; j < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].nearPosIndex.Count; j++)
                    {
                        var nearIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].nearPosIndex[j];
                        if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem != null)
                        {
                            for (int k = 0; k < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].nearPosIndex.Count; k++)
                            {
                                var otherNearIndex = _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].nearPosIndex[k];
                                // Cell i itself is skipped, and a lastIndex equal to i fails the
                                // bItem check because i is empty.
                                if (otherNearIndex != i)
                                {
                                    if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][otherNearIndex].bItem != null)
                                    {
                                        for (int l = k+1; l < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].nearPosIndex.Count; l++)
                                        {
                                            var lastIndex = _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].nearPosIndex[l];
                                            if ( _puzzlePre.areaController[(int) _puzzlePre.currentLevel][lastIndex].bItem != null && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][otherNearIndex].bItem.index == _puzzlePre.areaController[(int) _puzzlePre.currentLevel][lastIndex].bItem.index)
                                            {
                                                var startT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].placeAreaTrans.position));
                                                AppCore.Facade.SendNotification("appcmd_show_drag_guide", startT, endT);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
          
            //跟随滑动 提示
            if (_currentBI != null)
            {
                // Third search, only while a block is held: looks for another block with the same
                // index as the one on the held cell, and handles only twins in a lower row and a
                // different column.
                for (var i = 0; i < _puzzlePre.areaController[(int) _puzzlePre.currentLevel].Length; i++)
                {
                    if (_puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].bItem != null && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_currentBI.posIndex].bItem.index == _puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].bItem.index)
                    {
                        // Twin lower and to the right, for example held at 0 with the twin at 8:
                        // the hint needs an empty listed neighbour with a higher index, such as 1
                        // or 3, that has an empty right or lower neighbour of its own.
                        if (_currentBI.posIndex % 3 < i % 3 && _currentBI.posIndex / 3 < i / 3)
                        {
                            int nearIndex = 0;
                            for (var j = 0; j < _puzzlePre.areaController[(int)_puzzlePre.currentLevel][_currentBI.posIndex].nearPosIndex.Count; j++)
                            {
                                nearIndex = _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_currentBI.posIndex].nearPosIndex[j];
                                if (nearIndex > _currentBI.posIndex && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem == null)
                                {
                                    var startT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].placeAreaTrans.position));
                                    for (var k = 0; k < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].nearPosIndex.Count; k++)
                                    {
                                        var nextIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].nearPosIndex[k];
                                        if (nextIndex == nearIndex+1 || nextIndex == nearIndex + 3)
                                        {
                                            if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nextIndex].bItem == null)
                                            {
                                                var endT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][_currentBI.posIndex].placeAreaTrans.position));
                                                // endT holds the held cell here, so the guide still
                                                // starts at the held block and ends at the free
                                                // neighbour.
                                                AppCore.Facade.SendNotification("appcmd_show_drag_guide", endT, startT);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        
                        // Twin lower and to the left, for example held at 2 with the twin at 6:
                        // the neighbour may not be the held cell plus 1 or minus 3, and it needs
                        // an empty left or lower neighbour.
                        if (_currentBI.posIndex % 3 > i % 3 && _currentBI.posIndex / 3 < i / 3)
                        {
                            int nearIndex = 0;
                            for (var j = 0; j < _puzzlePre.areaController[(int)_puzzlePre.currentLevel][_currentBI.posIndex].nearPosIndex.Count; j++)
                            {
                                nearIndex = _puzzlePre.areaController[(int) _puzzlePre.currentLevel][_currentBI.posIndex].nearPosIndex[j];
                                if (nearIndex != _currentBI.posIndex+1 && nearIndex != _currentBI.posIndex-3 && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem == null)
                                {
                                    var startT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].placeAreaTrans.position));
                                    for (var k = 0; k < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].nearPosIndex.Count; k++)
                                    {
                                        var nextIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].nearPosIndex[k];
                                        if (nextIndex == nearIndex-1 || nextIndex == nearIndex + 3)
                                        {
                                            if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nextIndex].bItem == null)
                                            {
                                                var endT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][_currentBI.posIndex].placeAreaTrans.position));
                                                AppCore.Facade.SendNotification("appcmd_show_drag_guide", endT, startT);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            //相同滑动 提示
            for (var i = 0; i < _puzzlePre.areaController[(int) _puzzlePre.currentLevel].Length; i++)
            {
                // Fourth search, no block in hand: every pair i < j of blocks sharing an index
                // where j lies in a lower row, using the same two placement rules but starting
                // from cell i; pairs in one row or one column get no hint here.
                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].bItem != null)
                {
                    for (var j = i+1; j < _puzzlePre.areaController[(int) _puzzlePre.currentLevel].Length; j++)
                    {
                        if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][j].bItem != null && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].bItem.index == _puzzlePre.areaController[(int) _puzzlePre.currentLevel][j].bItem.index)
                        {
                            // For example i = 1 and j = 5: column 1 < 2 and row 0 < 1, so an empty
                            // neighbour of 1 above index 1 is wanted, with an empty right or lower
                            // neighbour.
                            if (i % 3 < j % 3 && i / 3 < j / 3)
                            {
                                int nearIndex = 0;
                                for (var k = 0; k < _puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].nearPosIndex.Count; k++)
                                {
                                    nearIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].nearPosIndex[k];
                                    if (nearIndex > i && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem == null)
                                    {
                                        var endT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].placeAreaTrans.position));
                                        for (var l = 0; l < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].nearPosIndex.Count; l++)
                                        {
                                            var nextIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].nearPosIndex[l];
                                            if (nextIndex == nearIndex+1 || nextIndex == nearIndex + 3)
                                            {
                                                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nextIndex].bItem == null)
                                                {
                                                    var startT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].placeAreaTrans.position));
                                                    AppCore.Facade.SendNotification("appcmd_show_drag_guide", startT, endT);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            
                            if (i % 3 > j % 3 && i / 3 < j / 3)
                            {
                                int nearIndex = 0;
                                for (var k = 0; k < _puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].nearPosIndex.Count; k++)
                                {
                                    nearIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].nearPosIndex[k];
                                    if (nearIndex != i+1 && nearIndex != i-3 && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem == null)
                                    {
                                        var endT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].placeAreaTrans.position));
                                        for (var l = 0; l < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].nearPosIndex.Count; l++)
                                        {
                                            var nextIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].nearPosIndex[l];
                                            if (nextIndex == nearIndex-1 || nextIndex == nearIndex + 3)
                                            {
                                                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nextIndex].bItem == null)
                                                {
                                                    var startT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].placeAreaTrans.position));
                                                    AppCore.Facade.SendNotification("appcmd_show_drag_guide", startT, endT);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            for (var i = 0; i < _puzzlePre.areaController[(int) _puzzlePre.currentLevel].Length; i++)
            {
                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].bItem == null)
                {
                    var endT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].placeAreaTrans.position));
                    for (var j = 0; j < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].nearPosIndex.Count; j++)
                    {
                        var nearIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].nearPosIndex[j];
                        if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem != null)
                        {
                            for (int k = 0; k < _puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].nearPosIndex.Count; k++)
                            {
                                var darkIndex = _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].nearPosIndex[k];
                                if (darkIndex != i)
                                {
                                    if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][darkIndex].bItem != null)
                                    {
                                        for (var l = 0; l < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][darkIndex].nearPosIndex.Count; l++)
                                        {
                                            var nextdarkIndex = _puzzlePre.areaController[(int) _puzzlePre.currentLevel][darkIndex].nearPosIndex[l];
                                            if (nextdarkIndex != nearIndex && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nextdarkIndex].bItem!=null)
                                            {
                                                var startdarkIndex = nextdarkIndex;
                                                for (var m = l+1; m < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][darkIndex].nearPosIndex.Count; m++)
                                                {
                                                    var nextnearIndex = _puzzlePre.areaController[(int) _puzzlePre.currentLevel][darkIndex].nearPosIndex[m];
                                                    if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nextnearIndex].bItem != null && _puzzlePre.areaController[(int) _puzzlePre.currentLevel][startdarkIndex].bItem.index == _puzzlePre.areaController[(int) _puzzlePre.currentLevel][nextnearIndex].bItem.index && nextnearIndex != nearIndex)
                                                    {
                                                        var startT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].placeAreaTrans.position));
                                                        return;
                                                    }
                                                } 
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            for (var i = 0; i < _puzzlePre.areaController[(int) _puzzlePre.currentLevel].Length; i++)
            {
                if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].bItem == null)
                {
                    var endT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].placeAreaTrans.position));
                    for (var j = 0; j < _puzzlePre.areaController[(int) _puzzlePre.currentLevel][i].nearPosIndex.Count; j++)
                    {
                        var nearIndex = _puzzlePre.areaController[(int)_puzzlePre.currentLevel][i].nearPosIndex[j];
                        if (_puzzlePre.areaController[(int) _puzzlePre.currentLevel][nearIndex].bItem != null)
                        {
                            var startT = AppCore.UI.UICamera.ScreenToWorldPoint(selfCam.WorldToScreenPoint(_puzzlePre.areaController[(int)_puzzlePre.currentLevel][nearIndex].placeAreaTrans.position));
                            return;
                        }
                    }
                }
            }
        } 

        /// <summary>
        /// Stops the three tracked coroutines after the base teardown; handles that were never set
        /// are skipped.
        /// </summary>
        protected override void OnRemoved()
        {
            base.OnRemoved();
            if (_gameOverCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_gameOverCor);
            }
            
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            
            if (_finishCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_finishCor);
            }
        }
    }
}
