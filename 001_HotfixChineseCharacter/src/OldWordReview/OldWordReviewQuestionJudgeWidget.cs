/*
 * Builds a two-option judge question. It fills the first two option items with the current
 * character and one other word, and loads two clips: one for the first entry of a word list taken
 * from the proxy, and one for the current character. When the speaker is tapped, PlayClickAudio
 * starts a fire-and-forget prompt of a fixed voice line, then the loaded title clip, then a second
 * fixed line, waiting out each clip's length. The _isPlayingQution flag, shared by PlayQution and
 * WaitPlayTitleVoice, stops a replay from starting while that prompt runs. _clipLength holds the
 * prompt's total length once it finishes.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewQuestionJudgeWidget : OldWordReviewQuestionbaseWidget
    {
        /// <summary>
        /// Key of the word whose clip becomes the title voice; it is set from the first entry of
        /// _wordList.
        /// </summary>
        private string _readSound;
        private System.Collections.Generic.List<string> _wordList;
        /// <summary>
        /// True only while PlayQution runs; its finally block clears it even when the sequence is
        /// cancelled.
        /// </summary>
        private bool _isPlayingQution;

        public override void InitData(WordLibrary currentCharacterData)
        {
            _currentCharacterData = currentCharacterData;
            var trans = Options.transform;
            var count = trans.childCount;
            _itemWidgets = new QuestionPanelItemWidget[count];
            var itemObjects = new GameObject[count];
            for (var i = 0; i < count; i++)
            {
                var child = trans.GetChild(i);
                itemObjects[i] = child.gameObject;
                _itemWidgets[i] = AddWidget<QuestionPanelItemWidget>(child);
            }
            // Entry 0 decides which word the prompt reads; entry 1, when present, is the text of
            // the wrong option.
            _wordList = _proxy.GetRandomWord(2, true);
            trans = Laba.transform;
            // Child 0 of the speaker is skipped; only the children after it go into _extraObjects.
            count = trans.childCount - 1;
            _extraObjects = new GameObject[count];
            for (var i = 0; i < count; i++)
            {
                _extraObjects[i] = trans.GetChild(i + 1).gameObject;
            }
            Laba.OnClick(OnClick);
            SetOption();
            Show();
            // The first option is the default focus for the TV-remote binding set up on the next
            // line.
            _defaultButtonObj = itemObjects[0];
            AddBindTVConfig(gameObject, itemObjects, AppCore.UI.UICamera);
        }
        public override void SetOption()
        {
            // Either way, the item showing the current WORD gets AnswerRight; isRight only chooses
            // whether that item is slot 0 or slot 1.
            var isRight = _wordList[0] == _currentCharacterData.WORD;
            // With fewer than two option items, no option is filled in.
            if (_itemWidgets.Length > 1)
            {
                // Fallback text for the wrong option when _wordList has only one entry.
                var word = "弊";
                if (_wordList.Count > 1)
                {
                    word = _wordList[1];
                }
                if (isRight)
                {
                    _itemWidgets[0].SetInfo(_normalColor, _currentCharacterData.WORD, AnswerRight);
                    _itemWidgets[1].SetInfo(_normalColor, word, AnswerError);
                }
                else
                {
                    _itemWidgets[0].SetInfo(_normalColor, word, AnswerError);
                    _itemWidgets[1].SetInfo(_normalColor, _currentCharacterData.WORD, AnswerRight);
                }
            }
        }


        protected override async UniTask ListenQuestJudge()
        {
            // 加载听音辨词判断题的题目音频
            _readSound = _wordList[0];
            TitleText_TextMeshProUGUI.text = _currentCharacterData.WORD;
            // SuppressCancellationThrow turns a cancelled load into isCancel = true instead of an
            // exception. The clip is stored before the check, so a cancelled load leaves
            // _titleVoiceClip at its default value.
            var (isCancel,clipOne) = await _resourceUtilityProxy.LoadWordAudio(_readSound).SuppressCancellationThrow();
            {
                _titleVoiceClip = clipOne;
                if (isCancel || IsDisposed)
                {
                    return;
                }
                var (isCan, clipTwo) = await _resourceUtilityProxy.LoadWordAudio(_currentCharacterData.WORD).SuppressCancellationThrow();
                {
                    _voiceClip = clipTwo;
                    if (isCan || IsDisposed)
                    {
                        return;
                    }
                    // The title text and the widget are shown only after both clips have loaded
                    // and the widget is still alive.
                    TitleText_TextMeshProUGUI.gameObject.SetActive(true);
                    gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// While the prompt sequence is still playing, a tap neither cancels nor restarts it.
        /// </summary>
        public override UniTask WaitPlayTitleVoice()
        {
            if (_isPlayingQution) return UniTask.CompletedTask;
            return base.WaitPlayTitleVoice();
        }
        protected override bool PlayClickAudio()
        {
            isNotClick = true;
            // The 2.1 seconds stays as the reported length if the prompt is cut short; PlayQution
            // replaces it with the real total only when the whole prompt completes.
            _clipLength = 2.1f;
            // Without a title clip, no prompt plays and false is returned.
            if (_titleVoiceClip == null)
                return false;
            // PlayQution waits on _cancellationTokenSource, so the token is reset before the
            // sequence starts.
            ResetCancellationToken();
               PlayQution().Forget();
          
            return true;
        }
        private async UniTaskVoid PlayQution()
        {
            _isPlayingQution = true;
            try
            {
                // Each step plays a clip and then waits its Length in seconds on the Update loop.
                // A cancelled wait or a disposed widget ends the sequence early.
                var firstLength = Audio.Voice.Play(R.Main.OldWordReview.oldwordreviewcommon_seg.audio.voice.vboss01028_ogg).Length;
                var a = await UniTask.DelaySeconds(firstLength, false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow();
                {
                    if (a || IsDisposed)
                        return;
                    // Stays 0 when the title clip is missing, so the second wait finishes at once.
                    var secondLength = 0f;
                    if (_titleVoiceClip != null)
                    {
                        secondLength = Audio.CharacterVoice.Play(_titleVoiceClip.name, _titleVoiceClip).Length;
                    }
                
                    var b = await UniTask.DelaySeconds(secondLength, false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow();
                    {
                        if (b || IsDisposed)
                            return;
                    
                        var thirdLength = Audio.Voice.Play(R.Main.OldWordReview.oldwordreviewcommon_seg.audio.voice.vboss01029_ogg).Length;
                        var c = await UniTask.DelaySeconds(thirdLength, false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow();
                        {
                            if (c || IsDisposed)
                                return;
                     
                            // Example: clip lengths of 1.5, 0.8 and 1.2 give a _clipLength of 3.5.
                            _clipLength = firstLength + secondLength + thirdLength;
                        }
                    }
                }
            }
            finally
            {
                _isPlayingQution = false;
            }
        }

        protected OldWordReviewQuestionJudgeWidget(Transform transform) : base(transform)
        {
        }
    }
}
