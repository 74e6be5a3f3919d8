/*
 * Drives the recover-sprite answer board in response to five notices that show, hide, reposition
 * and voice a question and reveal the finished phrase. On registration it fetches two proxies,
 * shrinks the board and every child to zero scale, and caches the speaker icons. ShowQuest then
 * picks one sub-panel by question type, fills in its text or picture, and scales the board in
 * before starting the speaker blink and audio. _showQuest, _currentWord and _speakerObjs carry the
 * current question between calls, so a question must be shown before the voice and finish notices
 * refer to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine.UI;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public class UI_Wnd_RecoverSpriteAnswerPanelMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_RecoverSpriteAnswerPanelMediator";
        private readonly UI_Wnd_RecoverSpriteAnswerPanelView _view;
        /// <summary>
        /// The as cast leaves _view null when the component is not a
        /// UI_Wnd_RecoverSpriteAnswerPanelView, and every handler below dereferences it.
        /// </summary>
        public UI_Wnd_RecoverSpriteAnswerPanelMediator(object viewComponent) : base(NAME, viewComponent) =>
            _view = viewComponent as UI_Wnd_RecoverSpriteAnswerPanelView;

        private RecoverSpriteProxy _recoverProxy;

        private GameObject _showQuest;

        /// <summary>
        /// The two speaker icons that PlaySpeakerAnimation blinks; it points at whichever cached
        /// pair belongs to the question now shown.
        /// </summary>
        private GameObject[] _speakerObjs;

        private string _currentWord;

        private GameObject[] _listenCharacterSpeaker;
        
        private GameObject[] _listenPharseSpeaker;

        private TextMeshProUGUI _lookFillPharseText;
        
        private TextMeshProUGUI _listenFillPharseText;
        
        private Image _lookFillPharseImage;

        private TextMeshProUGUI _characterText;

        private RawImage _rawImage;
        
        private ResourceUtilityProxy _resUtiProxy;
        
        //记录最后显示的文本
        private string _finishContent;
        //记录最后显示文本位置
        private TextMeshProUGUI _finishText;

        /// <summary>
        /// ShowQuest writes this field, but both switches query the proxy again instead of reading
        /// it.
        /// </summary>
        private AnswerQuestionType _currentQuest;

        /// <summary>
        /// The running blink sequence, killed before a new one starts so that two sequences never
        /// toggle the same icons.
        /// </summary>
        private Tween _speakerTween;

        public override List<string> ListenNotices() => new List<string>()
        {
            RecoverSpriteCmds.SHOW_QUEST_BOARD,
            RecoverSpriteCmds.HIDE_QUEST_BOARD,
            RecoverSpriteCmds.PLAY_CURRENT_QUEST_VOICE,
            RecoverSpriteCmds.SHOW_FINISH_QUEST,
            RecoverSpriteCmds.SET_QUEST_BOARD_POS
        };
        
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case RecoverSpriteCmds.SHOW_QUEST_BOARD:
                    // args[0] must be the word string for the question.
                    ShowQuest((string)args[0]);
                    break;
                
                case RecoverSpriteCmds.HIDE_QUEST_BOARD:
                    HideQuest();
                    break;
                
                case RecoverSpriteCmds.PLAY_CURRENT_QUEST_VOICE:
                    PlaySpeakerAnimation();
                    break;
                
                case RecoverSpriteCmds.SHOW_FINISH_QUEST:
                    ShowFinishQuest();
                    break;
                
                case RecoverSpriteCmds.SET_QUEST_BOARD_POS:
                    // args[0] is a boxed Vector3 screen point; it is unboxed to Vector3, then z is
                    // dropped. It is mapped into the UI canvas rect through the UI camera and used
                    // as the board's anchored position.
                    Vector2 localPos;
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(AppCore.UI.UICanvas.GetComponent<RectTransform>(),
                           (Vector2)(Vector3)args[0] , AppCore.UI.UICamera, out localPos);
                    _view.Da_ti_mian_ban.GetComponent<RectTransform>().anchoredPosition = localPos;
                    break;
            }
        }

        public override void OnInitData()
        {
            
        }

        public override void OnInitWidget()
        {

        }

        protected override void OnRegistered()
        {
            _recoverProxy = AppCore.Facade.GetProxy<RecoverSpriteProxy>(RecoverSpriteProxy.NAME);
            _resUtiProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            // The board and every child start at zero scale, so nothing shows until ShowQuest
            // scales the chosen sub-panel and then the board to one.
            for (int i = 0; i < _view.Da_ti_mian_ban.transform.childCount; i++)
            {
                _view.Da_ti_mian_ban.transform.GetChild(i).localScale = Vector3.zero;
            }
            // A two-slot array; before it is replaced, its only use is its Length, which caps the
            // speaker loops here and in ListenAndFillPharse at two.
            _speakerObjs = new GameObject[2];
            _view.Da_ti_mian_ban.transform.localScale = Vector3.zero;

            if (_listenCharacterSpeaker == null || _listenCharacterSpeaker.Length == 0)
            {
                _listenCharacterSpeaker = new GameObject[2];
                for (int i = 0; i < _speakerObjs.Length; i++)
                {
                    // Takes children 1 and 2 of the speaker node and skips child 0.
                    _listenCharacterSpeaker[i] = _view.Ting_yin_bian_zi.transform.Find("喇叭").GetChild(i + 1).gameObject;
                }
            }
            _speakerObjs = _listenCharacterSpeaker;

            // Pressing the board replays the current question's audio and blink.
            _view.Da_ti_mian_ban.transform.OnDown(()=>{PlaySpeakerAnimation();});
        }

        private void ShowQuest(string word)
        {
            // Stores the type back on the proxy and enters review with it before the sub-panel is
            // built.
            _currentQuest = _recoverProxy.GetCurrentQuestionType();
            _recoverProxy.SetCurrentQuest(_currentQuest);
            _recoverProxy.RecoverSpriteMainReviewEnter(_currentQuest);
            switch (_recoverProxy.GetCurrentQuestionType())
            {
                // Each branch sets _showQuest and _currentWord; a type not listed here leaves the
                // board at zero scale.
                case AnswerQuestionType.听音辨字:
                    ListenAndJudgeCharacter(word);
                    break;
                case AnswerQuestionType.听音填词:
                case AnswerQuestionType.听音组词:
                    ListenAndFillPharse(word);
                    break;
                case AnswerQuestionType.象形字:
                case AnswerQuestionType.看图识字:
                    LookPictureJudgeCharacter(word);
                    break;
                case AnswerQuestionType.看图填词:
                    LookAndFillPharse(word);
                    break;
            }
        }

        private void HideQuest()
        {
            // Waits 0.8 s, shrinks the board over 0.5 s, and only then zeroes the shown sub-panel,
            // so it disappears after 1.3 s in all. SetLink ties the sequence to the board object.
            DOTween.Sequence().AppendInterval(0.8f).Append(_view.Da_ti_mian_ban.transform.DOScale(Vector3.zero, 0.5f)).AppendCallback(
                ()=>
                {
                    if (_showQuest != null)
                    {
                        _showQuest.transform.localScale = Vector3.zero;
                    }
                }).SetLink(_view.Da_ti_mian_ban);
        }
        
        private void ListenAndJudgeCharacter(string word)
        {
            _currentWord = word;
            _showQuest = _view.Ting_yin_bian_zi;
            _showQuest.transform.localScale = Vector3.one;
            if (_characterText == null)
            {
                // The text component is found on first use and reused for later questions.
                _characterText = _showQuest.transform.Find("拼音").GetComponent<TextMeshProUGUI>();
            }
            _characterText.text = _recoverProxy.GetCurrentWordPinYin(word);
            _speakerObjs = _listenCharacterSpeaker;
            // The speaker blink and audio start only when the 0.5 s scale-in completes.
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(()=>{PlaySpeakerAnimation();}).SetLink(_view.Da_ti_mian_ban);
        }
        
        private void ListenAndFillPharse(string word)
        {
            _showQuest = _view.Ting_yin_tian_ci__ting_yin_zu_ci;
            _currentWord = word;
            _showQuest.transform.localScale = Vector3.one;
            string term = _recoverProxy.GetTerm(word);
            string[] pinyin = _recoverProxy.GetTermPinyins(word, term);
            // Assumes word occurs in term, and that pinyin is indexed by the same character
            // positions.
            int wordIndex = term.IndexOf(word);
            string content = "( <color=#FB9532><font=0>" + pinyin[wordIndex] + "</font></color> )";
            // Replaces one character with the coloured pinyin blank. For example, term "ABC" and
            // word "B" give wordIndex 1; removal leaves "AC", and insertion yields "A( …pinyin…
            // )C".
            string one = term.Remove(wordIndex, 1);
            one = one.Insert(wordIndex, content);
            if (_listenFillPharseText == null)
            {
                _listenFillPharseText = _showQuest.transform.Find("词组").GetComponent<TextMeshProUGUI>();
            }

            _listenFillPharseText.text =one ;
            
            if (_listenPharseSpeaker == null || _listenPharseSpeaker.Length == 0)
            {
                _listenPharseSpeaker = new GameObject[2];
                // Built on the first phrase question from children 1 and 2 of this sub-panel's
                // speaker node, then reused.
                for (int i = 0; i < _speakerObjs.Length; i++)
                {
                    _listenPharseSpeaker[i] = _showQuest.transform.Find("喇叭").GetChild(i + 1).gameObject;
                }
            }
            _speakerObjs = _listenPharseSpeaker;
            // Keeps the plain term so that ShowFinishQuest can replace the pinyin blank with it.
            _finishContent = term;
            _finishText = _listenFillPharseText;
            // Picks a smaller font for longer content. A 3-character term with a six-letter
            // syllable gets 35; with a four-letter syllable, 40. A 2-character term with six
            // letters gets 40; with four letters, 50.
            if (term.Length > 2)
            {
                if (pinyin[wordIndex].Length > 4)
                {
                    _listenFillPharseText.fontSize = 35f;
                }
                else
                {
                    _listenFillPharseText.fontSize = 40f;
                }
            }
            else
            {
                if (pinyin[wordIndex].Length > 4)
                {
                    _listenFillPharseText.fontSize = 40f;
                }
                else
                {
                    _listenFillPharseText.fontSize = 50f;
                }
            }

            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(()=>{PlaySpeakerAnimation();}).SetLink(_view.Da_ti_mian_ban);
        }
        
        /// <summary>
        /// Builds the same blanked text as ListenAndFillPharse and adds a picture. It leaves
        /// _speakerObjs unchanged, so the blink uses whichever pair was set last.
        /// </summary>
        private async void LookAndFillPharse(string word)
        {
            _showQuest = _view.Kan_tu_tian_ci;
            _currentWord = word;
            _showQuest.transform.localScale = Vector3.one;
            string term = _recoverProxy.GetTerm(word);
            string[] pinyin = _recoverProxy.GetTermPinyins(word, term);
            int wordIndex = term.IndexOf(word);
            string content = "( <color=#FB9532><font=0>" + pinyin[wordIndex] + "</font></color> )";
            string one = term.Remove(wordIndex, 1);
            one = one.Insert(wordIndex, content);
            
            if (_lookFillPharseText == null)
            {
                _lookFillPharseText = _showQuest.transform.Find("词组").GetComponent<TextMeshProUGUI>();
            }

            _lookFillPharseText.text =one ;
            // SuppressCancellationThrow returns a tuple of a cancelled flag and the sprite. If the
            // mediator is destroyed during the wait, the method returns before sizing the font or
            // scaling the board in.
            var co = await _recoverProxy.GetTermSprite(word, term).SuppressCancellationThrow();
            if (Destroyed)
                return;
            // A null sprite leaves the image showing its previous sprite.
            if (co.Item2 != null)
            {
                if (_lookFillPharseImage == null)
                {
                    _lookFillPharseImage = _showQuest.transform.Find("示意图").GetComponent<Image>();
                }
                _lookFillPharseImage.sprite = co.Item2;
            }
            // These are set only after the await, so a finish notice that arrives during the load
            // applies the earlier values.
            _finishContent = term;
            _finishText = _lookFillPharseText;
            if (term.Length > 2)
            {
                if (pinyin[wordIndex].Length > 4)
                {
                    _lookFillPharseText.fontSize = 35f;
                }
                else
                {
                    _lookFillPharseText.fontSize = 40f;
                }
            }
            else
            {
                if (pinyin[wordIndex].Length > 4)
                {
                    _lookFillPharseText.fontSize = 40f;
                }
                else
                {
                    _lookFillPharseText.fontSize = 50f;
                }
            }
                
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(()=>{PlaySpeakerAnimation();}).SetLink(_view.Da_ti_mian_ban);
        }

        private async void LookPictureJudgeCharacter(string word)
        {
            _showQuest = _view.Xiang_xing_zi__kan_tu_shi_zi;
            _currentWord = word;
            _showQuest.transform.localScale = Vector3.one;
            if (_rawImage == null)
            {
                _rawImage = _showQuest.transform.Find("示意图").GetComponent<RawImage>();
            }
            (bool, Texture2D) rawImage = await _resUtiProxy.LoadWordHintTexture(word).SuppressCancellationThrow();
            // The texture is applied only when it loaded and the mediator is still alive; the
            // board scales in either way.
            if (rawImage.Item2 != null && !Destroyed)
            {
                _rawImage.texture = rawImage.Item2;
            }
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(()=>{PlaySpeakerAnimation();}).SetLink(_view.Da_ti_mian_ban);
        }

        public void PlaySpeakerAnimation()
        {
            if (_speakerTween != null)
            {
                _speakerTween.Kill();
            }
            // loos is the number of blink cycles: one with the character audio, two with the
            // phrase audio. Any other type, including 看图识字, plays no audio and no blink.
            int loos = 0;
            switch (_recoverProxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.象形字:
                    loos = 1;
                    _recoverProxy.PlayWordAudio(_currentWord);
                    break;
                
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.听音填词:
                    loos = 2;
                    _recoverProxy.PlayTermCombineAudio(_currentWord);
                    break;
            }
            if(loos<=0) return;

            // One cycle turns both icons off, waits 0.2 s, turns the first on, waits 0.2 s, turns
            // the second on, waits 0.2 s, turns both off, waits 0.2 s, then turns both on. That is
            // 0.8 s per cycle, so two loops take 1.6 s. The last step of every cycle clears
            // _speakerTween.
            _speakerTween = DOTween.Sequence()
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                }).AppendInterval(0.2f).AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(true);
                }).AppendInterval(0.2f).AppendCallback(() =>
                {
                    _speakerObjs[1].SetActive(true);
                }).AppendInterval(0.2f).AppendCallback(()=>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                }).AppendInterval(0.2f).AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(true);
                    _speakerObjs[1].SetActive(true);
                    _speakerTween = null;
                }).SetLoops(loos).SetLink(_speakerObjs[0]).SetLink(_speakerObjs[1]);
            
        }

        private void ShowFinishQuest()
        {
            // Only the fill-phrase questions set these fields, and they are never cleared, so a
            // later finish notice reapplies the last phrase term.
            if (_finishContent != null && _finishText != null)
            {
                _finishText.text = _finishContent;
            }
        }
        
        protected override void OnRemoved()
        {
            
        }
    }
}
