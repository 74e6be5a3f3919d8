/*
 * Shows one word of a sentence puzzle as a tile the player drags onto a target slot, plays the
 * word's voice when pressed, and reports the tile's index once the drag widget calls back. Init
 * must run before Show. Init records the scale, shrinks the tile to zero, passes DoShowPuzzle to
 * the drag widget as its callback, and sets the width from the character count. It also starts
 * loading the merge effect and background sprite. Show grows the tile back and only then enables
 * dragging. The _isPlayVoice flag stops voice clips from overlapping.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleSentenceOptionWidget : PuzzleOptionBaseWidget
    {
        public PuzzleOptionDragBaseWidget _dragWidget;
        private Transform _targetTf;
        private Action<int> _finishCallback;
        private int _index;
        /// <summary>
        /// The x component of the local scale, read in Init. Show scales all three axes back to
        /// this one value.
        /// </summary>
        private float _oriSize;
        protected bool _isPlayVoice;
        protected bool _isCanClickLabel;
        private GameObject _mergeEffect;
        
        public TextMeshProUGUI TextMeshPro { get; private set; }
        protected PuzzleSentenceOptionWidget(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            TextMeshPro = BaseView.FindObject("Bg/Text (TMP)",transform).GetComponent<TextMeshProUGUI>();
        }
        protected override void Initialize()
        {
            base.Initialize();
            _dragWidget = AddWidget<PuzzleOptionDragBaseWidget>(transform);
        }

        public override async void Init(OptionBgType bgType, string term,Transform targetTf,int index, Action<int >successCallback)
        {
            _index = index;
            _finishCallback = successCallback;
            // Must be read before the next line zeroes the scale, or Show would tween back to
            // zero.
            _oriSize = transform.localScale.x;
            transform.localScale = Vector3.zero; 
            _targetTf = targetTf;
            _dragWidget.Init(-1,targetTf,DoShowPuzzle);
            // A tile with no target gets no voice-on-tap, no merge effect, and DoShowPuzzle only
            // invokes the callback for it.
            if (targetTf != null)
            {
                _dragWidget.SetDownCallBack(PlayTextVoice);
                _isCanClickLabel = true;
                _targetTf.GetComponent<Image>().raycastTarget = true;
                _targetTf.OnClick(()=>
                {
                    if (_isCanClickLabel)
                    {
                        PlayTextVoice(null);
                    }
                });
            }
            
            TextMeshPro.text = term;
            var length = term.Length;
            SetWidth(length);
            LoadMergeEffect(targetTf);
            // Init is async void, so callers cannot wait for the sprite. LoadMergeEffect also runs
            // unawaited alongside it.
            await SetOptionBg(bgType,length);
        }
        
        public void SetSuccessCallBack(Action successCallback)
        {
            _dragWidget.SetSuccessCallBack(successCallback);
        }

        private async void LoadMergeEffect(Transform targetTf)
        {
            if (targetTf != null)
            {
                var widget = await _puzzleProxy.LoadMergeEffect(targetTf, true).SuppressCancellationThrow();
                _mergeEffect = widget.Item2;
                // Returns before touching any transforms if the widget was disposed during the
                // load.
                if (IsDisposed) return;
                if (_mergeEffect != null)
                {
                    Transform tf = _mergeEffect.transform;
                    tf.SetParent(targetTf.parent);
                    Vector3 v3 = tf.localScale;
                    // The effect is stretched by 135 units per character. For example, a
                    // 3-character term gives an x scale of 405.
                    v3.x = TextMeshPro.text.Length * 135f;
                    tf.localScale = v3;
                }
            }
        }


        public override void Show(bool isDefaultButton, float delay = 0.5f)
        {
            DG.Tweening.ShortcutExtensions.DOScale(transform, Vector3.one * _oriSize, 0.5f).SetDelay(delay).SetEase(DG.Tweening.Ease.OutBack)
                .OnComplete(()=>
                {
                    // Runs only after the grow tween finishes. It sets the drag size to 80% of the
                    // recorded scale, so 1.0 becomes 0.8, and then allows dragging.
                    _dragWidget.ReSetSize(_oriSize*0.8f);
                    _dragWidget.OpenDrag();
                    if (isDefaultButton)
                    {
                        _dragWidget.SetDefaultTVButton();
                    }
                })
                .SetLink(gameObject);
        }

        public override void Hide()
        {
            base.Hide();
            _dragWidget.CloseDrag();
            _isCanClickLabel = false;
        }
        
        /// <summary>
        /// Only fades tiles that have no target slot. Tiles with a target are left as they are.
        /// </summary>
        public void HideOnFade()
        {
            if (_targetTf == null)
            {
                GameObject o = gameObject;
                transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.5f).SetLink(o);
                TextMeshPro.DOFade(0, 0.5f).SetLink(TextMeshPro.gameObject);
                _dragWidget.CloseDrag();
                _isCanClickLabel = false;
            }
        }

        /// <summary>
        /// With a target, the merge effect and its sound play only if the effect has finished
        /// loading. Both the slot and this tile are then deactivated. The callback always receives
        /// the index given to Init.
        /// </summary>
        protected override void DoShowPuzzle(int index)
        {
            if (_targetTf != null)
            {
                if (_mergeEffect != null)
                {
                    _mergeEffect.SetActive(true);
                    Sound.Play("learnsteppuzzle.seg/audio/sound/sfxxzxue007.ogg", false);
                }
                _targetTf.gameObject.SetActive(false);
                gameObject.SetActive(false);
            }

            _finishCallback?.Invoke(_index);
        }

        void SetWidth(int length)
        {
            Vector2 v2 = Vector2.zero;
            v2.y = 116;
            // Only lengths 1 to 3 set a width; any other length keeps x at zero. The height is
            // always 116.
            switch (length)
            {
                case 1:
                    v2.x = 106;
                    break;
                case 2:
                    v2.x = 185.5f;
                    break;
                case 3:
                    v2.x = 259.7f;
                    break;
            }

            transform.GetComponent<RectTransform>().sizeDelta = v2;
            // Child 0 is the background image that SetOptionBg and HideOnFade also use, so it gets
            // the same size as the root.
            transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = v2;
        }
        
        private async UniTask SetOptionBg(OptionBgType type, int length)
        {
            var image = transform.GetChild(0).GetComponent<Image>();
            var result = await AppCore.Facade.GetProxy<LearnStepPuzzleProxy>("LearnStepPuzzleProxy").LoadPuzzleSentenceOptionBgSprite(type,true,length).SuppressCancellationThrow();
            image.sprite = result.Item2;
            image = null;
            // Character spacing is applied only if the widget is still alive after the sprite has
            // loaded.
            if (IsDisposed) return;
            TextMeshPro.characterSpacing = 25;
        }

        public override Vector3[] GetGuidePoints()
        {
            // Returns null when the drag widget reports that guiding is not possible.
            if (_dragWidget.CheckCanGuide())
            {
                return _dragWidget.GetGuidePoints();
            }

            return null;
        }

        private async void PlayTextVoice(PuzzleOptionDragBaseWidget widget)
        {
            // While a clip is playing, further presses and label taps do nothing.
            if (!_isPlayVoice)
            {
                var result = await _puzzleProxy.LoadPuzzleAudioClip(TextMeshPro.text).SuppressCancellationThrow();
                var clip = result.Item2;
                if (clip != null && !IsDisposed)
                {
                    if (clip != null)
                    {
                        _isPlayVoice = true;
                        // The flag clears after an interval equal to the length returned by Play.
                        // SetLink ties the sequence to this object's lifetime.
                        DG.Tweening.DOTween.Sequence().AppendInterval(Audio.CharacterVoice.Play(clip.name, clip, null).Length)
                            .AppendCallback(() => { _isPlayVoice = false; })
                            .SetLink(gameObject);
                    }
                }
            }
        }

        protected override void UnbindTVButton()
        {
            _dragWidget.UnbindTVButton();
        }
    }
}
