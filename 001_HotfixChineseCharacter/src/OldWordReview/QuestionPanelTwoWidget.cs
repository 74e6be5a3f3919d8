/*
 * Runs one review question in which the learner hears a word and taps the matching character among
 * shuffled option items. Init caches the title text fields and builds one item widget per option
 * child. It then loads the right and wrong backgrounds and hides the panel. Show fills the options
 * and starts the listen question, which rotates the question root in from -90° and only then
 * enables title taps, the first voice prompt and the repeating hint voice. A right or wrong option
 * reaches AnswerRight or AnswerError, which swap the option background, play feedback and send the
 * answer notification; a right answer hides and resets the panel once its audio has played.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class QuestionPanelTwoWidget : QuestionPanelWidgetBase
    {
        /// <summary>
        /// Background read from the first item's image in LoadOptionSprite before any answer
        /// changes it; SetOptionTmp gives it back to every item on each Show.
        /// </summary>
        private Sprite _normalSprite;
        private Sprite _rightSprite;
        private Sprite _errortSprite;
        /// <summary>
        /// Current word from the proxy, set in SetOptionTmp; it keys the audio and picture loads
        /// and is written into the blank on a right answer.
        /// </summary>
        private string _character;
        /// <summary>
        /// Clip replayed on a right answer and by the guide loop: the term audio in the combine
        /// question, the character audio in the others.
        /// </summary>
        private AudioClip _audioClip;
        /// <summary>
        /// Clip played when the question finishes flipping in and when a title is tapped; it equals
        /// _audioClip except in the combine question, which loads a separate combine-term clip.
        /// </summary>
        private AudioClip _clickAudioClip;
        private RawImage _matchingIcon;
        /// <summary>
        /// Hidden rotation of the question root: ReSet puts it at -90° on X and each Show*Quest
        /// tweens it to zero, so the question flips into view.
        /// </summary>
        private Vector3 _oriRot;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private RectTransform _pinyinRectTrans;

        private TextMeshProUGUI _listenTitleTmp;
        private TextMeshProUGUI _combineTitleTmpL;
        private TextMeshProUGUI _combineTitleTmpR;
        private TextMeshProUGUI _combineTitleFinishTmp;
        private TextMeshProUGUI _combineTitlePinyinTmp;
        
        /// <summary>
        /// Gates title press feedback; it is set true only when the flip tween completes, so taps
        /// during the flip are ignored.
        /// </summary>
        private bool _isCanClick = false;
        /// <summary>
        /// Pending word replay after a wrong answer; AnswerRight kills it so the word clip does not
        /// start over the right-answer audio.
        /// </summary>
        private Tween _wrongTween;

        protected override async void Init()
        {
            base.Init();
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            _oriRot = new Vector3(-90f, 0, 0);

            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");

            // Both lookups must run before LoadOptionSprite, which reads the first item widget
            // built by GetOptionInfo.
            GetTitleInfo();

            GetOptionInfo();

            // A cancelled load returns a flag instead of throwing, so Hide still runs and no
            // exception escapes this async void method.
            await LoadOptionSprite().SuppressCancellationThrow();

            Hide();
        }

        private void GetTitleInfo()
        {
            var listenTitleTf = Ting_yin_bian_zi_ti_mu.transform;
            _listenTitleTmp = listenTitleTf.GetChild(0).GetComponent<TextMeshProUGUI>();
            // Press enlarges the title and release restores it and replays the click clip; both
            // handlers do nothing until _isCanClick is true.
            listenTitleTf.OnDown(() => OnDownQuestTitle(listenTitleTf));
            listenTitleTf.OnUp(() => OnUpQuestTitle(listenTitleTf));
            
            var combineTitleTf = Ting_yin_zu_ci_ti_mu.transform;
            var combineTitlePinyin = combineTitleTf.GetChild(0);
            _combineTitlePinyinTmp = combineTitlePinyin.GetComponent<TextMeshProUGUI>();
            _pinyinRectTrans = combineTitlePinyin.GetComponent<RectTransform>();
            _combineTitleTmpL = combineTitleTf.GetChild(1).GetComponent<TextMeshProUGUI>();
            _combineTitleTmpR =  combineTitleTf.GetChild(2).GetComponent<TextMeshProUGUI>();
            // Default blank target; ShowCombineQuest repoints it to whichever side holds the
            // blank.
            _combineTitleFinishTmp = _combineTitleTmpL;
            combineTitleTf.OnDown(() => OnDownQuestTitle(combineTitleTf));
            combineTitleTf.OnUp(() => OnUpQuestTitle(combineTitleTf));
            
            _matchingIcon = Xing_yi_pi_pei_ti_mu.transform.GetChild(0).GetComponent<RawImage>();
        }

        private void OnApplicationPause(object obj)
        {
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                _itemWidgets[i].OnApplicationPause();
            }
        }
        
        private void GetOptionInfo()
        {
            var optionTf = Xuan_xiang.transform;
            var childCount = optionTf.childCount;
            // One item widget per child of Xuan_xiang, in hierarchy order; SetOptionTmp later
            // shuffles this array but not itemWidgetObjs.
            _itemWidgets = new QuestionPanelItemWidget[childCount];
            var itemWidgetObjs = new GameObject[childCount];
            for (int i = 0; i < childCount; i++)
            {
                var itemTf = optionTf.GetChild(i);
                itemWidgetObjs[i] = itemTf.gameObject;
                _itemWidgets[i] = AddWidget<QuestionPanelItemWidget>(itemTf);
            }

            // TV focus starts on the first child object in hierarchy order, fixed before any
            // shuffle.
            _defaultButtonObj = itemWidgetObjs[0];
            AddBindTVConfig(gameObject, itemWidgetObjs, AppCore.UI.UICamera);
        }

        private async UniTask LoadOptionSprite()
        {
            _normalSprite = _itemWidgets[0].Image.sprite;
            // Both loads use the widget's Token, so a cancellation surfaces in Init, which
            // suppresses it.
            _errortSprite =
                (await AppCore.Res.LoadAsync<Sprite>("_segment/ui/答题/错误底板裁剪.png", Token )).Result;
            _rightSprite =
                (await AppCore.Res.LoadAsync<Sprite>("_segment/ui/答题/正确底板裁剪.png", Token )).Result;
        }

        public override async UniTaskVoid Show()
        {
            // Options are filled first because that sets _character, which the question's audio
            // load needs.
            SetOptionTmp();
            ShowQuest();
        }

        private void ShowQuest()
        {
            gameObject.SetActive(true);
            Audio.Sound.Play("oldwordreviewcommon.seg/audio/sound/sfxcgcs040.ogg"); // 界面刷新弹出
            ShowListenQuest();
        }

        private async void ShowListenQuest()
        {
            _listenTitleTmp.text = _proxy.GetCurrentWordData().Pinyin;
            (_, _audioClip) = await _resourceUtilityProxy.LoadWordAudio(_character).SuppressCancellationThrow();
           
            // The panel can be disposed while the audio loads; returning here keeps its objects
            // untouched.
            if (IsDisposed)
            {
                return;
            }
            _clickAudioClip = _audioClip;
            
            Ting_yin_bian_zi_ti_mu.SetActive(true);
            var generateTf = Ti_mu_sheng_cheng_dian.transform;
            // Rotates the question root, which parents the options and titles, from -90° to zero
            // in 0.5 s; SetLink kills the tween if that object is destroyed.
            generateTf.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutBounce).OnComplete(
                () =>
                {
                    // Guide, tap gating, the first voice prompt and TV focus all wait for the flip
                    // to finish.
                    StartGuide();
                    _isCanClick = true;
                    if (_clickAudioClip != null)
                    {
                        Audio.Voice.Play(_clickAudioClip.name, _clickAudioClip);
                    }
                    BindTVButton();
                }).SetLink(generateTf.gameObject);
        }

        private string GetTerm(string[] terms)
        {
            var termList = new List<string>(terms);
            // Expects at least one term; Random.Range with int arguments excludes its upper bound.
            var term = termList[Random.Range(0, termList.Count)];
            
            // Prefers a term of at most two characters: shuffle and return the first short one,
            // or, if none is short, the last shuffled entry. For example, from [AB, ABCD] with
            // ABCD drawn, the result is AB.
            if (term.Length > 2)
            {
                termList.OutOfOrder();
                for (int i = 0; i < termList.Count; i++)
                {
                    term = termList[i];
                    if (term.Length <= 2)
                    {
                        return term;
                    }
                }
            }
            return term;
        }

        private async void ShowCombineQuest()
        {
            var config = _proxy.GetCurrentWordData();
            var term =  GetTerm(config.Terms);
            // The term is expected to contain _character; its position selects both the pinyin
            // syllable and which side gets the blank.
            var index = term.IndexOf(_character);
            var pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(config,term);
            _combineTitlePinyinTmp.text = pinyins[index];
            
            (_, _audioClip) = await _resourceUtilityProxy.LoadWordTermAudio(_character, term).SuppressCancellationThrow();
            
            if (IsDisposed)
            {
                return;
            }

            (_, _clickAudioClip) = await _resourceUtilityProxy.LoadWordCombineTermAudio(_character, term).SuppressCancellationThrow();
            
            if (IsDisposed)
            {
                return;
            }
            
            const string blackStr = "(   )";
            var hintOffset = _pinyinRectTrans.anchoredPosition;
            // With term XY and character X (index 0), the left text shows the blank, the right
            // shows Y and the pinyin moves to x = -65; with character Y (index 1), the left shows
            // X, the right shows the blank and the pinyin moves to x = 65.
            if (index == 0)
            {
                hintOffset.x = _pinyinPosOffset;
                _combineTitleTmpL.text = blackStr;
                _combineTitleTmpR.text = term.Remove(index,1);
                // AnswerRight writes the character into whichever text holds the blank.
                _combineTitleFinishTmp = _combineTitleTmpL;
            }
            else
            {
                hintOffset.x = -_pinyinPosOffset;
                _combineTitleTmpL.text = term.Remove(index,1);
                _combineTitleTmpR.text = blackStr;
                _combineTitleFinishTmp = _combineTitleTmpR;
            }
            _pinyinRectTrans.anchoredPosition = hintOffset;
            
            Ting_yin_zu_ci_ti_mu.SetActive(true);
            var generateTf = Ti_mu_sheng_cheng_dian.transform;
            generateTf.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutBounce).OnComplete(
                () =>
                {
                    _isCanClick = true;
                    if (_clickAudioClip != null)
                    {
                        Audio.Voice.Play(_clickAudioClip.name, _clickAudioClip);
                    }
                }).SetLink(generateTf.gameObject);
        }

        private async void ShowMatchingQuest()
        {
            // Shows the word's hint picture and loads the character audio before the flip, like
            // the listen question but without starting the guide or binding TV focus.
            RawImage rawImage = _matchingIcon;
            var pictureRes = await _resourceUtilityProxy.LoadWordHintTexture( _character).SuppressCancellationThrow();
            rawImage.texture = pictureRes.Result;
            
            if (IsDisposed)
            {
                return;
            }
            
            (_, _audioClip) = await _resourceUtilityProxy.LoadWordAudio(_character).SuppressCancellationThrow();
            
            if (IsDisposed)
            {
                return;
            }
            _clickAudioClip = _audioClip;
            
            Xing_yi_pi_pei_ti_mu.SetActive(true);
            var generateTf = Ti_mu_sheng_cheng_dian.transform;
            generateTf.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutBounce).OnComplete(
                () =>
                {
                    _isCanClick = true;
                    if (_clickAudioClip != null)
                    {
                        Audio.Voice.Play(_clickAudioClip.name, _clickAudioClip);
                    }
                }).SetLink(generateTf.gameObject);
        }

        private void SetOptionTmp()
        {
            _character = _proxy.GetCurrentWord();
            // Shuffling first lets the right answer, always written to index 0, land on a random
            // option; StartGuide later points at _itemWidgets[0], which is that option.
            _itemWidgets.OutOfOrder();
            _itemWidgets[0].SetInfo(_normalSprite, _character, AnswerRight);
            // Four wrong characters are requested, but only slots 1 to Length-1 take them
            // (characters[0] to characters[Length-2]); with four option children, three are used.
            var characters = _proxy.GetRandomErrorWords(4, false);
            for (int i = 1; i < _itemWidgets.Length; i++)
            {
                _itemWidgets[i].SetInfo(_normalSprite, characters[i-1], AnswerError);
            }
        }
        
        // ======================= Widget Method
        public override void Hide()
        {
            UnbindTVButton();
            Ting_yin_bian_zi_ti_mu.SetActive(false);
            Ting_yin_zu_ci_ti_mu.SetActive(false);
            Xing_yi_pi_pei_ti_mu.SetActive(false);
            gameObject.SetActive(false);
            // ReSet returns the root to -90° so the next Show flips it in again.
            ReSet();
        }

        private void ReSet()
        {
            // A title pressed but not released can be left at 1.2 scale.
            Ting_yin_bian_zi_ti_mu.transform.localScale = Vector3.one;
            Ting_yin_zu_ci_ti_mu.transform.localScale = Vector3.one;
            Ti_mu_sheng_cheng_dian.transform.localEulerAngles = _oriRot;
        }

        private void OnDownQuestTitle(Transform tf)
        {
            if (!_isCanClick)
            {
                return;
            }
            tf.localScale = Vector3.one * 1.2f;
        }

        private void OnUpQuestTitle(Transform tf)
        {
            if (!_isCanClick)
            {
                return;
            }
            tf.localScale = Vector3.one;
            if (_clickAudioClip != null)
            {
                Audio.Voice.Play(_clickAudioClip.name, _clickAudioClip);
            }
        }

        protected override void AnswerError(QuestionPanelItemWidget itemWidget)
        {
            base.AnswerError(itemWidget);
            
            Audio.Sound.Play("oldwordreviewcommon.seg/audio/sound/sfxcgcs042.ogg"); // 错音通用
            // The chosen wrong option is marked with the error sprite and hidden.
            itemWidget.Image.sprite = _errortSprite;
            itemWidget.Hide();
            // The delay equals the length returned by playing the voice clip, so the word replay
            // starts right after that clip ends.
            _wrongTween = DOTween.Sequence()
                .AppendInterval(Audio.Voice.Play("oldwordreviewcommon.seg/audio/voice/vjld00015.ogg").Length)
                .AppendCallback(() =>
                {
                    _proxy.PlayCurrentWordClip();
                })
                .SetLink(gameObject);

            AppCore.Facade.SendNotification("oldWordreviewcmds_question_answer", false);
        }

        protected override void AnswerRight(QuestionPanelItemWidget itemWidget)
        {
            base.AnswerRight(itemWidget);
            // Marks the guide as done so StartGuide no longer shows the click guide on later
            // questions.
            _proxy.SetIsGuided();
            _combineTitleFinishTmp.text = _character;
            itemWidget.Image.sprite = _rightSprite;
            Audio.Sound.Play("oldwordreviewcommon.seg/audio/sound/sfxcgcs041.ogg"); // 正音通用
           
            _proxy.StopCurrentWordClip();

            // Wait is the right-answer clip's length, or 1 s without a clip, plus 1.3 s when
            // ShowContinueLike is true; a 0.8 s clip with it gives 2.1 s before the notification
            // and Hide.
            var waitTime = 1f;
            if (_audioClip != null)
            {
                waitTime = Audio.Voice.Play(_audioClip.name, _audioClip).Length; // 汉字或词组音频
            }
            _wrongTween?.Kill();

            if (_proxy.ShowContinueLike())
            {
                waitTime += 1.3f;
            }
            
            DOTween.Sequence()
                .AppendInterval(waitTime)
                .AppendCallback(() =>
                {
                    AppCore.Facade.SendNotification("oldWordreviewcmds_question_answer", true);
                    Hide();
                })
                .SetLink(gameObject);
        }

        protected override void StartGuide()
        {
            base.StartGuide();
            // The click guide appears only on non-TV devices and only until a right answer sets
            // the guided flag.
            if (!_proxy.CheckIsGuided()&& !ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("appcmd_show_click_guide", _itemWidgets[0].transform.position);
            }
            
            // Endless loop: after 5 s it replays _audioClip, then waits 0.7 s, so the clip recurs
            // every 5.7 s; SetLink ties its life to the panel object.
            _guideTween = DOTween.Sequence()
                .AppendInterval(5f)
                .AppendCallback(() =>
                {
                    if (_audioClip != null)
                    {
                        Audio.Voice.Play(_audioClip.name, _audioClip); // 汉字或词组音频
                    }
                })
                .AppendInterval(0.7f)
                .SetLoops(-1)
                .SetLink(gameObject);
        }

        protected override void StopGuide()
        {
            base.StopGuide();
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            
            if (_audioClip != null)
            {
                var info = Audio.Voice.GetInfo(_audioClip.name);
                // The null-conditional call skips stopping when GetInfo returns null.
                info?.Stop(false, true);
            }
        }

        // ======================= BaseView
        public GameObject Ti_mu_sheng_cheng_dian { get; private set; }
        public GameObject Xuan_xiang { get; private set; }
        public GameObject Ting_yin_bian_zi_ti_mu { get; private set; }
        public GameObject Ting_yin_zu_ci_ti_mu { get; private set; }
        public GameObject Xing_yi_pi_pei_ti_mu { get; private set; }

        // ==================================
        private float _pinyinPosOffset = -65f;
        protected QuestionPanelTwoWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Every other lookup is a child path under this question root, so rotating the root
            // moves the options and titles with it.
            Ti_mu_sheng_cheng_dian = BaseView.FindObject("题目生成点", transform);
            Xuan_xiang = BaseView.FindObject("题目生成点/选项", transform);
            Ting_yin_bian_zi_ti_mu = BaseView.FindObject("题目生成点/听音辫字题目", transform);
            Ting_yin_zu_ci_ti_mu = BaseView.FindObject("题目生成点/听音组词题目", transform);
            Xing_yi_pi_pei_ti_mu = BaseView.FindObject("题目生成点/形义匹配题目", transform);
        }
    }
}
