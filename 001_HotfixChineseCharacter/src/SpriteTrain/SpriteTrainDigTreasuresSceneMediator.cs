/*
 * Runs the dig-treasure training round on top of the shared look-scene base mediator. Each round
 * locks the mounds, waits for the opening voice, reads the target word aloud, gives mound i the
 * word at CurrentTestList[i], and then unlocks clicking. A click on a mound goes through
 * OnConfirmItem, which debounces it and passes the id to the base HasRespond. The overridden
 * SelectedRightStep and SelectedMistake coroutines supply this scene's feedback. A right answer
 * turns the sprite toward the clicked mound, sends the ball effect there, opens the mound, and
 * moves the next treasure to its display slot. A wrong answer shakes the mound, and on the third
 * wrong answer a click guide is shown over the right mound.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using ILRuntime.Redstone;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using App.Main;
using TMPro;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainDigTreasuresSceneMediator : SpriteTrainLookBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainDigTreasuresSceneMediator";

        private readonly SpriteTrainDigTreasuresSceneView _view;
        private readonly SScene _sscene;
        
        // 土坑组件列表
        private TDigTreasuresMoundWidget[] _mounds;
        /// <summary>
        /// Display slots for the treasures, matched to _things by index; both arrays come from the
        /// view with three entries each.
        /// </summary>
        private Transform[] _thingsShowPos;
        private Transform[] _things;
        /// <summary>
        /// Index of the mound last accepted by OnConfirmItem; the dig and the feedback coroutines
        /// read it to know which mound to animate.
        /// </summary>
        private int _currentID;
        /// <summary>
        /// Index of the next treasure to reveal. It advances only in the first move tween's
        /// completion callback, so it changes about 0.5 s after the reveal starts.
        /// </summary>
        private int _thingIndex;
        /// <summary>
        /// Time.realtimeSinceStartup of the last accepted click, used for the 0.5 s click debounce.
        /// </summary>
        private float _timeing;

        /// <summary>
        /// World euler angles of the sprite parent, captured in OnInitData; the sprite turns back
        /// to this facing after each dig.
        /// </summary>
        private Vector3 _spiritOldEuler;
        /// <summary>
        /// Multiplier on turn durations: with 1, a 180 degree turn takes 180 / 360 * 1 = 0.5 s.
        /// </summary>
        private readonly float _rotateSpeed = 1f;
        public SpriteTrainDigTreasuresSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainDigTreasuresSceneView;
            _sscene = scene;
            // Tells the base mediator which training item this scene runs.
            _trainingType = TrainingItemType.DigTreasures;
        }
        
        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_DigTreasures.transform, typeof(UI_Frm_DigTreasuresView), Main.UIs.FrmDigTreasures);
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("spritetraincommoncmds_set_pinyin_button");
            list.AddRange(base.ListenNotices());
            return list;
        }
        
        /// <summary>
        /// The base handles each notice first, so the pinyin-button handling below only adds to it.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            if (name == "spritetraincommoncmds_set_pinyin_button")
            {
               // Button i is bound to mound i, so the array must hold at least as many buttons as
               // there are mounds. Each mound then reports its clicks to OnConfirmItem.
               Transform[] buttons = args[0] as Transform[];
               for (int i = 0; i < _mounds.Length; i++)
               {
                   _mounds[i].SetWord(buttons[i],
                       buttons[i].GetComponent<Button>(),
                       buttons[i].GetComponentInChildren<TMP_Text>(),
                       buttons[i].GetComponent<Image>());
                   _mounds[i].SetClickCallback(OnConfirmItem);
               }
            }
        }
        
        #region init and dispose

        public override void OnInitData()
        {
            base.OnInitData();
            _isShadowParentNull = true;
            _isPlayAddEffectInProcess = false;
            // Captured before any dig rotates the sprite, so it is the resting facing.
            _spiritOldEuler = _view.SpriteParent_Transform.eulerAngles;
            _things = _view.GetThings();
            _thingsShowPos = _view.GetShowPos();
        }
        
        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // The array always has four slots. Children of the mound parent fill them in sibling
            // order, and that order is also the index used to look up words in UpdateExam.
            _mounds = new TDigTreasuresMoundWidget[4];
            for (int i = 0; i < _view.MoundParent_Transform.childCount; i++)
            {
                _mounds[i] = AddWidget<TDigTreasuresMoundWidget>(_view.MoundParent_Transform.GetChild(i));
            }
        }
        
        
        public override void Init()
        {
            base.Init();
            // Activates both ball-trail effect objects and every mound effect before the round,
            // then starts the training background music.
            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);
            for (int i = 0; i < _mounds.Length; i++)
            {
                _mounds[i].moundEffect.SetActive(true);
            }
            
            string bgmPath = "spritetraincommon.seg/audio/bgm/bgmcgszb01001.ogg";
            SendNotification("audioplaymanagercmds_play_bgm", new object[] {bgmPath, BgmAudioType.Training});
        }
        #endregion

        #region UpdateExam

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();

            // Clicks stay disabled until the opening voice and the target word have both finished,
            // and for 0.5 s after the words are set.
            SetAllMoundCanClick(false);
            while (_isPlayingBeginVoice) yield return null;
            // The completion callback clears this flag, and the loop polls it once per frame.
            bool isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_currentWord, true, false, () => { isForcePlayWord = false; });
            while (isForcePlayWord) yield return null;

            for (int i = 0; i < _mounds.Length; i++)
            {
               // Reads CurrentTestList[i] for every mound, so the current test list needs at least
               // four entries.
               _mounds[i].UpdateData(i, _spriteTrainCommonProxy.CurrentTestList[i].WORD);
            }

            yield return Coro.Wait(0.5f);
            SetAllMoundCanClick(true);
        }

        #endregion
        
        #region mounds
        /// <summary>
        /// Switches every mound and the cursor together: true shows the cursor and false hides it.
        /// </summary>
        public void SetAllMoundCanClick(bool or)
        {
            for (int i = 0; i < _mounds.Length; i++)
            {
                _mounds[i].SetCanClick(or);
            }

            if (or)
                ShowCursor();
            else
                HideCursor();
        }
        
        private void OnConfirmItem(int id)
        {
            // 判断点击间隔
            if (Time.realtimeSinceStartup - _timeing < 0.5f) return;
            _timeing = Time.realtimeSinceStartup;

            _currentID = id;
            // Restarts the idle tip timer so the prompt does not play right after an answer.
            _audioWidget.ResetPlayTipAudioLoopTime();
            HasRespond(id);
        }
        
        #endregion
        #region 协程

        /// <summary>
        /// isPlayTipAudio is set while the error feedback plays. Counts 1 and 2 play the feedback
        /// and clear it. Count 3 also unlocks only the right mound, shows a click guide over it,
        /// and waits for CurLink to leave WaitGuideComplete.
        /// </summary>
        private IEnumerator PlayErrorAudioFeedback()
        {
            yield return null;
            _audioWidget.isPlayTipAudio = true;
            switch (_currentWrongCount)
            {
                case 1:
                case 2:
                    yield return _audioWidget.PlayLookErrorAudioFeedback(_currentWrongCount);
                    _audioWidget.isPlayTipAudio = false;
                    break;
                case 3:
                    // Set before the audio plays, so the wait loop below starts from this state.
                    CurLink = TrainingLinkType.WaitGuideComplete;
                    yield return _audioWidget.PlayLookErrorAudioFeedback(_currentWrongCount);
                    _mounds[_spriteTrainCommonProxy.RightAnswerID].SetCanClick(true);
                    ShowCursor();
                    // Turns the mound's world position into a main-camera screen point, then into
                    // a UI-camera world point. Setting z to 0 places the guide on the UI plane.
                    Vector3 rightPos = _view.MainCamera_Camera.WorldToScreenPoint(
                        _mounds[_spriteTrainCommonProxy.RightAnswerID].mound.transform.position);
                    rightPos = AppCore.UI.UICamera.ScreenToWorldPoint(rightPos);
                    rightPos.z = 0;
                    SendNotification("appcmd_show_click_guide", new object[] { rightPos });
                    // Polls each frame until CurLink is changed elsewhere, then hides the guide.
                    while (CurLink == TrainingLinkType.WaitGuideComplete)
                    {
                        yield return null;
                    }

                    SendNotification("appcmd_hide_click_guide");
                    _audioWidget.isPlayTipAudio = false;
                    break;
            }
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            SetAllMoundCanClick(false);
            // Taken before _thingIndex advances, so it is the highlight effect under this reveal's
            // display slot. It is null once every slot has been used.
            var effect = _thingIndex < _thingsShowPos.Length ? _thingsShowPos[_thingIndex].GetChild(0).gameObject : null;
            for (int i = 0; i < _mounds.Length; i++)
            {
                if (i == _currentID)
                {
                    // Pulses the chosen word to 1.3x and back over 0.4 s, while every other mound
                    // hides its word.
                    _mounds[_currentID].wordTran.DOScale(Vector3.one * 1.3f, 0.2f)
                        .SetLink(_mounds[_currentID].wordTran.gameObject).OnComplete(() =>
                        {
                            _mounds[_currentID].wordTran.DOScale(Vector3.one, 0.2f).SetLink(_mounds[_currentID].wordTran.gameObject);
                        });
                }
                else
                {
                    _mounds[i].HideWordTran();
                }
            }
            yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord, true, false);
            // 挖坑
            _mounds[_currentID].wordTran.DOKill();
            _mounds[_currentID].HideWordTran();
            yield return SpriteDig();
            
            // The treasure starts and lands at the right-answer mound's points, not at
            // _currentID's.
            int id = _spriteTrainCommonProxy.RightAnswerID;
            // Reveals only while _thingIndex is valid for the mound's begin points, its end points
            // and the treasure list. With three treasures, a fourth correct answer skips the
            // reveal.
            if (_thingIndex < _mounds[id].thingBeginPos.Length && _thingIndex < _mounds[id].thingEndPos.Length && _thingIndex < _things.Length)
            {
                Audio.Sound.PlayAsync("spritetraindigtreasures.seg/audio/sound/sfxcgszb01035.ogg", Token);
                // The treasure is reparented to the begin point with its local transform reset. It
                // jumps 0.5 s to the end point, then is reparented to its display slot and settles
                // there over 0.5 s, after which the slot's effect is turned on.
                _things[_thingIndex].SetParent(_mounds[id].thingBeginPos[_thingIndex]);
                _things[_thingIndex].localPosition = Vector3.zero;
                _things[_thingIndex].localEulerAngles = Vector3.zero;
                _things[_thingIndex].localScale = Vector3.one;
                _things[_thingIndex].DOMove(_mounds[id].thingEndPos[_thingIndex].position, 0.5f).SetEase(Ease.InOutBack)
                    .SetLink(_things[_thingIndex].gameObject)
                    .OnComplete(() =>
                    {
                        if (_thingIndex < _thingsShowPos.Length)
                        {
                            _things[_thingIndex].SetParent(_thingsShowPos[_thingIndex]);
                            _things[_thingIndex].DOLocalMove(Vector3.zero, 0.5f).SetLink(_things[_thingIndex].gameObject);
                            _things[_thingIndex].DOLocalRotate(Vector3.zero, 0.5f).SetLink(_things[_thingIndex].gameObject);
                            _things[_thingIndex].DOScale(Vector3.one, 0.5f).SetLink(_things[_thingIndex].gameObject).OnComplete(()=> effect.SetActive(true));
                        }
                        _thingIndex++;
                    });
            }
            //放大特效
           StartCor("PlayAddEffect",PlayAddEffect());
            while (_isInMagic)
            {
                yield return null;
            }
            
            // 人物转身
            float y = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) / 360 * _rotateSpeed;
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            _view.SpriteParent_Transform.DORotate(_spiritOldEuler, y).SetEase(Ease.InOutBack).SetLink(_view.SpriteParent_Transform.gameObject);
            yield return Coro.Wait(y);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
             // 播放正确反馈
            string path = _audioWidget.PlayAnswerSuccessAudio();
            yield return base.SelectedRightStep(isRight);
            
            yield return Coro.Wait(1f);
            while (Audio.Voice.GetInfo(path) != null)
            {
               yield return Coro.Wait(0.1f);
            }
        }

        /// <summary>
        /// Every mistake first locks the mounds and shakes the clicked one. The result then splits
        /// on whether the proxy counts three wrong answers.
        /// </summary>
        protected override IEnumerator SelectedMistake()
        {
            SetAllMoundCanClick(false);
            _mounds[_currentID].DoShakeItem(null);
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
               yield return Coro.Wait(0.3f);
               yield return PlayErrorAudioFeedback();
               // If the guide finished, the round goes on as a right answer. Otherwise the sprite
               // shows despair and the base mistake handling runs.
               if (CurLink == TrainingLinkType.GuideComplete)
               {
                   _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
                   yield return SelectedRightStep(false);
               }
               else
               {
                   yield return PlaySpriteDespair();
                   yield return base.SelectedMistake();
               }
            }
            else
            {
                // 还有3次以内错误机会
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                _mounds[_currentID].SetWrong();
                yield return Coro.Wait(0.5f);
                _mounds[_currentID].SetNormal();

                for (int i = 0; i < _mounds.Length; i++)
                {
                    if (i != _spriteTrainCommonProxy.RightAnswerID) _mounds[i].ShowOrHide(false);
                }
                _mounds[_spriteTrainCommonProxy.RightAnswerID].SetRight();
                StartCor("PlaySpriteDespair", PlaySpriteDespair());
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord);
                
                yield return Coro.Wait(1);
                _mounds[_spriteTrainCommonProxy.RightAnswerID].SetNormal();
                
                yield return base.SelectedMistake();
                
                // 降低进度条
                SendNotification("spritetraincommoncmds_progress_up",new object[]{false});
                _isAllowPlayTip = true;
            }
        }

        protected override IEnumerator FinishProcess()
        {
            for (int i = 0; i < _mounds.Length; i++)
            {
                // Every word is hidden before the base finish sequence and the happy animation.
                _mounds[i].HideWordTran();
            }
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }

        #endregion

        #region 挖坑
        /// <summary>
        /// Turns the sprite to face the clicked mound, then launches the ball effect from above its
        /// head. The ball flies to the mound and is replaced there by the end effect, and the mound
        /// object is hidden while its dig effect plays.
        /// </summary>
        private IEnumerator SpriteDig()
        {
            // 人物旋转找点
            float y = _spriteTrainCommonProxy.
                CalculateAnglesBetweenTwoPoint(_view.SpriteParent_Transform.position, _mounds[_currentID].mound.transform.position);
            y += 180;
            // The target y is the computed angle plus 180. For example, an angle of 30 gives y =
            // 210, and with a saved y of 0 the turn takes 210 / 360 ≈ 0.58 s.
            float scaleTime = Mathf.Abs(y - _spiritOldEuler.y) / 360 * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, y, 0), scaleTime).SetEase(Ease.InOutBack).SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(scaleTime);
           
            // 球携带特效飞到土坑
            _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0, 0.8f, 0);
            EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token);
            PlaySpriteMagic();
            // The ball holds above the head for 0.8 s, then moves for 0.4 s. The waits match the
            // tween length, so the end effect starts as the ball arrives.
            yield return Coro.Wait(0.8f);
            // 球移动到土坑动画
            _view.BallTailEffect.transform.DOMove(_mounds[_currentID].mound.transform.position, 0.4f).SetLink(_view.BallTailEffect);
            yield return Coro.Wait(0.4f);
            // 丢下宝藏
            _view.BallTailEndEffect.transform.position = _mounds[_currentID].mound.transform.position;
            EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);
            _mounds[_currentID].mound.SetActive(false);
            EffectManager.PlayHolders(_mounds[_currentID].moundEffect.name, _mounds[_currentID].moundEffect);
            Audio.Sound.PlayAsync("spritetraindigtreasures.seg/audio/sound/sfxcgszb01034.ogg", Token);
        }

        #endregion
    }
}
