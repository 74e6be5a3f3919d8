/*
 * Shows a fill-in question: pinyin, an empty bracket for the character, and option items. One item
 * carries the current word and the rest carry error words from the proxy. The sprites of the first
 * three options, read at init, serve as a palette: index 2 for normal, 0 for right and 1 for
 * wrong. Answers are reported through facade notifications. A right answer closes the panel after
 * one second, and closing sends QUESTION_ANSWER true once the scale-out ends. A speaker blink,
 * which also requests the word clip, runs on show, on tap, after a right answer and every six
 * seconds in the guide loop.
 */
using App.Main;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class QuestionPanelOneWidget : QuestionPanelWidgetBase
    {
        TextMeshProUGUI _pinyin;
        TextMeshProUGUI _word;
        Sprite[] _sprites;
        GameObject[] _speakerObjs;
        Tween _speakerTween;

        protected override void Initialize()
        {
            Init();
        }

        protected override void Init()
        {
            base.Init();
            _pinyin = PinYin.GetComponent<TextMeshProUGUI>();
            _word = Word.GetComponent<TextMeshProUGUI>();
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

            // Needs at least three option children; the sprites they start with become the
            // palette.
            _sprites = new Sprite[3];
            for (int i = 0; i < _sprites.Length; i++)
            {
                _sprites[i] = _itemWidgets[i].Image.sprite; 
            }
            
            trans = La_ba.transform;
            count = trans.childCount;
            _speakerObjs = new GameObject[count];
            for (var i = 0; i < count; i++)
            {
                _speakerObjs[i] = trans.GetChild(i).gameObject;
            }

            // The tap target is the speaker's parent, not the speaker itself.
            La_ba.transform.parent.OnClick(OnClick);
            _defaultButtonObj = itemObjects[0];
            AddBindTVConfig(gameObject, itemObjects, AppCore.UI.UICamera);
        }
        public override async UniTaskVoid Show()
        {
            gameObject.SetActive(true);
            _word.text = "（    ）";
            var info = _proxy.GetCurrentWordData();
            _pinyin.text = info.Pinyin;
            // After OutOfOrder, slot 0 always gets the correct word and slots 1 onward take list[i
            // - 1]. Four error words are requested, so the list must hold at least Length - 1
            // entries.
            _itemWidgets.OutOfOrder();
            var interfaceSprite = _sprites[2];
            _itemWidgets[0].SetInfo(interfaceSprite, info.WORD, AnswerRight);
            var list = _proxy.GetRandomErrorWords(4, false);
            for (var i = 1; i < _itemWidgets.Length; i++)
            {
                _itemWidgets[i].SetInfo(interfaceSprite, list[i - 1], AnswerError);
            }
            Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewcommon_seg.audio.sound.sfxcgfx01007_ogg);
            // TV-button binding waits until the scale-in finishes.
            transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetLink(gameObject).OnComplete(BindTVButton);
            PlaySpeakerAnimation();
            StartGuide();
        }
        public override void Hide()
        {
            transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).SetLink(gameObject).OnComplete(() =>
            {
                // true marks the answer as correct; AnswerError sends false at once instead.
                AppCore.Facade.SendNotification(OldWordReviewCmds.QUESTION_ANSWER, true);
            });

        }
        /// <summary>
        /// 回答正确
        /// </summary>
        protected override void AnswerRight(QuestionPanelItemWidget itemWidget)
        {
            base.AnswerRight(itemWidget);
            Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewcommon_seg.audio.sound.sfxcgfx01008_ogg);
            // The empty bracket is filled with the current word.
            _word.text = $"（{_proxy.GetCurrentWord()}）";
            itemWidget.Image.sprite = _sprites[0];
            AppCore.Facade.SendNotification(OldWordReviewCmds.PROGRESS_UP, itemWidget.transform.position);
            PlaySpeakerAnimation();
            // Options stop taking TV input before the one-second wait, so nothing else can be
            // chosen while the panel closes.
            UnbindTVButton();
            // 延迟后关闭界面
            DOTween.Sequence().AppendInterval(1f).AppendCallback(Hide).SetLink(gameObject);
        }
        /// <summary>
        /// 回答错误
        /// </summary>
        protected override void AnswerError(QuestionPanelItemWidget itemWidget)
        {
            base.AnswerError(itemWidget);
            Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewcommon_seg.audio.sound.sfxcgfx01009_ogg);
            Audio.Voice.Play(R.Main.OldWordReview.oldwordreviewcommon_seg.audio.voice.vjld00015_ogg);
            // The wrong item shrinks away. OnUp has already closed its clicks, so it can't be
            // picked twice.
            itemWidget.Hide();
            AppCore.Facade.SendNotification(OldWordReviewCmds.QUESTION_ANSWER, false);
            itemWidget.Image.sprite = _sprites[1];
        }
        private void OnClick()
        {
            PlaySpeakerAnimation();

        }
        public void PlaySpeakerAnimation()
        {
            // Killing the old sequence lets repeated taps restart the blink instead of stacking
            // callbacks.
            if (_speakerTween != null)
            {
                _speakerTween.Kill();
            }
            AppCore.Facade.SendNotification(SegmentCmds.PLAY_WORD_CLIP);
            // Steps are 0.2 seconds apart: both off, first on, second on, both off, both on. That
            // is about 0.8 seconds in all, ending with both visible, and it needs two speaker
            // children.
            _speakerTween = DOTween.Sequence()
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(true);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[1].SetActive(true);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(true);
                    _speakerObjs[1].SetActive(true);
                }).SetLink(_speakerObjs[0]).SetLink(_speakerObjs[1]);

        }

        protected override void StartGuide()
        {
            base.StartGuide();
            // SetLoops(-1) repeats forever: a 5-second wait, a blink, then a 1-second wait, so one
            // blink every six seconds until the tween is killed or the object is destroyed.
            _guideTween = DOTween.Sequence()
                .AppendInterval(5f)
                .AppendCallback(() => { PlaySpeakerAnimation(); })
                .AppendInterval(1f)
                .SetLoops(-1)
                .SetLink(gameObject);

        }
        /// <summary>
        /// La_ba
        /// </summary>
        public GameObject La_ba { get; private set; }

        /// <summary>
        /// PinYin
        /// </summary>
        public GameObject PinYin { get; private set; }

        /// <summary>
        /// Word
        /// </summary>
        public GameObject Word { get; private set; }

        /// <summary>
        /// Options
        /// </summary>
        public GameObject Options { get; private set; }
        protected QuestionPanelOneWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to this transform; Options sits beside Bg, not under it.
            La_ba = BaseView.FindObject("Bg/喇叭", transform);

            PinYin = BaseView.FindObject("Bg/PinYin", transform);

            Word = BaseView.FindObject("Bg/Word", transform);

            Options = BaseView.FindObject("Options", transform);

        }
    }
}
