/*
 * Runs the hide-and-seek listening round: a row of stone widgets each carries a candidate word,
 * the pupil clicks one, and the shared base class drives the question flow through the overridden
 * coroutines. OnInitWidget builds the widgets, Init hides the sprite and has the words assigned,
 * UpdateExam reveals the words and unlocks clicking, and OnItemClick locks every stone, stores the
 * chosen index in _currentID and hands the answer to HasRespond. SelectedMistake,
 * SelectedRightStep and FinishProcess then animate that stone through _currentID, and the sprite's
 * scale serves as a visibility flag shared by these steps.
 */
using System.Collections;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainHideSeekSceneMediator : SpriteTrainListenBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainHideSeekSceneMediator";
        private readonly SpriteTrainHideSeekSceneView _view;
        private readonly ILRuntime.Redstone.SScene _sscene;
        private THideSeekItemWidget[] _items;
        private int _currentID;
        /// <summary>
        /// Scale given to the sprite whenever it is revealed at a stone; zero means hidden, and
        /// FinishProcess treats any x scale below 1 as hidden.
        /// </summary>
        private readonly float _spriteOriScale = 2.5f;

        public SpriteTrainHideSeekSceneMediator(object viewComponent, ILRuntime.Redstone.SScene scene)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainHideSeekSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.HideSeek;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_HideSeek.transform, typeof(UI_Frm_HideSeekView),
                UIs.FrmHideSeek);
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();

            _items = new THideSeekItemWidget[4];
            for (int i = 0; i < _view.StoneParent_Transform.childCount; i++)
            {
                // One widget per child of StoneParent, in child order; the index passed to Init is
                // the id that OnItemClick later receives, so child order decides which slot an
                // answer refers to.
                _items[i] = AddWidget<THideSeekItemWidget>(_view.StoneParent_Transform.GetChild(i));
                _items[i].Init(i, OnItemClick);
            }
        }

        public override void Init()
        {
            base.Init();

            // The sprite starts hidden at zero scale and appears only when a correct stone is
            // lifted or when FinishProcess reveals it.
            _view.SpriteParent_Transform.localScale = Vector3.zero;
            _isPlayAddEffectInProcess = false;

            // The widget array is handed over by notification, so the word on each stone is set by
            // whatever handles it, not in this class.
            SendNotification("spritetrainhideseekcmds_set_item_word", new object[] { _items });

            SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01009.ogg",
                BgmAudioType.Training);
        }

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();

            // Waits for the opening voice, then for the forced reading of the current word, whose
            // callback clears the local flag; the words appear only after both have finished.
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }

            bool isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_currentWord, true, false, () => { isForcePlayWord = false; });
            while (isForcePlayWord)
            {
                yield return null;
            }

            //出字
            for (int i = 0; i < _items.Length; i++)
            {
                // Stone i shows the word of CurrentTestList entry i, so slots and test entries
                // must line up; each word grows from zero to full size over 0.2 seconds, and
                // clicking stays locked until that time has passed.
                _items[i].ShowStone();
                _items[i].UpdateData(_spriteTrainCommonProxy.CurrentTestList[i].WORD);
                _items[i].wordTran.DOScale(1, 0.2f).SetLink(_items[i].wordTran.gameObject);
            }

            yield return Coro.Wait(0.2f);

            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].SetItemCanClick(true);
            }

            ShowCursor();
        }

        /// <summary>
        /// 选错答案后的流程
        /// </summary>
        protected override IEnumerator SelectedMistake()
        {
            _items[_currentID].wordTran.DOShakePosition(0.3f, new Vector3(30, 30, 0)).SetLink(_items[_currentID].wordTran
                .gameObject);

            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token);

            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                #region 三次都错了的流程

                // After the third wrong answer the error feedback points at the correct stone, and
                // its callback makes only that stone clickable again.
                yield return PlayErrorAudioFeedback(_items[_spriteTrainCommonProxy.RightAnswerID].wordTran.position, () =>
                {
                    _items[_spriteTrainCommonProxy.RightAnswerID].SetItemCanClick(true);
                });

                // In the guided link the question is completed for the pupil by running the
                // correct-answer sequence with isRight false.
                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    // 引导阶段直接通关
                    yield return SelectedRightStep(false);
                }
                else
                {
                    // Outside the guide, the despair animation plays to its end before the base
                    // mistake flow, after which every word is shrunk to zero.
                    yield return PlaySpriteDespair();
                    yield return base.SelectedMistake();

                    for (int i = 0; i < _items.Length; i++)
                    {
                        _items[i].wordTran.localScale = Vector3.zero;
                    }
                }

                #endregion
            }
            else
            {
                #region 未满三次的答错流程

                // Tip audio is blocked and stopped for the whole correction sequence and is
                // re-enabled only after a new question has been requested.
                _isAllowPlayTip = false;

                _audioWidget.StopTipAudio();

                // The wrong mark shows for half a second, then every word except the right one is
                // hidden so the correct stone stands alone.
                _items[_currentID].SetWrong();

                yield return Coro.Wait(0.5f);

                _items[_currentID].SetNormal();

                //隐藏错误答案
                for (int i = 0; i < _items.Length; i++)
                {
                    if (i != _spriteTrainCommonProxy.RightAnswerID)
                    {
                        _items[i].wordTran.localScale = Vector3.zero;
                    }
                }

                //设置正确答案Item状态
                _items[_spriteTrainCommonProxy.RightAnswerID].SetRight();

                //精灵变伤心
                StartCor("PlaySpriteDespair", PlaySpriteDespair());

                //播放当前题目语音
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                // Despair was started as a separate coroutine, so it overlaps these two readings,
                // which are awaited one after the other.
                yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord);

                // The right stone is reset and hidden before the base flow, so the next question
                // starts with no word visible.
                _items[_spriteTrainCommonProxy.RightAnswerID].SetNormal();
                _items[_spriteTrainCommonProxy.RightAnswerID].wordTran.localScale = Vector3.zero;

                yield return base.SelectedMistake();

                //替换一道新题
                SendNotification("spritetraincommoncmds_progress_up", false);

                // The progress_up notification with false replaces the question; the half-second
                // wait comes before tips are allowed again.
                yield return Coro.Wait(0.5f);

                _isAllowPlayTip = true;
                #endregion
            }
        }

        protected override IEnumerator FinishProcess()
        {
            // If the sprite is still hidden, it is placed at the last chosen stone with its reveal
            // scale; after a correct last answer it is already visible, because SelectedRightStep
            // skips hiding it then.
            if (_view.SpriteParent_Transform.localScale.x < 1)
            {
                _view.SpriteParent_Transform.position = _items[_currentID].spriteHidePos.position;
                _view.SpriteParent_Transform.localScale = Vector3.one * _spriteOriScale;
            }
            yield return base.FinishProcess();

            for (int i = 0; i < _items.Length; i++)
            {
                // The camera moves to the chosen stone's camera point over 0.5 seconds, and the
                // wait below matches that tween before the happy animation starts.
                _items[i].HideStone();
            }

            //镜头移动到
            _view.MainCamera_Camera.transform.DOMove(_items[_currentID].cameraPos.position, 0.5f)
                .SetLink(_view.MainCamera_Camera.transform.gameObject);

            yield return Coro.Wait(0.5f);

            yield return PlaySpriteFinishHappy();
        }

        private void OnItemClick(int id)
        {
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token);

            for (int i = 0; i < _items.Length; i++)
            {
                // Every stone is locked at once so a second click cannot answer again while the
                // answer sequence runs.
                _items[i].SetItemCanClick(false);
            }

            // Stored before HasRespond; the mistake, right-answer and finish coroutines all read
            // this index.
            _currentID = id;

            SendNotification("spritetraincommoncmds_close_panel");

            HasRespond(id);

            HideCursor();
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            // The chosen word pulses to 1.2 and back to 1 in two 0.2-second tweens while the other
            // words shrink away, one started per frame.
            _items[_currentID].wordTran.DOScale(Vector3.one * 1.2f, 0.2f).SetLink(_items[_currentID].wordTran.gameObject)
                .OnComplete(() =>
                {
                    _items[_currentID].wordTran.DOScale(Vector3.one, 0.2f).SetLink(_items[_currentID].wordTran
                        .gameObject);
                });

            for (int i = 0; i < _items.Length; i++)
            {
                if (i != _currentID)
                {
                    _items[i].wordTran.DOScale(0, 0.2f).SetLink(_items[i].wordTran.gameObject);
                }

                yield return null;
            }

            yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord);

            // Killing the tweens stops a pulse still running from restoring the word's scale after
            // it is set to zero.
            _items[_currentID].wordTran.DOKill();
            _items[_currentID].wordTran.localScale = Vector3.zero;

            Audio.Sound.PlayAsync("spritetrainhideseek.seg/audio/sound/sfxcgszb01022.ogg", Token);

            // The stone rises 4 units with an OutQuad ease while the sprite is placed at the
            // stone's hiding point at reveal scale, so it appears from under the stone.
            _items[_currentID].stone.DOLocalMoveY(4, 0.5f).SetEase(Ease.OutQuad)
                .SetLink(_items[_currentID].stone.gameObject);

            _view.SpriteParent_Transform.position = _items[_currentID].spriteHidePos.position;
            _view.SpriteParent_Transform.localScale = Vector3.one * _spriteOriScale;

            yield return Coro.Wait(0.5f);
            StartCor("PlayAddEffect", PlayAddEffect());

            yield return base.SelectedRightStep(isRight);

            //避免最后一题精灵出来挡住摄像机
            if (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                // On every question but the last, the stone drops back and the sprite is hidden
                // after 0.5 seconds; on the last both stay for FinishProcess.
                _items[_currentID].stone.DOLocalMoveY(0, 0.5f).SetLink(_items[_currentID].stone.gameObject);
                yield return Coro.Wait(0.5f);
                _view.SpriteParent_Transform.localScale = Vector3.zero;
            }
        }
    }
}
