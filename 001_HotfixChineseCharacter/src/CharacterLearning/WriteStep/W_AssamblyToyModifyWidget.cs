/*
 * Runs the assembly-toy writing interaction. SetGameParameter creates the manager widget. Init
 * records the character, starts GetGiftModel without awaiting it to load the card, term audio and
 * model, and starts the StartGame coroutine: sprite scale-in, prologue, then the sprite flies to
 * the writing panel and writing is enabled. PlayFeedback forwards each converted position to the
 * manager, and PlayFinishFeedback runs EndShow, which restores the sprite, starts the manager
 * flow, shows and reads the cards, then calls finish. The coroutine IDs _startGameCor and _endCor
 * let Init, PlayFeedback, PlayFinishFeedback and Skip cancel a running sequence.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using App.Main;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;
    using Coro = ILRuntime.Redstone.Coro;
    using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep;

    public class W_AssamblyToyModifyWidget : WriteInteractionBaseWidget
    {
        //Exposed Variables-----------------------------------------------------
        public AssamblyToyModifyMgrWidget mgrWidget;

        //Variables-------------------------------------------------------------
        private string _character;
        private float _appearTime;
        private bool _isWriteFeedBack;
        private bool _isStartShow;
        private ILRSCoroutine.CoroutineID _endCor;
        private ToyModifyBaseWidget _curToyModifyBaseWidget;
        private AudioClip _termsAudioClip;
        private ILRSCoroutine.CoroutineID _startGameCor;
        
        public const string AB = "writestep_assamblytoymodify.seg/prefab/w_assamblytoymodify.prefab";
        
        /// <summary>
        /// Combines the segment's generated sound and voice lists into one list of clip keys.
        /// </summary>
        protected override List<string> GetAllAudioClip()
        {
            var audioList   = new List<string>();
            audioList.AddRange(writestep_assamblytoymodify_seg.audio.sound.all);
            audioList.AddRange(writestep_assamblytoymodify_seg.audio.voice.all);
            return audioList;
        }

        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.AssemblyToy_Modify;

            // This key must match the one LoadSprites adds to _spriteLoadedPreDic.
            _spriteNameList.Add("太一");
            
            // mgrWidget is assigned only here; the other methods use it without a null check,
            // except Skip.
            mgrWidget = AddWidget<AssamblyToyModifyMgrWidget>(AssamblyToyMgr.transform);
        }

        protected override void AddOpenAndEndingAudioKeys()
        {
            _isRandomAudioKeys = false;
            // The voice depends on the first-run flag. Once EndShow has set that flag to true,
            // later runs open with vxzty0609 instead of vxzty0605.
            _openAudioKeys = new[] { WriteStepProxy.StorageGuideDataProxy.IsWFirstAssemblyToyModify? 
                "writestep_assamblytoymodify.seg/audio/voice/vxzty0609.ogg" : "writestep_assamblytoymodify.seg/audio/voice/vxzty0605.ogg" };
            _endingAudioKeys = new[] { WriteStepProxy.SentenceAudio(_character) };
        }

        protected override async UniTask LoadSprites()
        {
            // The dictionary is rebuilt on every load; if the load fails or the widget is disposed
            // meanwhile, it stays empty.
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();
            var res1 = await AppCore.Res.LoadAsync<GameObject>("writestep_assamblytoymodify.seg/prefab/s_taiyi.prefab", Token);
            if (IsDisposed || res1 == null || null == res1.Result)
            {
                return;
            }
            // TryAdd leaves an existing entry in place rather than throwing on a duplicate key.
            _spriteLoadedPreDic.TryAdd("太一", res1.Result);
        }

        public override async UniTask Init(int strokeCount, Action finish)
        {
            // _character is set before base.Init so anything base.Init triggers, such as building
            // the ending key, sees the current character.
            _character = WriteStepProxy.CurCharacter;
            await base.Init(strokeCount, finish);
            // The awaited base.Init may finish after the widget was disposed or hidden, so setup
            // stops there.
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            
            _isWriteFeedBack = false;
            _isStartShow = false;
            // GetGiftModel is async void and not awaited. The model therefore loads while
            // StartGame runs, and the manager receives the toy only when loading completes.
            GetGiftModel(strokeCount);
            // Removing a previous StartGame coroutine keeps a repeated Init from running two
            // intros at once.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);    
            }
            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }

        private async void GetGiftModel(int strokeCount)
        {
            await LoadAndInitCharacterCard(_character);
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            // SuppressCancellationThrow turns cancellation into a returned flag, which is
            // discarded. The clip may then be null; EndShow logs that case and falls back to 1.5
            // s.
            var (_, res) = await WriteStepProxy.GetTermAudioName(_character).SuppressCancellationThrow();
            _termsAudioClip = res;
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            var (_, model) = await WriteStepProxy.GetCharacterModel(_character).SuppressCancellationThrow();
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            // The new model is instantiated under AssamblyToyMgr first. Any earlier toy widget is
            // then disposed, so only one toy widget is current when the manager is initialised.
            var go = UnityEngine.Object.Instantiate(model, AssamblyToyMgr.transform);
            if (_curToyModifyBaseWidget != null)
            {
                _curToyModifyBaseWidget.Dispose(true);
                _curToyModifyBaseWidget = null;
            }

            _curToyModifyBaseWidget = AddWidget<ToyModifyBaseWidget>(go.transform);
            mgrWidget.InitManager(_curToyModifyBaseWidget, strokeCount);
        }

        // 开场预备
        IEnumerator StartGame()
        {
            // Waits 0.3 s, scales the sprite in, waits another 0.3 s, then shows the write UI. The
            // prologue coroutine started at the end is not stored, so removing _startGameCor after
            // that point does not stop it.
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");

            yield return Coro.Wait(0.3f);
            
            ScaleShowSprite();
            
            yield return Coro.Wait(0.3f);

            ShowAndSetReadyToWriteUI("writestep_assamblytoymodify.seg/audio/voice/vxzty0609.ogg");
            var isFirst = WriteStepProxy.StorageGuideDataProxy.IsWFirstAssemblyToyModify;

            ChineseCharacterUtility.StartCor(RefSObject, PlayOpenPrologueToWrite(isFirst));
            
            yield break;
        }

        protected override void ScaleShowSprite()
        {
            // The sprite is placed and rotated at WaitPos before the base scale-in runs, so it
            // grows from that spot.
            _spritePrefab.transform.position = WaitPos.transform.position;
            _spritePrefab.transform.localEulerAngles = WaitPos.transform.localEulerAngles;

            base.ScaleShowSprite();
        }

        protected override float PlayOpenPrologue()
        {
            // The sprite speaks while the toy is reset and shown 0.3 s later. The base narration
            // time is returned for the caller to wait on.
            PlaySpriteAnim("Speak");

            ChineseCharacterUtility.StartCor(RefSObject, PlayPrologueShow());
            
            //播放旁白、音效
            var time = base.PlayOpenPrologue();
            
            return time;
        }

        IEnumerator PlayPrologueShow()
        {
            yield return Coro.Wait(0.3f);
            
            mgrWidget.ResetToyAndShow();
        }

        public override void StopOpenPrologue()
        {
            // With no opening clip there is nothing to stop, so the sprite animation is also left
            // unchanged.
            if (string.IsNullOrEmpty(_openKeyAudioName))
            {
                return;
            }
            base.StopOpenPrologue();
            PlaySpriteAnim("Idle");
        }

        protected override IEnumerator SpriteFlyToWritePanel()
        {
            var spriteTf = _spritePrefab.transform;
            var spriteScale = spriteTf.localScale;
            // The sprite moves to layer 13 for the flight; EndShow puts it back on layer 0.
            ChangeSpritePrefabLayer(13);
            var wps = new Vector3[3];
            wps[0] = spriteTf.position;
            wps[2] = _spriteChangeToPenPos - Vector3.up * 0.3f;
            // The middle waypoint is the midpoint raised by one unit, so the CatmullRom path arcs.
            // For example, a start of (0,0,0) and an end of (2,-0.3,0) give a middle point of
            // (1,0.85,0).
            wps[1] = (wps[2] - wps[0]) / 2 + wps[0] + Vector3.up;
            
            spriteTf.DOLocalRotate(new Vector3(0, -45, 0), 0.3f).SetLink(_spritePrefab);
            
            yield return Coro.Wait(0.3f);
            
            spriteTf.DOPath(wps, 0.8f, PathType.CatmullRom).SetLink(_spritePrefab);
            spriteTf.DOScale(spriteScale * 0.65f, 0.8f).SetLink(_spritePrefab);

            PlaySpriteAnim("Fly");
            
            // The change effect fires at 0.7 s, just before the 0.8 s path and shrink to 65% end.
            yield return Coro.Wait(0.7f);

            PlaySpriteChangeEffect(ChangeBrushEffect, spriteTf, "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty029.ogg");
            yield return Coro.Wait(0.1f);
            
            PlaySpriteAnim("Idle");
            _spritePrefab.SetActive(false);
            // The hidden sprite is moved beside the written word, via a UI-camera screen point,
            // and its scale is restored so EndShow can show it there at normal size.
            if (_wordTf != null)
            {
                spriteTf.DOKill();
                var scPos = _uiCamera.WorldToScreenPoint(_wordTf.position);
                spriteTf.position = UIPosToWorldPos(scPos) - new Vector3(1,0.12f,0);
            }
            spriteTf.localEulerAngles = new Vector3(-8, 5, 0);
            spriteTf.localScale = spriteScale;
            
            yield return Coro.Wait(0.1f);
            
            // Pronunciation and writing are enabled only after the flight, so the child cannot
            // write while the sprite is still moving.
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            AppCore.Facade.SendNotification("writestepcmds_set_can_write_character");
        }

        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // Stops whatever remains of the intro once feedback starts. The point goes from
            // UI-camera world space through screen space back to world space before the manager
            // flies to the toy part.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);   
            }
            var scPos = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(scPos);
            mgrWidget.FlyToToyPartPos(pos, cb, finish);
        }

        public override void PlayFinishFeedback(Action finish)
        {
            // Restarting the ending cancels any earlier EndShow so two endings never overlap.
            if (_endCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_endCor);
            }
            _endCor = ChineseCharacterUtility.StartCor(RefSObject, EndShow(finish));
        }

        IEnumerator EndShow(Action finish)
        {
            // The first-run flag is set at the start, so it holds even if the ending is later
            // skipped.
            WriteStepProxy.StorageGuideDataProxy.IsWFirstAssemblyToyModify = true;
            _isStartShow = true;
            _saveWordPicture?.Invoke();

            AppCore.Facade.SendNotification("writestepcmds_is_direct_show_common_write_ui", false);

            PlaySpriteChangeEffect(ChangeEffect, _spritePrefab.transform, "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty029.ogg");
            yield return Coro.Wait(0.1f);
            // The sprite reappears at the stored _spriteScale, 0.1 s after the change effect
            // starts.
            _spritePrefab.transform.localScale = _spriteScale;
            _spritePrefab.SetActive(true);
            PlaySpriteAnim("Idle");

            yield return Coro.Wait(0.5f);
            ChangeSpritePrefabLayer(0);
            
            mgrWidget.StartFlow();
            
            // The card anchor is projected with the main camera and unprojected with the UI
            // camera, so the cards appear over the 3D toy.
            var cardsScePos = _mainCamera.WorldToScreenPoint(_curToyModifyBaseWidget.CardsPos.transform.position);
            var pos = AppCore.UI.UICamera.ScreenToWorldPoint(cardsScePos);
            AppCore.Facade.SendNotification("writestepcmds_show_cards", pos);
            yield return Coro.Wait(0.3f);
            PlaySpriteAnim("Speak");
            // The same read time drives both the card reading notification and the wait before
            // Idle.
            var readTime = 1.5f;
            if (_termsAudioClip == null)
            {
                XPI.Log.Error("音频为空");
            }
            else
            {
                readTime = Audio.Voice.Play(_termsAudioClip.name, _termsAudioClip).Length;
            }

            AppCore.Facade.SendNotification("writestepcmds_read_and_scale_cards", readTime);
            
            yield return Coro.Wait(readTime);
            PlaySpriteAnim("Idle");
            
            yield return Coro.Wait(0.5f);
            
            finish?.Invoke();
        }
        
        public override string GetEndingKey()
        {
            // Getting the key also starts the Speak animation; SpeakSentenceOver returns the
            // sprite to Idle.
            PlaySpriteAnim("Speak");
            return _endingAudioKeys[0];
        }

        public override void PlayHappy()
        {
            ShowFinalEffect();
        }

        protected override void ShowFinalEffect()
        {
            // Moves the sprite and its children to layer 0 before the base final effect.
            GameObjectExtension.SetLayer(_spritePrefab.gameObject, 0, true);
            base.ShowFinalEffect();
        }

        public override void OnShowTotalFinalEffect()
        {
            PlaySpriteAnim("Happy1");
            // Happy1 plays for 1.2 s, then Idle is restored.
            ChineseCharacterUtility.Invoke(RefSObject, () => PlaySpriteAnim("Idle"), 1.2f);
            base.OnShowTotalFinalEffect();
        }

        public override void Skip()
        {
            // Both tracked coroutines are cancelled and both effects hidden before the manager
            // completes the game and the cards are reset. Without this, a running sequence would
            // keep animating after the skip.
            if (_endCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_endCor);
            }

            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);   
            }
            EffectManager.HideHolders(ChangeEffect.name, ChangeEffect);
            EffectManager.HideHolders(ChangeBrushEffect.name, ChangeBrushEffect);

            mgrWidget?.CompleteGameMethod();
            
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");

            base.Skip();
        }

        public override void SpeakSentenceOver()
        {
            PlaySpriteAnim("Idle");
        }

        public void PlaySpriteAnim(string name)
        {
            // All four flags are cleared first, so only the requested one stays true.
            _spriteAnimator.SetBool("Idle", false);
            _spriteAnimator.SetBool("Speak", false);
            _spriteAnimator.SetBool("Happy1", false);
            _spriteAnimator.SetBool("Fly", false);
            _spriteAnimator.SetBool(name, true);
        }

        //UI-------------------------------------------------------------
        public GameObject WaitPos { get; private set; }
        public GameObject AssamblyToyMgr { get; private set; }
        public GameObject CloneTfs { get; private set; }
        public GameObject ChangeBrushEffect { get; private set; }
        public GameObject ChangeEffect { get; private set; }
        
        protected W_AssamblyToyModifyWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Paths are relative to this widget's transform and must match the prefab hierarchy.
            WaitPos = BaseView.FindObject("SpritePoint/WaitPos", transform);
            
            AssamblyToyMgr = BaseView.FindObject("AssamblyToyMgr", transform);
            CloneTfs = BaseView.FindObject("AssamblyToyMgr/CloneTfs", transform);
            
            ChangeBrushEffect = BaseView.FindObject("AssamblyToyMgr/变笔刷特效", transform);
            ChangeEffect = BaseView.FindObject("AssamblyToyMgr/变身特效", transform);
        }
    }

    /// <summary>
    /// Holds five page-item entries keyed 0 to 4. They share one side and show type and differ only
    /// in showDelay. Calling SetPageItemInfo again on the same instance throws, because
    /// Dictionary.Add rejects the existing keys.
    /// </summary>
    public class PageItemInfo_AssamblyToyModify
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_AssamblyToyModify()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo tempInfo = null;

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.1f,
            };
            pageItemInfoDic.Add(0, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.1f,
            };
            pageItemInfoDic.Add(1, tempInfo);
            
            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.25f,
            };
            pageItemInfoDic.Add(2, tempInfo);
            
            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.15f,
            };
            pageItemInfoDic.Add(3, tempInfo);
            
            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f,
            };
            pageItemInfoDic.Add(4, tempInfo);
        }
    }
}
