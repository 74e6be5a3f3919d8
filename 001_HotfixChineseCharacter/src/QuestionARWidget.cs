/*
 * Shows a pop-up word quiz over a tracked AR target and runs its audio hints and answer feedback.
 * ShowQuestion picks one of three sub-panels, fills it from a WordLibrary entry and loads the
 * word's audio, plus a picture or a term recording, asynchronously. The panel then bounces in, and
 * only after that are clicks, hint audio and scanning turned on. SetQuestionFollowTarget adds a
 * per-frame loop that maps a world target through two cameras to move the panel. ShowResult stops
 * the hints and plays a right or wrong reaction. A first-run guide flag, read from and written to
 * a storage proxy, picks the hint pattern and is saved on dispose.
 */
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Widget that owns the quiz panel's UI references, audio clips, hint tweens and follow loop.
    /// It is built from the prefab at AB.
    /// </summary>
    public class QuestionARWidget : BaseWidget
    {
        /// <summary>
        /// The word's own pronunciation. It plays after a right answer and in the first-run guide.
        /// </summary>
        private AudioClip _wordClip;
        /// <summary>
        /// The clip played on click and by the hint loops. It equals _wordClip except in the term
        /// question, where it holds the term recording.
        /// </summary>
        private AudioClip _clickClip;
        private RawImage _matchingIcon;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private RectTransform _pinyinRectTrans;
        private TextMeshProUGUI _rightResultTmp;
        private TextMeshProUGUI _wrongResultTmp;
        private TextMeshProUGUI _listenTmp;
        private TextMeshProUGUI _combineTmp;
        private TextMeshProUGUI _combinePinyinTmp;
        private Transform _wrongResultTf;
        /// <summary>
        /// Stays false until the bounce-in finishes, and HideQuestion resets it, so clicks during
        /// loading or the animation do nothing.
        /// </summary>
        private bool _isCanClick;
        private PlayAudioIconWidget _audioIcon;
        private Action _followCallback;
        private ITimeHandler _updateTimeHandler;
        private Tween _shakeTween;
        private bool _isShowResult;
        private bool _isFirstGuided;
        private string _word;
        private AnswerQuestionType _currentQuestionType;
        private Tween _tipsTween;
        /// <summary>
        /// Length of the guide prompt voice, and 0 until that prompt has first played.
        /// PlayTipsFirstVoice uses the 0 to tell the first run from later ones.
        /// </summary>
        private float _voiceOne;
        public const string AB = "arquestionaddition.seg/prefab/questionar.prefab";

        public GameObject BG { get; private set; }
        public Image BG_Image { get; private set; }
        public GameObject LaBaParent { get; private set; }
        public Image LaBaParent_Image { get; private set; }
        public GameObject Ting_yin_bian_zi { get; private set; }
        public GameObject Ting_yin_zu_ci { get; private set; }
        public GameObject Zi_tu_dui_ying { get; private set; }
        public GameObject RightResult { get; private set; }
        public GameObject WrongResult { get; private set; }

        protected QuestionARWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BG = BaseView.FindObject("BG", transform);
            BG_Image = BG.GetComponent<Image>();
            LaBaParent = BaseView.FindObject("LaBaParent", transform);
            LaBaParent_Image = LaBaParent.GetComponent<Image>();
            Ting_yin_bian_zi = BaseView.FindObject("听音辨字", transform);
            Ting_yin_zu_ci = BaseView.FindObject("听音组词", transform);
            Zi_tu_dui_ying = BaseView.FindObject("字图对应", transform);
            RightResult = BaseView.FindObject("RightResult", transform);
            WrongResult = BaseView.FindObject("WrongResult", transform);
        }

        protected override void Initialize() { Init(); }
        /// <summary>
        /// The guide is stopped before the flag is saved, so no hint tween outlives the widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            StopGuide();
            CheckSaveGuideData();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private async void Init()
        {
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _isFirstGuided = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsHasArCardGameGuided;
            GetInfo();
            _wrongResultTf = WrongResult.transform;
            // Moves the wrong-answer panel to the widget's parent so the follow loop's moves do
            // not carry it along. ShowResult then places it at local zero of that parent.
            _wrongResultTf.SetParent(transform.parent);
            HideQuestion();
            await AppCore.UI.ShowAsync(UIs.WndPictogram);
        }

        /// <summary>
        /// 切换题目的提示图片
        /// </summary>
        public void TipsImageSwitch(bool enable)
        {
            // Only the picture question passes the word along. Because ShowResult calls this with
            // !isRight, the tips image button appears only after a wrong answer to that type.
            if (enable && _currentQuestionType == AnswerQuestionType.看图识字)
            {
                AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch", true, _word);
            }
            else
            {
                AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch");
            }
        }

        /// <summary>
        /// 获取测试界面基本信息
        /// </summary>
        private void GetInfo()
        {
            BG.OnClick(OnClick);
            _listenTmp = Ting_yin_bian_zi.transform.Find("Pinyin").GetComponent<TextMeshProUGUI>();
            var combineTrans = Ting_yin_zu_ci.transform;
            _combineTmp = combineTrans.Find("Text").GetComponent<TextMeshProUGUI>();
            _combinePinyinTmp = combineTrans.Find("Pinyin").GetComponent<TextMeshProUGUI>();
            _pinyinRectTrans = _combinePinyinTmp.GetComponent<RectTransform>();
            _matchingIcon = Zi_tu_dui_ying.transform.Find("Image").GetComponent<RawImage>();
            _rightResultTmp = RightResult.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _wrongResultTmp = WrongResult.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _audioIcon = AddWidget<PlayAudioIconWidget>(LaBaParent.transform);
            _audioIcon.SetSoundWaves(LaBaParent.transform.Find("LaBa1").gameObject,
                LaBaParent.transform.Find("LaBa2").gameObject);
        }

        /// <summary>
        /// 设置测试界面
        /// </summary>
        public void ShowQuestion(AnswerQuestionType type, WordLibrary data)
        {
            _currentQuestionType = type;
            // The Show* methods are async void and return at their first await. So _word and the
            // right-answer text below are set before the panel appears. A type outside the three
            // cases shows nothing but still sets _word.
            switch (type)
            {
                case AnswerQuestionType.听音辨字:
                    ShowListen(data);
                    break;
                case AnswerQuestionType.听音组词:
                    ShowCombine(data);
                    break;
                case AnswerQuestionType.看图识字:
                    ShowMatching(data);
                    break;
            }

            _word = data.WORD;
            _rightResultTmp.text = _word;
        }

        public void SetPos(Vector3 targetPos)
        {
            transform.position = targetPos;
        }

        public void SetQuestionFollowTarget(Camera camera, Transform target, Vector3 offset)
        {
            // The frame loop is added only once, so repeated calls just swap the callback. If
            // there is no current scene, the handler stays null and the next call tries again.
            if (_updateTimeHandler is null)
            {
                _updateTimeHandler =
                    SGlobal.CurrentScene?.Time?.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
            }

            _followCallback = () =>
            {
                // The callback captures camera, target and offset, and each frame recomputes the
                // panel position from the target's current world position.
                transform.position = WordToUIPosition(camera, target.position) + offset;
            };
        }

        public void StopUpdate()
        {
            if (_updateTimeHandler is null)
            {
                return;
            }

            // The handler reference is cleared after removal, so calling SetQuestionFollowTarget
            // again registers a new loop.
            SGlobal.CurrentScene?.Time?.Remove(_updateTimeHandler);
            // Clearing the handler lets a later SetQuestionFollowTarget add a fresh loop.
            _updateTimeHandler = null;
        }

        public void OnUpdate(float time)
        {
            _followCallback?.Invoke();
        }

        private void ShowQuestion()
        {
            BG.SetActive(true);
            // Starts at zero scale and bounces to full size over 0.5 s. Audio, hints, scanning and
            // clicks start only in OnComplete. SetLink ties the tween to the gameObject, so it is
            // killed if the object is destroyed.
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                PlayAudio();
                StartGuide();
                AppCore.Facade.SendNotification("arquestionadditioncmds_scan_switch", true);
                _isCanClick = true;
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 设置答题结果是否正确并进行相应表现
        /// </summary>
        /// <param name="isRight">是否正确</param>
        public void ShowResult(string word, bool isRight)
        {
            // Hints and any previous shake are stopped first, so a new result never overlaps an
            // older reaction. Scanning is switched off until the reaction ends.
            StopGuide();
            _shakeTween?.Kill();
            TipsImageSwitch(!isRight);
            AppCore.Facade.SendNotification("arquestionadditioncmds_scan_switch", false);
            if (isRight == true)
            {
                // A right answer finishes the first-run guide and does not restart hints or
                // scanning.
                SetGuided();
                RightResult.SetActive(true);
                WrongResult.SetActive(false);
                PlayWordAudio();
            }
            else
            {
                RightResult.SetActive(false);
                WrongResult.SetActive(true);
                _wrongResultTmp.text = word;
                // Resets position and kills leftover tweens, because the last wrong reaction left
                // the panel 1000 units lower.
                _wrongResultTf.localPosition = Vector3.zero;
                _wrongResultTf.DOKill();
                Audio.Voice.Play("arquestionaddition.seg/audio/voice/vjld00015.ogg");
                // Shakes for 0.5 s with strength 15, then drops to local y -1000 over 0.5 s. After
                // about 1 s in total it replays the audio, restarts hints and turns scanning back
                // on.
                _shakeTween = DOTween.Sequence().Append(
                    _wrongResultTf.DOShakePosition(0.5f, 15).SetLink(_wrongResultTf.gameObject)).Append(
                    _wrongResultTf.DOLocalMoveY(-1000, 0.5f).SetEase(Ease.InBack)
                        .SetLink(_wrongResultTf.gameObject)).OnComplete(() =>
                {
                    PlayAudio();
                    StartGuide();
                    AppCore.Facade.SendNotification("arquestionadditioncmds_scan_switch", true);
                }).SetLink(_wrongResultTf.gameObject);
            }
        }

        private async void ShowListen(WordLibrary data)
        {
            _listenTmp.text = data.Pinyin;
            var wordAudio = await _resourceUtilityProxy.LoadWordAudio(data.WORD).SuppressCancellationThrow();
            _clickClip = _wordClip = wordAudio.Item2;
            // The widget may have been disposed during the load. Returning here keeps a disposed
            // panel from being shown, though the clips were already stored.
            if (IsDisposed)
            {
                return;
            }

            Ting_yin_bian_zi.SetActive(true);
            LaBaParent.SetActive(true);
            ShowQuestion();
        }

        private async void ShowCombine(WordLibrary data)
        {
            var word = data.WORD;
            var term = GetTerm(data.Terms);
            // The word's position in the chosen term indexes both the pinyin list and the layout
            // cases below. The code expects one pinyin entry per character.
            int index = term.IndexOf(word);
            var termPinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(data, term);
            var correctPinyin = termPinyins[index];
            _combinePinyinTmp.text = correctPinyin;

            var wordAudio = await _resourceUtilityProxy.LoadWordAudio(data.WORD).SuppressCancellationThrow();
            _wordClip = wordAudio.Item2;
            if (IsDisposed)
            {
                return;
            }

            var combineAudio =
                await _resourceUtilityProxy.LoadWordCombineTermAudio(word, term).SuppressCancellationThrow();
            _clickClip = combineAudio.Item2;
            if (IsDisposed)
            {
                return;
            }

            // The blank is "( ", then two spaces per pinyin letter, then " )". For a two-letter
            // pinyin that is "( " followed by four spaces and " )", so the blank widens with the
            // pinyin it stands for.
            var strPinyinBlank = new StringBuilder(15);
            strPinyinBlank.Append("( ");
            for (int i = 0; i < correctPinyin.Length; i++)
            {
                strPinyinBlank.Append("  ");
            }

            strPinyinBlank.Append(" )");
            var blankStr = strPinyinBlank.ToString();

            var pos = _pinyinRectTrans.anchoredPosition;
            // pos.x shifts the pinyin label over the blank. Three-character terms use -42, 0 or 42
            // for the first, middle or last slot. Two-character terms use -22 or 23.
            if (term.Length > 2)
            {
                if (index == 0)
                {
                    pos.x = -42;
                    _combineTmp.text = blankStr + term.Remove(index, 1);
                }
                else if (index == 1)
                {
                    pos.x = 0;
                    var termTemp = term.Remove(index, 1);
                    // For a three-character term "ABC" with the word at index 1, termTemp is "AC",
                    // so the text becomes "A" + blank + "C".
                    _combineTmp.text = termTemp[0] + blankStr + termTemp[1];
                }
                else
                {
                    pos.x = 42;
                    _combineTmp.text = term.Remove(index, 1) + blankStr;
                }
            }
            else
            {
                if (index == 0)
                {
                    pos.x = -22;
                    _combineTmp.text = blankStr + term.Remove(index, 1);
                }
                else
                {
                    pos.x = 23;
                    _combineTmp.text = term.Remove(index, 1) + blankStr;
                }
            }

            _pinyinRectTrans.anchoredPosition = pos;
            Ting_yin_zu_ci.SetActive(true);
            LaBaParent.SetActive(true);
            ShowQuestion();
        }

        private async void ShowMatching(WordLibrary data)
        {
            var word = data.WORD;
            // The texture is applied only if the widget still exists after the load. The audio is
            // then loaded and checked the same way.
            var hintTexture = await _resourceUtilityProxy.LoadWordHintTexture(word).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            _matchingIcon.texture = hintTexture.Item2;
            var audio = await _resourceUtilityProxy.LoadWordAudio(word).SuppressCancellationThrow();
            var clip = audio.Item2;
            _clickClip = _wordClip = clip;
            if (IsDisposed)
            {
                return;
            }

            Zi_tu_dui_ying.SetActive(true);
            ShowQuestion();
        }

        /// <summary>
        /// Hides every question sub-panel and blocks clicks. The result panels are left as they
        /// are; HideResult handles those.
        /// </summary>
        public void HideQuestion()
        {
            Zi_tu_dui_ying.SetActive(false);
            Ting_yin_zu_ci.SetActive(false);
            Ting_yin_bian_zi.SetActive(false);
            LaBaParent.SetActive(false);
            BG.SetActive(false);
            _isCanClick = false;
        }

        public void HideResult()
        {
            WrongResult.SetActive(false);
            RightResult.SetActive(false);
        }

        public void SetBgDirection(int directionIndex)
        {
            // 0 flips the background vertically and 1 restores it. Any other value leaves the
            // current scale untouched.
            switch (directionIndex)
            {
                case 0:
                    BG.transform.localScale = new Vector3(1, -1, 1);
                    break;
                case 1:
                    BG.transform.localScale = Vector3.one;
                    break;
            }
        }

        private string GetTerm(string[] terms)
        {
            // Picks one term at random. If it has more than two characters, the copied list is
            // shuffled and the first term of at most two characters is returned. If none
            // qualifies, the loop ends on the last shuffled term, which is returned. An empty
            // array makes Random.Range(0, 0) return 0, and list[0] then throws.
            var list = new List<string>(terms);
            var term = list[Random.Range(0, list.Count)];
            if (term.Length > 2)
            {
                list.OutOfOrder();
                for (int i = 0; i < list.Count; i++)
                {
                    term = list[i];
                    if (term.Length <= 2)
                    {
                        return term;
                    }
                }
            }

            return term;
        }

        public IAudioPlaybackInfo PlayAudio(float time = 1f)
        {
            // The icon animation runs even with no clip. The returned playback info, or null,
            // gives the hint loops a length to wait on.
            _audioIcon.Play(time);
            if (_clickClip != null)
            {
                return Audio.Voice.Play(_clickClip.name, _clickClip);
            }

            return null;
        }

        public void PlayWordAudio(float time = 1f)
        {
            if (_wordClip != null)
            {
                Audio.Voice.Play(_wordClip.name, _wordClip);
            }
        }

        private void OnClick()
        {
            if (!_isCanClick)
                return;
            PlayAudio();
        }

        protected Vector3 WordToUIPosition(Camera camera, Vector3 wordPos)
        {
            wordPos = camera.WorldToScreenPoint(wordPos);
            // The scene camera turns the world position into a screen point. The UI camera turns
            // it back into UI world space, using that point's z as depth. z is then forced to 1
            // for the UI plane.
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            wordPos.z = 1;
            return wordPos;
        }

        public void PauseGuide()
        {
             // Pauses only the current hint tween; a voice that is already playing keeps going.
             _tipsTween?.Pause();
        }

        public void UnPauseGuide()
        {
             _tipsTween?.Play();
        }

        private void StartGuide()
        {
            // Stopping first keeps one hint tween alive at a time. The stored flag picks the
            // first-run guide or the periodic replay.
            StopGuide();
            if (_isFirstGuided == false)
            {
                PlayTipsFirstVoice();
                return;
            }
            PlayTipsVoice();
        }

        private void PlayTipsVoice(float delay = 0f)
        {
            // Waits 5 s plus the last clip's length, replays the click audio, then schedules
            // itself again. A 2 s clip gives 7 s between starts, and no clip falls back to 3 s.
            // Each pass overwrites _tipsTween, so StopGuide always kills the latest one.
            _tipsTween = DOTween.Sequence().AppendInterval(5 + delay).AppendCallback(() =>
            {
                var info = PlayAudio();
                float time = 3f;
                if (info != null)
                {
                    time = info.Length;
                }
                PlayTipsVoice(time);
            }).SetLink(gameObject);
        }

        private void PlayTipsFirstVoice(float delay = 5)
        {
            // First run: the prompt voice and the click audio start together. After the click
            // audio's length, the mask is shown and the prompt repeats. After the prompt's length,
            // the word plays and the method calls itself with a 6 s delay.
            if (_voiceOne == 0)
            {
                var infoOne = Audio.Voice.Play("arquestionaddition.seg/audio/voice/vfx14009.ogg");
                _voiceOne = infoOne.Length;
                var infoTwo = PlayAudio();
                float time = infoTwo != null  ? infoTwo.Length : 0f;
                
                _tipsTween = DOTween.Sequence().AppendInterval(time).AppendCallback(() =>
                    {
                        ShowFirstGuideMask();
                        Audio.Voice.Play("arquestionaddition.seg/audio/voice/vfx14009.ogg");
                    }).AppendInterval(_voiceOne).AppendCallback(() =>
                    {
                        PlayWordAudio();
                        PlayTipsFirstVoice(6f);
                    })
                    .SetLink(gameObject);
                return;
            }

            // Later runs loop forever: wait, prompt, wait its length, word audio. An extra 1 s is
            // added only when the delay is 5. With a 2 s prompt, both paths give 8 s cycles: 5+2+1
            // when restarted after a wrong answer, and 6+2 when chained from the first run.
            _tipsTween = DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
            {
                Audio.Voice.Play("arquestionaddition.seg/audio/voice/vfx14009.ogg");
            }).AppendInterval(_voiceOne).AppendCallback(() =>
            {
                PlayWordAudio();
            })
                    .AppendInterval(delay == 5f ? 1 : 0)
                    .SetLoops(-1)
                    .SetLink(gameObject);
        }

        private void StopGuide()
        {
            _tipsTween?.Kill();
            // Also cuts off the prompt voice if it is still playing, because killing the tween
            // does not stop audio already started.
            Audio.Voice.GetInfo("arquestionaddition.seg/audio/voice/vfx14009.ogg")?.Stop();
        }

        private void ShowFirstGuideMask()
        {
            // The mask and scan tips appear only while the player has not yet finished the guide.
            if (_isFirstGuided == false)
            {
                AppCore.Facade.SendNotification("arquestionadditioncmds_mask_switch", true);
                AppCore.Facade.SendNotification("arquestionadditioncmds_scan_tips_switch", true);
            }
        }

        private void SetGuided()
        {
            if (_isFirstGuided == true)
            {
                return;
            }

            // The in-memory and proxy flags are set here, but the storage is written only by
            // CheckSaveGuideData on dispose.
            _isFirstGuided = true;
            AppCore.Facade.SendNotification("arquestionadditioncmds_mask_switch", false);
            AppCore.Facade.SendNotification("arquestionadditioncmds_scan_tips_switch", false);
            AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsHasArCardGameGuided = true;
        }

        private void CheckSaveGuideData()
        {
            // Saves whenever the flag is true, including when it was already true at Init.
            if (_isFirstGuided == true)
            {
                AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").Save();
            }
        }
    }
}
