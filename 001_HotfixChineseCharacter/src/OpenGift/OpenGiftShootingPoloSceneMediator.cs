/*
 * Runs the slingshot round of the gift-opening game. InitGiftCharacter sets up the cameras, the
 * gift box, the tip callbacks and the polo, slingshot and spirit widgets. StartGame then plays an
 * intro coroutine and opens the answer panel. Each question is laid out by SpawnItem from the
 * proxy's current count, and the polo widget reports hits through HitRightPolo or HitErrorPolo. A
 * right hit advances the count; after a delay AddCount raises the water and gift box, then either
 * spawns the next question or runs FinishGame, whose animation leads to the gift box, and
 * ShowGiftOver then schedules FinishGameMethod.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftShootingPoloSceneMediator : OpenGiftBaseSceneMediator
    {
        public const    string                         NAME          = "OpenGiftShootingPoloSceneMediator";
        private readonly OpenGiftShootingPoloSceneView _view;
        
        private readonly SScene _sscene;
        
        private GiftBoxCommonShowWidget _boxCommonBase;

        private Camera _sceneCamera;
        private Camera _propCamera;
        private Camera _uiCamera;
        private Camera _highestCamera;
        /// <summary>
        /// Rise per right answer, so the water ends 1.9 units higher after all targets; for
        /// example, 5 targets give 0.38 each.
        /// </summary>
        private float  _upValue;
        private bool   _isWordPlaying;

        private SlingshotCtrlWidget _slingshotCtrlWidget;
        private PoloCtrlWidget      _poloCtrlWidget;
        /// <summary>
        /// Holds the pending wrong-answer voice sequence, so that a right hit can kill it before it
        /// replays the speaker and re-shows the guide.
        /// </summary>
        private Tween              _errorSoundCor;
        private SpiritCtrlWidget    _spiritCtrlWidget;
        
        /// <summary>
        /// Cleared in FinishGame, after which ShowGuide no longer schedules tips.
        /// </summary>
        private bool _isNeedGuide; // 是否需要引导

        /// <summary>
        /// Delay sequence started by the tip voice callback; the tip cancel callback kills it so
        /// the question voice does not follow a cancelled tip.
        /// </summary>
        private Tween _tipsVoiceCor;
        private string[] _lessonWords; // 课程词汇
        private string[] _rightWords; // 正确答案
        
        public OpenGiftShootingPoloSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view   = viewComponent as OpenGiftShootingPoloSceneView;
            _sscene = scene;
        }

        public override void OnInitWidget()
        {
            // The flag is set before the base call, so it is already in place while base
            // initialization runs.
            var progressProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            progressProxy.IsProgressRightTop = true;
            base.OnInitWidget();
        }

        protected override void InitGiftCharacter(Transform playerRt, Transform spriteRt)
        {
            _isNeedGuide = true;
            SendNotification("audioplaymanagercmds_play_bgm", "opengiftshootingpolo.seg/audio/bgmcggg01015.ogg", BgmAudioType.None);
            // Must run before _poloCtrlWidget.Init below, which reads _lessonWords.Length.
            GetLessonWord();

            _sceneCamera = _sceneCameraWidget.SelfCamera;
            _propCamera  = _sceneCameraWidget.PropCamera;
            _highestCamera = _sceneCameraWidget.UpUICamera;

            _boxCommonBase = AddWidget<GiftBoxCommonShowWidget>(_view.CommonPartRef.transform);
            _boxCommonBase.InitGiftBox(_proxy, _highestCamera, ShowGiftOver);
            _boxCommonBase.waitOverTime     =  0f;
            _boxCommonBase.SetCommonUI(playerRt, spriteRt);

            // Four callbacks: show the click guide, hide it, play the tip voice, stop it. The
            // guide hand appears only on the first question (count below 1) and not on TV, placed
            // 0.5 units above the right polo and converted to UI coordinates.
            _tipControlWidget.InitTip(() =>
            {
                if (_proxy.GetCurrentCount() < 1 && !ChineseCharacterUtility.IsTV())
                {
                    AppCore.Facade?.SendNotification("appcmd_show_click_guide", WordToUIPosition(_poloCtrlWidget.GetRightPoloGuidePos() + new Vector3(0f,0.5f,0f)));
                }
            }, () =>
            {
                if (_proxy.GetCurrentCount() < 1 && !ChineseCharacterUtility.IsTV())
                {
                    AppCore.Facade?.SendNotification("appcmd_hide_click_guide");
                }
            }, () => 
            {
                // Stays 0 for question types not listed, so the question voice then plays with no
                // wait.
                var time = 0f;
                switch (_proxy.GetCurrentQuestionType())
                {
                    case AnswerQuestionType.听音组词:
                    case AnswerQuestionType.看图填词:
                    case AnswerQuestionType.听音填词:
                        time = Audio.Voice.Play("opengiftcommon.seg/audio/voice/vgg06005.ogg").Length;
                        break;
                    case AnswerQuestionType.听音辨字:
                    case AnswerQuestionType.看图识字:
                    case AnswerQuestionType.象形字:
                        time = Audio.Voice.Play("opengiftshootingpolo.seg/audio/voice/vgg07005.ogg").Length;
                        break;
                    
                }
                // Once the tip voice has finished, the current question voice is replayed; linking
                // to the view kills the sequence if the view is destroyed.
                _tipsVoiceCor = DOTween.Sequence().AppendInterval(time).AppendCallback(() =>
                {
                    SendNotification("opengiftshootingpolocmds_play_current_quest_voice");
                }).SetLink(_view.gameObject);
            }, () =>
            {
                // Both tip voices are stopped, because either one may be playing depending on the
                // question type.
                _tipsVoiceCor?.Kill();
                var info = Audio.Voice.GetInfo("opengiftshootingpolo.seg/audio/voice/vgg07005.ogg");
                info?.Stop();
                info = Audio.Voice.GetInfo("opengiftcommon.seg/audio/voice/vgg06005.ogg");
                info?.Stop();
            });
            
            // Float division, so a target count of zero gives infinity rather than an exception.
            _upValue = 1.9f / _proxy.GetTargetCount();

            _poloCtrlWidget = AddWidget<PoloCtrlWidget>(_view.PoloCtrl.transform);
            _slingshotCtrlWidget = AddWidget<SlingshotCtrlWidget>(_view.SlingshotCtrl.transform);
            _spiritCtrlWidget = AddWidget<SpiritCtrlWidget>(_view.SpiritCtrl.transform);

            _poloCtrlWidget.SetPointerCallBack(ClickPoloItem);
            // Hit results come back through HitRightPolo and HitErrorPolo; the lesson word count
            // and the water transform are passed as they are.
            _poloCtrlWidget.Init(_proxy.GetTargetCount(), HitRightPolo, HitErrorPolo, _lessonWords.Length, _view.Cistern.transform);
            _slingshotCtrlWidget.Init(_sceneCamera, ShowGuide,StopGuide );
            // The slingshot and its arrows start hidden; StartGameCor shows the slingshot after
            // the intro.
            _slingshotCtrlWidget.HideSlingshot(0f);
            _slingshotCtrlWidget.HideArrowRenderers();
        }

        protected override void StartGame()
        {
            // The intro runs only if a current scene exists and is bound to _refSObject;
            // LoadQuestBoard is not awaited, so the panel loads alongside the intro.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, StartGameCor());
            LoadQuestBoard();
        }

        private async UniTask  LoadQuestBoard()
        {
            // SuppressCancellationThrow turns a cancelled load into a result instead of an
            // exception.
            await AppCore.UI.ShowAsync(UIs.WndShootPoloAnswerPanel).SuppressCancellationThrow();
        }

        public override List<string> GetAllAudioClip()
        {
            var list = base.GetAllAudioClip();
            list.Add("opengiftshootingpolo.seg/audio/bgmcggg01015.ogg");
            // The voice and sound lists are added so that every clip this round plays is included
            // in the returned list.
            list.AddRange(R.Main.OpenGift.opengiftshootingpolo_seg.audio.voice.all);
            list.AddRange(R.Main.OpenGift.opengiftshootingpolo_seg.audio.sound.all);
            return list;
        }

        private void GetLessonWord()
        {
            _lessonWords = _proxy.GetLessonWords();
            _rightWords  = _proxy.GetQuestionWords();
        }

        private void HitErrorPolo()
        {
            // The tip image uses the current count before any increment, so it shows the answer
            // the child just missed; the streak restarts at zero.
            _proxy.isAllRight = false;

            _proxy.TipsImageSwitch(true, _rightWords[_proxy.GetCurrentCount()]);
            _proxy.StreakOfCorrectAnswers = 0;
            _proxy.OpenGiftAnswerData(AnswerResultType.答错);

            StopGuide();
            _slingshotCtrlWidget.Hit(false);
            // Character questions use this round's wrong voice, while word questions use the
            // shared one, matching the split in the tip voice callback.
            var voicePath = "opengiftshootingpolo.seg/audio/voice/vgg07003.ogg";
            if (_proxy.GetCurrentQuest() ==  AnswerQuestionType.听音组词 || _proxy.GetCurrentQuest() ==  AnswerQuestionType.听音填词 || _proxy.GetCurrentQuest() ==  AnswerQuestionType.看图填词)
            {
                voicePath = "opengiftcommon.seg/audio/voice/vgg06003.ogg";
            }
            // The wrong voice starts 1.5 s after the miss; once it ends, the speaker animation
            // plays and the guide is scheduled again, replacing any earlier pending sequence.
            DOVirtual.DelayedCall(1.5f,()=>
            {
                var time = Audio.Voice.Play(voicePath).Length;
                _errorSoundCor?.Kill();
                _errorSoundCor = DOTween.Sequence()
                    .AppendInterval(time).AppendCallback(() =>
                    {
                        _slingshotCtrlWidget.PlaySpeakerAnimation();
                        ShowGuide();
                    }).SetLink(_view.gameObject).SetLink(_slingshotCtrlWidget.gameObject);
            }).SetLink(_slingshotCtrlWidget.gameObject);
        }

        public void HitRightPolo(float delay)
        {
            if (_errorSoundCor != null) _errorSoundCor.Kill();
            _proxy.StreakOfCorrectAnswers += 1;
            var progressProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            // The word audio reads _rightWords at the count before AddCurrentCount below, so it
            // plays the word just answered; swapping these two lines would play the next word.
            progressProxy.PlayWordAudio(_rightWords[_proxy.GetCurrentCount()]);
            _proxy.TipsImageSwitch(false, null);
            StopGuide();
            _proxy.AddCurrentCount();
            SendNotification("opengiftshootingpolocmds_show_finish_quest");
            SendNotification("opengiftcommoncmds_up_progress_bar");
            _slingshotCtrlWidget.Hit(true);

            // On the last answer, the polos and slingshot fade and the slingshot drops 0.3 units,
            // before AddCount decides to finish.
            if (_proxy.CheckFinish())
            {
                _poloCtrlWidget.HideAllPolo(.3f);
                _slingshotCtrlWidget.HideSlingshot(.3f);
                _slingshotCtrlWidget.transform.DOLocalMoveY(-0.3f, 0.5f)
                    .SetEase(Ease.Linear).SetLink(_slingshotCtrlWidget.gameObject);
            }

            _proxy.OpenGiftAnswerData(AnswerResultType.答对);

            // The delay comes from the polo widget; AddCount then moves the water and chooses
            // between the next question and the finish.
            DOTween.Sequence().AppendInterval(delay).AppendCallback(AddCount)
                .SetLink(_view.gameObject);
            DOTween.Sequence().AppendInterval(1f).AppendCallback(() =>
            {
                // Checked 1 s later. Streaks of 3 and 6 show the likes popup, and reaching 6
                // resets the streak, so the next popup comes at 3 again.
                if (_proxy.StreakOfCorrectAnswers > 0 && _proxy.StreakOfCorrectAnswers % 3 == 0)
                {
                    AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes", _proxy.StreakOfCorrectAnswers);
                    if (_proxy.StreakOfCorrectAnswers >= 6)
                    {
                        _proxy.StreakOfCorrectAnswers = 0;
                    }
                }
            }).SetLink(_view.gameObject);
        }
        

        private void ClickPoloItem(Transform tf)
        {
            _slingshotCtrlWidget.ClickPoloItem(tf);
        }

        /// <summary>
        /// Water and gift box both rise by _upValue over 0.3 s, and the box plays its scared
        /// reaction on arrival. After 1.9 s the game either finishes, or morphs the polos out and,
        /// 0.6 s later, spawns the next question, rebinds TV input, re-shows the guide and reloads
        /// the bullet.
        /// </summary>
        private void AddCount()
        {
            var trans = _view.Cistern.transform;
            trans.DOLocalMoveY(trans.localPosition.y + _upValue, .3f).SetLink(trans.gameObject);
            var transform = _spiritCtrlWidget.GiftBoxObj.transform;
            transform.DOLocalMoveY(transform.localPosition.y + _upValue, .3f).OnComplete(() =>
            {
                _spiritCtrlWidget.GiftBoxDoScared();
            }).SetLink(transform.gameObject);


            DOTween.Sequence().AppendInterval(1.9f).AppendCallback(() =>
            {
                if (_proxy.CheckFinish())
                {
                    FinishGame();
                }
                else
                {
                    _poloCtrlWidget.AllPoloMorph(false, .1f, .65f);
                    DOTween.Sequence().AppendInterval(.6f).AppendCallback(() =>
                        {
                            SpawnItem();
                            _poloCtrlWidget.BindTVButton();
                            ShowGuide();
                            _slingshotCtrlWidget.ReSetBullet(true);
                        }).SetLink(_view.gameObject).SetLink(_slingshotCtrlWidget.gameObject);
                }
            }).SetLink(_view.gameObject).SetLink(_slingshotCtrlWidget.gameObject);
        }

        /// <summary>
        /// Intro sequence: the spirit enters, the camera moves in, DiDa pops up and speaks (a
        /// different line when the proxy reports complete), then the cameras, slingshot and first
        /// question appear. _slingshotCtrlWidget.Start is called last, after the progress bar,
        /// polos, guide and TV bindings.
        /// </summary>
        private IEnumerator StartGameCor()
        {
            // Scaled to zero before activation so it grows from nothing in the DOScale to 3 below.
            _spiritCtrlWidget.DiDaObj.transform.localScale = Vector3.zero;
            _spiritCtrlWidget.DiDaObj.SetActive(true);
            _spiritCtrlWidget.GiftBoxDoEnter();
            _spiritCtrlWidget.ShadowStartFollow();

            yield return Coro.Wait(.5f);
            yield return Coro.Wait(1.6f);
            _spiritCtrlWidget.ShadowStopFollow();
            _spiritCtrlWidget.ShadowSwitch(false);

            _sceneCamera.transform.DOLocalMove(new Vector3(0, 10.75f, -46) , .8f).SetLink(_sceneCamera.gameObject);
            
            yield return Coro.Wait(2.8f);

            var duration = 0.5f;
            yield return Coro.Wait(0.55f);
            _spiritCtrlWidget.MouthMask.SetActive(true);
            _spiritCtrlWidget.DiDaObj.transform.DOScale(Vector3.one * 3f, .5f).SetLink(_spiritCtrlWidget.DiDaObj);
            // Talking starts halfway through the 0.5 s scale-up.
            yield return Coro.Wait(duration / 2);
            _spiritCtrlWidget.DiDaDoTalk();
            if (_proxy.IsComplete())
            {
                yield return Coro.Wait(Audio.Voice.Play("opengiftshootingpolo.seg/audio/voice/vgg07002.ogg").Length);
            }
            else
            {
                yield return Coro.Wait(Audio.Voice.Play("opengiftshootingpolo.seg/audio/voice/vgg07001.ogg").Length);
            }
            
            yield return Coro.Wait(0.3f);
            _spiritCtrlWidget.DiDaObj.SetActive(false);
            _propCamera.enabled     = true;
            _highestCamera.enabled = true;
            _slingshotCtrlWidget.ShowSlingshot(0.2f);
            SpawnItem();

            yield return Coro.Wait(1f);
            SendNotification("opengiftcommoncmds_show_progress_bar");
            _poloCtrlWidget.AllPoloMorph(true, .1f, .65f);
            yield return Coro.Wait(1.2f);
            _slingshotCtrlWidget.PlaySpeakerAnimation();
            ShowGuide();
            yield return Coro.Wait(1f);
            _poloCtrlWidget.BindTVButton();
            _slingshotCtrlWidget.Start();
        }



        private void FinishGame()
        {
            // The guide is turned off before stopping, so no later ShowGuide call re-schedules a
            // tip during the finish animation.
            _isNeedGuide = false;
            StopGuide();

            _spiritCtrlWidget.FinishAnimation(_sceneCamera.transform, _view.Ground.transform, () =>
            {
                // The gift box is shown and the answer panel closed only after the spirit finish
                // animation reports completion.
                _boxCommonBase.PrepareAndShowGiftBox(0.5f, 0f, null, null);
                AppCore.UI.Close(UIs.WndShootPoloAnswerPanel);
            });
        }

        private IEnumerator ShowGiftOverCor()
        {
            yield return Coro.Wait(0.2f);
            FinishGameMethod();
        }

        private void ShowGiftOver()
        {
            // Used as the gift box's completion callback from InitGiftBox; it runs
            // FinishGameMethod 0.2 s later through a scene coroutine.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowGiftOverCor());
        }

        private void SpawnItem()
        {
            // Uses the lesson word count with a floor of 3: 2 or 3 lesson words give 3, and 5 give
            // 5.
            var splen            = _lessonWords.Length >= 4 ? _lessonWords.Length : 3;
            // Indexed by the proxy count; AddCount checks CheckFinish before calling this, so it
            // is not reached after the last answer.
            var currentAnswer    = _rightWords[_proxy.GetCurrentCount()];
            var errorTempoWordsR = _proxy.GetErrorOptionWords(currentAnswer, splen, true).ToArray();
            _poloCtrlWidget.SetPoloItem(currentAnswer, errorTempoWordsR);
            _slingshotCtrlWidget.SetWord(currentAnswer);
        }
        

        public void ShowGuide()
        {
            if(_isNeedGuide)
            {
                // Tips are scheduled only while _isNeedGuide is set.
                _tipControlWidget.InvokeTip(5f,10f);
            }
        }

        public void StopGuide()
        {
            // Cancels without checking _isNeedGuide, so it still clears tips after the finish.
            _tipControlWidget.CancelTip(true);
        }
    }
}
