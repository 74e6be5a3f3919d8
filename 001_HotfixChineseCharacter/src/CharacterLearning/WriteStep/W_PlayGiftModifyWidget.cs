/*
 * Runs a writing-step game in which each stroke feedback spawns a key that flies into a lock on a
 * gift box, and finishing the character opens the box to show the character's model and cards.
 * Init loads the character card, term audio and model in the background and starts StartGame,
 * which shows the sprite and box and then hands off to the opening prologue. SpriteFlyToWritePanel
 * turns the sprite into the brush and enables writing. PlayFeedback counts strokes and passes the
 * finish callback only on the last one, then PlayFinishFeedback runs EndShow. Key objects are
 * pooled between _keyClones (idle) and _useKeyClones (in flight), and Skip returns them all to the
 * idle pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_PlayGiftModifyWidget : WriteInteractionBaseWidget
    {
        protected W_PlayGiftModifyWidget(Transform transform)
            : base(transform)
        {
        }

        #region finder

        public GameObject Gift { get; private set; }
        public GameObject Key { get; private set; }
        public GameObject ShowGiftEffect { get; private set; }

        public GameObject ChangeBrushEffect { get; private set; }

        public GameObject ChangeEffect { get; private set; }

        
        public const string AB = "writestep_playgiftmodify.seg/prefab/w_playgiftmodify.prefab";

        protected override void InitFinder()
        {
            base.InitFinder();
            Gift = BaseView.FindObject("礼物盒", transform);
            // The show effect is looked up under the gift box path, so this lookup depends on it
            // staying nested under that object in the prefab.
            ShowGiftEffect = BaseView.FindObject("礼物盒/礼物展示特效_道具", transform);
            Key = BaseView.FindObject("钥匙", transform);
            ChangeBrushEffect = BaseView.FindObject("变笔刷特效", transform);
            ChangeEffect = BaseView.FindObject("变身特效", transform);
        }

        #endregion

        #region 变量声明
        
        
        /// <summary>
        /// Created in Initialize and again in SetGameParameter; Init, the unlock coroutine, EndShow
        /// and Skip all drive the box through it.
        /// </summary>
        public GiftBoxManagerWidget giftBox;
        private List<SpriteAnimationType> _spriteGiftType;
        private List<SpriteAnimationType> _usedType;
        private string _character;
        private SpriteAnimationType _currentSpriteAnimationType;
        private GiftModelBaseWidget _currentModelBaseWidget;
        /// <summary>
        /// Filled by GetGiftModel; when it stays null, EndShow logs an error and falls back to a
        /// 1.5 second card reading time.
        /// </summary>
        private AudioClip _termsAudioClip;
        /// <summary>
        /// Handle of the StartGame coroutine, removed before a restart, on each stroke feedback and
        /// on Skip.
        /// </summary>
        private ILRSCoroutine.CoroutineID _startGameCor;
        /// <summary>
        /// Compared with the base's _totalStrokeCount to decide which feedback call carries the
        /// finish callback.
        /// </summary>
        private int _currentStrokeCount;
        /// <summary>
        /// Idle key clones ready for reuse; a key moves here from _useKeyClones once its flight
        /// ends.
        /// </summary>
        private List<Transform> _keyClones = new List<Transform>();
        private List<Transform> _useKeyClones = new List<Transform>();
        /// <summary>
        /// Index of the next lock to open; it is read before being incremented, so the first key
        /// targets lock 0.
        /// </summary>
        private int _currentCount;

        #endregion
        #region build congifs
        /// <summary>
        /// The interaction type and sprite name are assigned before base.Initialize, and the gift
        /// box widget is added only afterwards, when Gift must already be found.
        /// </summary>
        protected override void Initialize()
        {
            _wType = WritingInteractionType.PlayGift_Modify;
            _spriteNameList = new List<string>() { "太一" };
            base.Initialize();
            giftBox = AddWidget<GiftBoxManagerWidget>(Gift.transform);
        }  
        #endregion

        #region Start Game
        /// <summary>
        /// Repeats the setup from Initialize, replacing giftBox with a new widget on the same gift
        /// box transform.
        /// </summary>
        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.PlayGift_Modify;
            _spriteNameList = new List<string>() { "太一" };
            giftBox = AddWidget<GiftBoxManagerWidget>(Gift.transform);
        }
        public override async UniTask Init(int strokeCount, Action finish)
        {
            // The character is read before base.Init so the audio keys and model loading below use
            // the current one.
            _character = WriteStepProxy.CurCharacter;
            await base.Init(strokeCount, finish);
            // base.Init is awaited, so the widget may have been disposed or hidden in the
            // meantime; nothing is set up in that case.
            if (IsDisposed || !this.gameObject.activeSelf) return;
            // GetGiftModel is async void and is not awaited, so the model keeps loading while
            // StartGame already runs.
            GetGiftModel();
            _currentStrokeCount = 0;
            _currentCount = 0;
            giftBox.Init(strokeCount);
            if (_usedType == null)
            {
                _usedType = new List<SpriteAnimationType>();
            }
            // Removing any earlier StartGame coroutine keeps a second Init from running two intros
            // at once.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }

        protected override List<string> GetAllAudioClip()
        {
            List<string> audios = new List<string>();
            // Sound effects and voice clips of this segment are merged into one list for the base
            // to handle.
            audios.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_playgiftmodify_seg.audio.sound.all);
            audios.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_playgiftmodify_seg.audio.voice.all);
            return audios;
        }
        
        protected override void AddOpenAndEndingAudioKeys()
        {
            // The first-play flag picks one of two opening voice keys; EndShow sets that flag to
            // true.
            _openAudioKeys = new[]
            {
                WriteStepProxy.StorageGuideDataProxy.IsWFirstPlayGiftModify ? "writestep_playgiftmodify.seg/audio/voice/vxzty0310.ogg" : "writestep_playgiftmodify.seg/audio/voice/vxzty0309.ogg"
            };
            _endingAudioKeys = new[]
            {
                WriteStepProxy.SentenceAudio(_character)
            };
        }
        
        /// <summary>
        /// Each await is followed by a disposed/active check, because the widget can be closed
        /// while loading. SuppressCancellationThrow yields a tuple whose Item2 is the result, so a
        /// canceled load leaves Item2 at its default.
        /// </summary>
        private async void GetGiftModel()
        {
            await LoadAndInitCharacterCard(_character);
            if (IsDisposed || !this.gameObject.activeSelf) return;
            var resTuple = await WriteStepProxy.GetTermAudioName(_character).SuppressCancellationThrow();
            _termsAudioClip = resTuple.Item2;
            if (IsDisposed || !this.gameObject.activeSelf) return;
            var result = await WriteStepProxy.GetCharacterModel(_character)
                .SuppressCancellationThrow();
            var prefab = result.Item2;
            if (IsDisposed) return;
            var giftModelBase = UnityEngine.Object.Instantiate(prefab, giftBox.transform);
            // Any model widget from an earlier run is disposed first, so only one
            // GiftModelBaseWidget exists per run.
            if (_currentModelBaseWidget != null)
            {
                _currentModelBaseWidget.Dispose();
                _currentModelBaseWidget = null;
            }
			_currentModelBaseWidget = AddWidget<GiftModelBaseWidget>(giftModelBase.transform);
			_currentModelBaseWidget.Init(_character,_mainCamera, ShowGiftEffect,this);
        }

        protected override async UniTask LoadSprites()
        {
            // The prefab is stored under the same name as in _spriteNameList; on a failed or
            // canceled load the dictionary stays empty.
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();
            var resolver =
                await AppCore.Res.LoadAsync<GameObject>(
                    "writestep_playgiftmodify.seg/prefab/s_taiyi.prefab",
                    Token);
            if (IsDisposed || resolver == null || null == resolver.Result) return;
            _spriteLoadedPreDic.TryAdd("太一", resolver.Result);
        }

        private IEnumerator StartGame()
        {
            Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            // Timeline: 0.8 s after start the sprite and gift box appear, and 0.5 s later the
            // ready-to-write UI.
            yield return Coro.Wait(0.8f);
            ScaleShowSprite();
            giftBox.ShowGiftBox();
            yield return Coro.Wait(0.5f);
            ShowAndSetReadyToWriteUI("writestep_playgiftmodify.seg/audio/voice/vxzty0310.ogg");
            var isFirst = WriteStepProxy.StorageGuideDataProxy.IsWFirstPlayGiftModify;
            
            // The prologue runs as a separate coroutine whose handle is not kept in _startGameCor.
            ChineseCharacterUtility.StartCor(RefSObject, PlayOpenPrologueToWrite(isFirst));
        }

        protected override void ScaleShowSprite()
        {
            // The sprite is turned and set to Idle before the base scales it into view.
            _spritePrefab.transform.localEulerAngles = new Vector3(0, -20, 0);
            SetSpriteAnimator("Idle");
            base.ScaleShowSprite();
        }
        protected override float PlayOpenPrologue()
        {
            SetSpriteAnimator("Speak");
            return base.PlayOpenPrologue();
        }

        public override void StopOpenPrologue()
        {
            // Without an opening audio name there is nothing to stop, and the animator is left as
            // it is.
            if(string.IsNullOrEmpty(_openKeyAudioName))return;
            base.StopOpenPrologue();
            SetSpriteAnimator("Idle");
        }

        /// <summary>
        /// The sprite flies along a curve into the pen and turns into the brush. Example: start
        /// (0,0,0) and pen spot (2,0.3,0) give an end of (2,0,0) and a middle point of (1,-0,0)
        /// plus one unit up, (1,1,0).
        /// </summary>
        protected override IEnumerator SpriteFlyToWritePanel()
        {
            var spriteTf = _spritePrefab.transform;
            var spriteScale = spriteTf.localScale;
            // Moves the sprite to layer 13 during the flight; EndShow sets it back to 0.
            ChangeSpritePrefabLayer(13);
            Vector3[] wps = new Vector3[3];
            wps[0] = spriteTf.position;
            wps[2] = _spriteChangeToPenPos - Vector3.up * 0.3f;
            wps[1] = (wps[2] - wps[0]) / 2 + wps[0] + Vector3.up;
            spriteTf.DOLocalRotate(new Vector3(0, -45, 0), 0.3f).SetLink(_spritePrefab);
            yield return Coro.Wait(0.3f);
            spriteTf.DOPath(wps, 0.8f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(_spritePrefab);
            spriteTf.DOScale(spriteScale * 0.65f, 0.8f).SetLink(_spritePrefab);
            SetSpriteAnimator("Fly");
            yield return Coro.Wait(0.7f);
            // The change effect starts at 0.7 s, shortly before the 0.8 s path and scale tweens
            // end; the sprite is hidden 0.1 s later.
            PlaySpriteChangeEffect(ChangeBrushEffect, spriteTf);
            yield return Coro.Wait(0.1f);
            SetSpriteAnimator("Idle");
            _spritePrefab.SetActive(false);
            // While hidden, the sprite is moved next to the written word so it reappears there in
            // EndShow. DOKill stops any leftover tween from moving it back.
            if (_wordTf != null)
            {
                spriteTf.DOKill();
                Vector3 pos = _uiCamera.WorldToScreenPoint(_wordTf.position);
                spriteTf.position = UIPosToWorldPos(pos) - new Vector3(1f, 0.12f, 1f);
            }

            spriteTf.localEulerAngles = new Vector3(5, 40, 0);
            spriteTf.localScale = spriteScale;
            yield return Coro.Wait(0.1f);
            Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Writing is enabled only after the sprite has turned into the brush and the
            // pronunciation has been requested.
            Facade.SendNotification("writestepcmds_set_can_write_character");
        }

        /// <summary>
        /// Example with 3 total strokes: calls 1 and 2 pass null as finish and call 3 passes it, so
        /// finish runs only after the last key opens its lock; further calls also pass it because
        /// of the &gt;= check.
        /// </summary>
        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            _currentStrokeCount++;
            if (_currentStrokeCount >= _totalStrokeCount)
            {
                ChineseCharacterUtility.StartCor(RefSObject, PlayUnlockGiftBox(pos, rot, cb, finish));
            }
            else
            {
                ChineseCharacterUtility.StartCor(RefSObject, PlayUnlockGiftBox(pos, rot, cb, null));
            }
        }
           
        public override void PlayFinishFeedback(Action finish)
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndShow(finish));
        }

        private IEnumerator EndShow(Action finish)
        {
            // Marks the guide as played, so later runs choose the other opening voice in
            // AddOpenAndEndingAudioKeys.
            WriteStepProxy.StorageGuideDataProxy.IsWFirstPlayGiftModify = true;
            _saveWordPicture?.Invoke();
            Facade.SendNotification("writestepcmds_is_direct_show_common_write_ui", false);
            // Sequence: sprite changes back, chain hides, box opens, model and show effect appear,
            // box hides, then cards are shown and read before the model flow starts.
            PlaySpriteChangeEffect(ChangeEffect, _spritePrefab.transform);
            yield return Coro.Wait(0.1f);
            _spritePrefab.transform.localScale = _spriteScale;
            _spritePrefab.SetActive(true);
            SetSpriteAnimator("Idle");
            yield return Coro.Wait(0.5f);
            ChangeSpritePrefabLayer(0);
            giftBox.HideChain();
            yield return Coro.Wait(0.5f);
            giftBox.OpenBox();
            yield return Coro.Wait(0.6f);
            yield return Coro.Wait(0.2f);
            _currentModelBaseWidget.ShowModel();
            yield return Coro.Wait(0.1f);
            EffectManager.HideHolders(ShowGiftEffect.name, ShowGiftEffect);
            EffectManager.ShowHolders(ShowGiftEffect.name,ShowGiftEffect);
            yield return Coro.Wait(0.5f);
            giftBox.Hide();
            giftBox.HideShowContainerEffect();
            _spritePrefab.transform.DOLocalRotate(Vector3.zero, 0.3f).SetLink(_spritePrefab);
            yield return Coro.Wait(0.3f);
            // The card anchor is taken from main-camera screen space into UI-camera world space,
            // so the cards appear over the model.
            Vector3 cardPos = _mainCamera.WorldToScreenPoint(_currentModelBaseWidget.CardsPos.transform.position);
            Vector3 posNew = UI.UICamera.ScreenToWorldPoint(cardPos);
            Facade.SendNotification("writestepcmds_show_cards", posNew); 
            SetSpriteAnimator("Speak");
            float time = 1.5f;
            // The card reading time is the term clip's length, or 1.5 s when no clip was loaded.
            if (_termsAudioClip == null)
            {
                XPI.Log.Error("音频为空");
            }
            else
            {
                time = Audio.Voice.Play(_termsAudioClip.name, _termsAudioClip).Length;
            }
            Facade.SendNotification("writestepcmds_read_and_scale_cards", time);
            yield return Coro.Wait(time);
            SetSpriteAnimator("Idle");
            _currentModelBaseWidget.StartFlow();
            yield return Coro.Wait(0.5f);
            // finish is invoked without a null check, so EndShow needs a non-null callback.
            finish.Invoke();
        }

        /// <summary>
        /// The stroke position is projected through the UI camera into world space, then a key pops
        /// up there, flies along a Bezier curve to the current lock and opens it.
        /// </summary>
        private IEnumerator PlayUnlockGiftBox(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            Vector3 lockPos = giftBox.GetLockPos(_currentCount);
            Vector3 pos2D = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(pos2D);
            var wp = GetBezierWayPoints(pos, lockPos, Vector3.up, 1.2f, 0.5f);
            var time = 0.5f;
            Transform key = GetGenerateKey();
            key.gameObject.SetActive(false);
            key.position = pos;
            Audio.Sound.Play("writestep_playgiftmodify.seg/audio/sound/sfxcgxzty060.ogg");
            key.gameObject.SetActive(true);
            key.localScale = Vector3.zero;
            // Incremented right away, so an overlapping call already targets the next lock.
            _currentCount++;
            yield return Coro.Wait(0.2f);
            key.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(key.gameObject);
            yield return Coro.Wait(0.5f);
            // cb runs after the key has scaled in and before it flies.
            cb?.Invoke();
            key.DOPath(wp, time, PathType.CubicBezier, PathMode.Full3D).SetEase(Ease.Linear).SetLink(key.gameObject);
            Audio.Sound.Play("writestep_playgiftmodify.seg/audio/sound/sfxcgxzty061.ogg");
            Audio.Sound.Play("writestep_playgiftmodify.seg/audio/sound/sfxcgxzty063.ogg");
            yield return Coro.Wait(time);
            giftBox.OpenALock();
            key.gameObject.SetActive(false);
            // Once its flight ends, the key goes back into the idle pool for later strokes.
            _keyClones.Add(key);
            _useKeyClones.Remove(key);
            finish?.Invoke();
        }

        /// <summary>
        /// Reuses the oldest idle key if there is one; otherwise it clones the template Key under
        /// the same parent. Either way the key is added to the in-use list.
        /// </summary>
        private Transform GetGenerateKey()
        {
            Transform key = null;
            if (_keyClones.Count > 0)
            {
                key = _keyClones[0];
                _keyClones.RemoveAt(0);
                _useKeyClones.Add(key);
                return key;
            }
            key = GameObject.Instantiate(Key.gameObject, Key.transform.parent).transform;
            _useKeyClones.Add(key);
            return key;
        }

        public override string GetEndingKey()
        {
            // The sprite speaks while the ending sentence plays; SpeakSentenceOver switches it
            // back to Idle.
            SetSpriteAnimator("Speak");
            return _endingAudioKeys[0];
        }

        public override void SpeakSentenceOver()
        {
            SetSpriteAnimator("Idle");
        }

        //太一专用方法
        public void SetSpriteAnimator(string name)
        {
            // All four known states are cleared first, so for any of those names exactly one bool
            // is left true.
            _spriteAnimator.SetBool("Idle", false);
            _spriteAnimator.SetBool("Fly", false);
            _spriteAnimator.SetBool("Speak", false);
            _spriteAnimator.SetBool("Happy1", false);
            _spriteAnimator.SetBool(name, true);
        }
        
        public override void PlayHappy()
        {
            // No happy animation is set here; only the final effect is shown.
            ShowFinalEffect();
        }

        /// <summary>
        /// Stops the intro, closes the cards window, disposes the model, hides every key and merges
        /// the in-use keys into the idle pool, so the next run starts with all clones reusable.
        /// </summary>
        public override void Skip()
        {
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            UI.Close(UIs.WndCharacterCards);
            if (_currentModelBaseWidget != null)
            {
                _currentModelBaseWidget.Stop();
                _currentModelBaseWidget.Dispose();
                _currentModelBaseWidget = null;
            }
            
            if (_keyClones.Count > 0)
            {
                for (int i = 0; i < _keyClones.Count; i++)
                {
                    _keyClones[i].gameObject.SetActive(false);
                }
            }
            if (_useKeyClones.Count > 0)
            {
                for (int i = 0; i < _useKeyClones.Count; i++)
                {
                    _useKeyClones[i].gameObject.SetActive(false);
                }
            }
            _keyClones.AddRange(_useKeyClones);
            _useKeyClones.Clear();
            base.Skip();
            giftBox.ResetGiftBox();
            EffectManager.HideHolders(ShowGiftEffect.name, ShowGiftEffect);
            EffectManager.HideHolders(ChangeEffect.name, ChangeEffect);
            EffectManager.HideHolders(ChangeBrushEffect.name, ChangeBrushEffect);
            // The cards window is closed again after base.Skip and the gift box reset.
            UI.Close(UIs.WndCharacterCards);
            Key.gameObject.SetActive(false);
        }

        /// <summary>
        /// Builds a DOTween CubicBezier path in two groups of three points (waypoint, incoming
        /// control, outgoing control): an apex above the line and then the end. Example: start
        /// (0,0,0), end (2,0,0), up, length 1.2, rate 0.5 gives apex (1,1.2,0), controls (0,0.6,0)
        /// and (0.4,1.2,0), end (2,0,0), controls (1.6,1.2,0) and (2,0.6,0).
        /// </summary>
        public Vector3[] GetBezierWayPoints(Vector3 startPos, Vector3 endPos, Vector3 dir, float length,
            float rate = 0.5f)
        {
            Vector3[] wp = new Vector3[6];
            wp[3] = endPos;
            wp[0] = startPos + (endPos - startPos) * rate + dir * length;
            wp[1] = startPos + dir * length * 0.5f;
            wp[2] = wp[0] + (startPos - endPos).normalized * length * 0.5f;
            wp[4] = wp[0] + (endPos - startPos).normalized * length * 0.5f;
            wp[5] = wp[3] + dir * length * 0.5f;
            return wp;
        }

        #endregion
    }
}
