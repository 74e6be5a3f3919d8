/*
 * Runs the drum round of a sprite word-group exercise: four drum widgets show candidate words, the
 * player taps one, and the sprite either turns, casts a glowing ball at the tapped drum and
 * celebrates, or reacts with despair and replays the word. UpdateExam plays the target word, fills
 * the drums and unlocks clicks. OnDrumItemClick locks every drum, stores the tapped index in
 * _currentID and reports it through HasRespond. SelectedRightStep and SelectedMistake then drive
 * the feedback, reading _currentID and the proxy's RightAnswerID, and they shrink the drums so the
 * next UpdateExam can grow them back.
 */
using System;
using System.Collections;
using static Hotfix.Audio;
using DG.Tweening;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.SceneManagement;
using PureMVC.Interfaces;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainPlayDrumSceneMediator : SpriteTrainWordGroupBaseSceneMediator
    {
        public const string NAME = nameof(SpriteTrainPlayDrumSceneMediator);
        private readonly SpriteTrainPlayDrumSceneView _view;
        private readonly SScene _sscene;
        private TPlayDrumItemWidget[] _items;
        /// <summary>
        /// Multiplier on turn duration: a turn of d degrees lasts d / 360 * _rotateSpeed seconds,
        /// so 90 degrees takes 0.25 seconds.
        /// </summary>
        private readonly float _rotateSpeed = 1;     //每秒360度
        /// <summary>
        /// Sprite heading captured in OnInitData; SpriteHit measures its turn from it and
        /// SelectedRightStep turns the sprite back to it.
        /// </summary>
        private Vector3 _spiritOldEuler;
        /// <summary>
        /// Index of the drum last tapped, set in OnDrumItemClick and read by SpriteHit and
        /// SelectedMistake.
        /// </summary>
        private int _currentID;

        public SpriteTrainPlayDrumSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainPlayDrumSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.PlayDrum;
            _isPlayAddEffectInProcess = false;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_PlayDrum.transform, typeof(UI_Frm_PlayDrumView), Main.UIs.FrmPlayDrum);
        }

        public override void OnInitData()
        {
            base.OnInitData();
            // Every return turn in SelectedRightStep targets this heading, so it must be captured
            // before any answer is processed.
            _spiritOldEuler = _view.SpriteParent_Transform.eulerAngles;
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // The array has four fixed slots, and DrumParent is expected to hold exactly four
            // children, because every other loop walks all four slots and calls into each widget;
            // each drum gets its index so its click callback can report it.
            _items = new TPlayDrumItemWidget[4];
            for (var i = 0; i < _view.DrumParent_Transform.childCount; i++)
            {
                _items[i] = AddWidget<TPlayDrumItemWidget>(_view.DrumParent_Transform.GetChild(i));
                _items[i].Init(i, OnDrumItemClick);
            }
        }

        public override void Init()
        {
            base.Init();
            // Hands the drum widgets to the command layer that assigns their words, then enables
            // the ball-trail and per-drum effect objects before the background music starts.
            SendNotification("spritetrainplaydrumcmds_set_item_word", new object[] { _items });
            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].drumEffect.SetActive(true);
            }
            SendNotification("audioplaymanagercmds_play_bgm", new object[]
            {
                "spritetraincommon.seg/audio/bgm/bgmcgszb01009.ogg", BgmAudioType.Training
            });
        }

        /// <summary>
        /// Waits out the base step and the opening voice, then plays the target word and polls the
        /// flag cleared by its completion callback, so the drums fill only after the word has been
        /// heard.
        /// </summary>
        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }
            bool isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, false, () =>
            {
                isForcePlayWord = false;
            });
            while (isForcePlayWord)
            {
                yield return null;
            }
            
            //刷新节点上的字
            for (int i = 0; i < _items.Length; i++)
            {
                // Drum i shows CurrentTestList[i], so the list needs at least as many entries as
                // _items; each word grows to full size from the scale the previous round left,
                // normally zero.
                _items[i].UpdateData(_spriteTrainCommonProxy.CurrentTestList[i].WORD);
                _items[i].itemWordTran.DOScale(1f, 0.2f).SetLink(_items[i].itemWordTran.gameObject);
            }
            // Clicks stay locked until the 0.2 second grow-in has finished.
            yield return Coro.Wait(0.2f);
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].SetCanClick(true);
            }

            ShowCursor();
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            // On the correct path the right drum pulses to 1.2 and back, while the others shrink
            // to zero over 0.2 seconds.
            var rightAnswerID = _spriteTrainCommonProxy.RightAnswerID;
            Sound.PlayAsync("_com/audio/sound/sfxcgty01002.ogg", Token);
            _items[rightAnswerID].itemWordTran.DOScale(Vector3.one * 1.2f, 0.2f).SetLink(_items[rightAnswerID].gameObject).OnComplete(() =>
                {
                    _items[rightAnswerID].itemWordTran.DOScale(Vector3.one, 0.2f).SetLink(_items[rightAnswerID].gameObject);
                }
            );
            for (var i = 0; i < _items.Length; i++)
            {
                if (i != rightAnswerID)
                {
                    _items[i].itemWordTran.DOScale(Vector3.zero, 0.2f).SetLink(_items[i].gameObject);
                }
            }
            yield return Coro.Wait(0.2f);
            // SpriteHit runs alongside the rest of this step and is not awaited.
            StartCor("SpriteHit", SpriteHit());
            var pos = _items[rightAnswerID].wordText.transform.position;
            // Depth is flattened before the word is flown to the word-group panel.
            pos.z = 0;
            SendNotification("spritetraincommoncmds_fly_word_group_panel", new object[]
            {
                _items[rightAnswerID].GetCurrentWord(), pos
            });
            // The drum's own text hides while the flying copy moves; after 0.5 seconds the drum is
            // zeroed and its text re-shown, ready for the next UpdateExam to grow it back.
            _items[rightAnswerID].wordText.gameObject.SetActive(false);
            yield return Coro.Wait(0.5f);
            _items[rightAnswerID].itemWordTran.localScale = Vector3.zero;
            _items[rightAnswerID].wordText.gameObject.SetActive(true);
            yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence, false, false, true);
            
            //雪花开始加
            yield return base.SelectedRightStep(isRight);
            //请你自豪的告诉大家。。。。
            var path = _audioWidget.PlayAnswerSuccessAudio();
            // Waits until _isInMagic is false before turning the sprite back.
            while (_isInMagic)
            {
                yield return null;
            }
            // The return turn follows the yaw gap: from 270 back to 0 degrees gives 270 / 360 * 1
            // = 0.75 seconds, above 0.15, so Walk1 plays; gaps under 54 degrees use Walk.
            var animTime = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) / 360 * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(_spiritOldEuler, animTime).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(animTime > 0.15f ? AnimationTrigger.Walk1 : AnimationTrigger.Walk);
            yield return Coro.Wait(animTime);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
            // Holds the step open, polling every 0.1 seconds, until the success voice is no longer
            // reported.
            while (Voice.GetInfo(path) != null)
            {
                yield return Coro.Wait(0.1f);
            }
        }

        protected override IEnumerator SelectedMistake()
        {
            // Below three wrong answers, the tapped drum flashes red for 0.5 seconds and every
            // drum except the right one shrinks away, leaving only the answer; tips stay off until
            // the end of this branch.
            if (!_spriteTrainCommonProxy.IsWrong3Times)
            {
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                // The index check skips the flash when no valid drum was recorded.
                if (_currentID < _items.Length)
                {
                    //答错，红色，不消失
                    _items[_currentID].SetWrong();
                    yield return Coro.Wait(0.5f);
                    _items[_currentID].SetNormal();
                }
                for (var i = 0; i < _items.Length; i++)
                {
                    if (i != _spriteTrainCommonProxy.RightAnswerID)
                    {
                        _items[i].itemWordTran.DOScale(0, 0.5f).SetLink(_items[i].itemWordTran.gameObject);
                    }
                }
            }

            // On the third wrong answer the tapped drum is restored to full size when
            // _currentWrongCount is exactly 3, then shaken, and the error feedback points at the
            // right drum, whose click the callback re-enables.
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                if (_currentWrongCount == 3)
                {
                    _items[_currentID].itemWordTran.localScale = Vector3.one;
                }
                _items[_currentID].itemWordTran.DOShakePosition(0.3f, new Vector3(30, 30, 0), 30, 90).SetLink(_items[_currentID].itemWordTran.gameObject);
                Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token);
                yield return PlayErrorAudioFeedback(_items[_spriteTrainCommonProxy.RightAnswerID].itemWordTran.position, () =>
                        {
                    _items[_spriteTrainCommonProxy.RightAnswerID].SetCanClick(true);
                }, true);

                // In the GuideComplete link the mistake ends by running the full correct-answer
                // sequence instead of despair.
                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    yield return SelectedRightStep(false);
                    yield break;
                }
                // Otherwise all drums are zeroed before the base step, so the next UpdateExam
                // grows them from nothing.
                for (var i = 0; i < _items.Length; i++)
                {
                    _items[i].itemWordTran.localScale = Vector3.zero;
                } 
                yield return base.SelectedMistake();

                yield return PlaySpriteDespair();
            }
            else
            {
                //精灵失落
                if (_spriteTrainCommonProxy.RightAnswerID < _items.Length)
                {
                    // With a valid answer index the right drum is marked while despair plays in
                    // parallel with the encouragement voice; without one, despair is simply
                    // awaited.
                    _items[_spriteTrainCommonProxy.RightAnswerID].SetRight();
                    StartCor("PlaySpriteDespair", PlaySpriteDespair());
                    //小朋友，加油，选择正确的图片吧
                    yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                }
                else
                {
                    yield return PlaySpriteDespair();
                }

                // The word is replayed and the right drum stays marked for one more second before
                // it is reset.
                if (_spriteTrainCommonProxy.RightAnswerID < _items.Length)
                {
                    yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence, false, false, true);
                    yield return Coro.Wait(1f);
                    _items[_spriteTrainCommonProxy.RightAnswerID].SetNormal();
                }
    
                for (var i = 0; i < _items.Length; i++)
                {
                    _items[i].itemWordTran.localScale = Vector3.zero;
                }
                yield return base.SelectedMistake();
                
                // Reports a progress step with false, then re-enables tips for the retry.
                SendNotification("spritetraincommoncmds_progress_up", new object[]
                {
                    false
                });
                _isAllowPlayTip = true;
            }
        }

        protected override IEnumerator FinishProcess()
        {
            // The happy sprite animation plays only after the base finish completes.
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }

        private IEnumerator SpriteHit()
        {
            // Yaw from the sprite to the tapped drum; for drums 2 and 3 it is turned a further 180
            // degrees. The turn time uses the same d / 360 rule, measured from the saved heading.
            var targetRota = _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(_view.SpriteParent_Transform.position, _items[_currentID].transform.position);
            if (_currentID > 1)
            {
                targetRota += 180f;
            }
            var animTime = Mathf.Abs(targetRota - _spiritOldEuler.y) / 360 * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, targetRota, 0), animTime).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(animTime);
            // The ball starts 1.5 units above the sprite's head, waits 0.8 seconds for the cast,
            // then follows the tapped drum's hit path for 0.4 seconds, where the end effect takes
            // over at the ball's final position.
            _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0, 1.5f, 0);
            EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            PlaySpriteMagic();
            Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token);
            yield return Coro.Wait(0.8f);
            _view.BallTailEffect.transform.DOPath(_items[_currentID].GetHitPath(_view.BallTailEffect.transform.position), 0.4f, PathType.CatmullRom).SetLookAt(0.01f).SetLink(_view.BallTailEffect);
            yield return Coro.Wait(0.4f);
            _view.BallTailEndEffect.transform.position = _view.BallTailEffect.transform.position;
            EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);
            Sound.PlayAsync("spritetrainplaydrum.seg/audio/sound/sfxcgszb01039.ogg", Token);
            // The drum glow is taken from RightAnswerID, while the ball's path used the tapped
            // drum _currentID.
            var drumEffect = _items[_spriteTrainCommonProxy.RightAnswerID].drumEffect;
            EffectManager.PlayHolders(drumEffect.name, drumEffect);
            StartCor("PlayAddEffect", PlayAddEffect());
        }

        private void OnDrumItemClick(int id)
        {
            // All drums lock first so a second tap cannot register while the answer is handled;
            // _currentID is set before HasRespond because the later feedback steps read it.
            for (var i = 0; i < _items.Length; i++)
            {
                _items[i].SetCanClick(false);
            }
            Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token);
            _currentID = id;
            HasRespond(id);
            HideCursor();
        }
    }
}
