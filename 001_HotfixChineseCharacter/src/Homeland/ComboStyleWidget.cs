/*
 * Plays a timed combo celebration over a dimming mask. The tick, cross and a zero placeholder fade
 * in, then child images of the Numbers container pop in one after another up to the requested
 * count. The last one gets an expanding ghost copy and a pointing finger, and then everything
 * fades out and the widget deactivates. InitFinder fills the GameObject properties that Init reads
 * to cache Images, so it must run first. Show starts the timeline when called, queues DOTween
 * sequences for the intermediate images, and hands the final image to LastNumber and the sound
 * cues to PlayAudio.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class ComboStyleWidget : BaseWidget
    {
        private Image _numberEffectImage;
        private Image _zeroNumberImage;
        private Transform _fingerTf;
        private Image _fingerImage;
        private Image _rightImage;
        private Image _xImage;
        /// <summary>
        /// Children of Numbers in hierarchy order. Show reads indices 0 to count-1, so count must
        /// not exceed this array's length.
        /// </summary>
        private Image[] _numbers;
        
        protected override void Initialize()
        {
            Init();
        }

        /// <summary>
        /// Reads Numbers, Right, NumberEffect, ZeroNumber and Finger, so the properties set in
        /// InitFinder must already be filled.
        /// </summary>
        private void Init()
        {
            // The widget starts hidden, and only Show activates it.
            gameObject.SetActive(false);
            var numberTf = Numbers.transform;
            var count = numberTf.childCount;
            _numbers = new Image[count];
            for (int i = 0; i < count; i++)
            {
                var child = numberTf.GetChild(i);
                // A zero scale keeps every number invisible while the widget is active, until its
                // own sequence pops it.
                child.localScale = Vector3.zero;
                _numbers[i] = child.GetComponent<Image>();
            }
            _xImage = transform.Find("x").GetComponent<Image>();
            _rightImage = Right.GetComponent<Image>();
            _numberEffectImage = NumberEffect.transform.GetChild(0).GetComponent<Image>();
            _zeroNumberImage = ZeroNumber.GetComponent<Image>();
            _fingerTf = Finger.transform;
            _fingerImage = Finger.GetComponent<Image>();
        }

        public void Show(int count, Image maskImage)
        {
            var maskObj = maskImage.gameObject;
            // The zero-duration fade snaps the mask to transparent before it is activated, so the
            // half-second fade to 0.78 always starts from nothing.
            maskImage.DOFade(0f, 0f).SetLink(maskObj);
            maskObj.SetActive(true);
            maskImage.DOFade(0.78f, 0.5f).SetLink(maskObj);
            // Hiding before showing restarts the effect holders even when they are still running
            // from an earlier combo.
            App.Main.EffectManager.HideHolders(ContinuousCorrectEffect.name, ContinuousCorrectEffect);
            App.Main.EffectManager.ShowHolders(ContinuousCorrectEffect.name, ContinuousCorrectEffect);
            _rightImage.DOFade(0f, 0f).SetLink(_rightImage.gameObject);
            _xImage.DOFade(0f, 0f).SetLink(_xImage.gameObject);
            _zeroNumberImage.DOFade(0f, 0f).SetLink(_zeroNumberImage.gameObject);
            _rightImage.DOFade(1f, 0.5f).SetLink(_rightImage.gameObject);
            _xImage.DOFade(1f, 0.5f).SetLink(_xImage.gameObject);
            _zeroNumberImage.DOFade(1f, 0.5f).SetLink(_zeroNumberImage.gameObject);
            // The finger is made opaque again after the previous fade-out, but its zero scale
            // keeps it hidden until ShowFinger runs.
            _fingerImage.DOFade(1f, 0f).SetLink(_fingerImage.gameObject);
            _fingerTf.localScale = Vector3.zero;
            gameObject.SetActive(true);
            PlayAudio(count);
            // The zero placeholder disappears at 0.8 s, the moment the first number image pops in.
            _zeroNumberImage.DOFade(0f, 0f).SetDelay(0.8f).SetLink(_zeroNumberImage.gameObject);
            var scale = Vector3.one * 1.3f;
            // With count 3, index 0 appears at 0.8 s, index 1 at 0.9 s and the last at 1.0 s. A
            // count of zero or less skips the loop, but the placeholder still vanishes.
            for (int i = 0; i < count; i++)
            {
                var numberImage = _numbers[i];
                var numberTf = numberImage.transform;
                numberTf.localScale = Vector3.zero;
                // The final image needs a longer timeline, so LastNumber takes it over and the
                // loop ends here.
                if (i == count - 1)
                {
                    LastNumber(i, numberImage, maskImage, scale);
                    break;
                }
                DOTween.Sequence()
                    .AppendInterval(0.8f + i * 0.1f)
                    .AppendCallback(() =>
                    {
                        Audio.Sound.Play(
                            "homelandaudio.seg/homelandchallengetower/audio/sound/sfxcgjld02040.ogg");
                        // Each image jumps to 1.3 and shrinks to 1 in 0.1 s. It stays up 0.15 s,
                        // which overlaps the next image by 0.05 s.
                        numberTf.localScale = scale;
                        numberTf.DOScale(Vector3.one * 1f, 0.1f)
                            .SetEase(Ease.InExpo)
                            .SetLink(numberTf.gameObject);
                    })
                    .AppendInterval(0.15f)
                    .AppendCallback(() =>
                    {
                        // Killing first stops any unfinished scale tween from overwriting the zero
                        // scale.
                        numberTf.DOKill();
                        numberTf.localScale = Vector3.zero;
                    })
                    .SetLink(gameObject)
                    .SetLink(_fingerTf.gameObject)
                    .SetLink(_zeroNumberImage.gameObject)
                    .SetLink(_numberEffectImage.gameObject)
                    .SetLink(numberTf.gameObject);
            }
        }

        /// <summary>
        /// Timeline from the pop: the ghost and the slower 0.5 s shrink run first, the finger
        /// arrives 0.9 s later, and the fade-out starts 1.3 s after that. With count 3 this gives a
        /// pop at 1.0 s, the finger at 1.9 s, fade-out at 3.2 s and hiding at 3.7 s.
        /// </summary>
        private void LastNumber(int index, Image numberImage, Image maskImage, Vector3 scale)
        {
            var numberTf = numberImage.transform;
            DOTween.Sequence()
                .AppendInterval(0.8f + index * 0.1f)
                .AppendCallback(() =>
                {
                    Audio.Sound.Play("homelandaudio.seg/homelandchallengetower/audio/sound/sfxcgjld02040.ogg");
                    numberTf.localScale = scale;
                    numberTf.DOScale(Vector3.one * 1f, 0.5f).SetEase(Ease.InExpo).SetLink(numberTf.gameObject);
                    // The ghost copies the last image's sprite and native size, then grows from
                    // 1.4 to 2.4 while fading out over the same 0.5 s.
                    _numberEffectImage.sprite = numberImage.sprite;
                    _numberEffectImage.SetNativeSize();
                    var effectTf = _numberEffectImage.transform;
                    // Stops any ghost scale tween left from an earlier call before the scale is
                    // reset.
                    effectTf.DOKill();
                    effectTf.localScale = Vector3.one * 1.4f;
                    effectTf.DOScale(Vector3.one * 2.4f, 0.5f).SetEase(Ease.Linear).SetLink(effectTf.gameObject);
                    _numberEffectImage.DOFade(1f, 0f).SetLink(_numberEffectImage.gameObject);
                    _numberEffectImage.DOFade(0f, 0.5f).SetLink(_numberEffectImage.gameObject);
                })
                .AppendInterval(0.9f)
                .AppendCallback(ShowFinger)
                .AppendInterval(1.3f)
                .AppendCallback(() =>
                {
                    numberTf.DOKill();
                    // The zero placeholder and the ghost are already transparent by now, so they
                    // are left out of this fade.
                    maskImage.DOFade(0f, 0.5f).SetLink(maskImage.gameObject);
                    _fingerImage.DOFade(0f, 0.5f).SetLink(_fingerImage.gameObject);
                    _rightImage.DOFade(0f, 0.5f).SetLink(_rightImage.gameObject);
                    _xImage.DOFade(0f, 0.5f).SetLink(_xImage.gameObject);
                    numberImage.DOFade(0f, 0.5f).SetLink(numberImage.gameObject).OnComplete(() =>
                    {
                        // Deactivation waits for the number's fade to complete, so the other
                        // half-second fades finish alongside it.
                        maskImage.gameObject.SetActive(false);
                        gameObject.SetActive(false);
                        // Restores the image's alpha so the next Show starts it opaque. Its scale
                        // is reset by Show instead.
                        numberImage.DOFade(1f, 0f).SetLink(numberImage.gameObject);
                    });
                })
                .SetLink(gameObject)
                .SetLink(_fingerTf.gameObject)
                .SetLink(_zeroNumberImage.gameObject)
                .SetLink(_numberEffectImage.gameObject)
                .SetLink(numberTf.gameObject);
        }

        /// <summary>
        /// Counts 6 and 10 get an immediate sound. Counts 3, 6 and 10 get a voice line at 0.8 s,
        /// when the first image appears. Any other count plays nothing here.
        /// </summary>
        private void PlayAudio(int count)
        {
            switch (count)
            {
                case 6: 
                    Audio.Sound.Play("homelandaudio.seg/homelandchallengetower/audio/sound/sfxcgjld02043.ogg");
                    break;
                case 10:
                    Audio.Sound.Play("homelandaudio.seg/homelandchallengetower/audio/sound/sfxcgjld02044.ogg");
                    break;
            }
            DOTween.Sequence()
                .AppendInterval(0.8f)
                .AppendCallback(() =>
                {
                    switch (count)
                    {
                       case 3: 
                           Audio.Voice.Play("homelandaudio.seg/homelandchallengetower/audio/voice/vjld00296.ogg");
                           break;
                       case 6:
                           Audio.Voice.Play("homelandaudio.seg/homelandchallengetower/audio/voice/vjld00299.ogg");
                           break;
                       case 10:
                           Audio.Voice.Play("homelandaudio.seg/homelandchallengetower/audio/voice/vjld00300.ogg");
                           break;
                    }
                })
                .SetLink(gameObject);
        }

        /// <summary>
        /// Snaps the finger to local (337, 60) at scale 2.3, then eases it to (380, 0) at scale 1.4
        /// over 0.5 s.
        /// </summary>
        private void ShowFinger()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandchallengetower/audio/sound/sfxcgjld02041.ogg");
            // This local hides the widget's own gameObject, so these links target the finger.
            var gameObject = _fingerTf.gameObject;
            _fingerTf.DOLocalMoveY(60f, 0f).SetLink(gameObject);
            _fingerTf.DOLocalMoveX(337f, 0f).SetLink(gameObject);
            _fingerTf.DOScale(Vector3.one * 2.3f, 0f).SetLink(gameObject);
            _fingerTf.DOLocalMoveY(0f, 0.5f).SetEase(Ease.InExpo).SetLink(gameObject);
            _fingerTf.DOLocalMoveX(380f, 0.5f).SetEase(Ease.InExpo).SetLink(gameObject);
            _fingerTf.DOScale(Vector3.one * 1.4f, 0.5f).SetEase(Ease.InExpo).SetLink(gameObject);
        }

        public GameObject Right { get; private set; }

        public GameObject X_Obj { get; private set; }

        public GameObject NumberEffect { get; private set; }

        public GameObject ContinuousCorrectEffect { get; private set; }

        public GameObject Numbers { get; private set; }

        public GameObject ZeroNumber { get; private set; }

        public GameObject Finger { get; private set; }

        protected ComboStyleWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Looks up each child by name under this widget's transform. Both X_Obj and Init's direct
        /// lookup use the name "x".
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Right = BaseView.FindObject("Right", transform);
            X_Obj = BaseView.FindObject("x", transform);
            ContinuousCorrectEffect = BaseView.FindObject("ContinuousCorrectEffect", transform);
            NumberEffect = BaseView.FindObject("NumberEffect", transform);
            Numbers = BaseView.FindObject("Numbers", transform);
            ZeroNumber = BaseView.FindObject("ZeroNumber", transform);
            Finger = BaseView.FindObject("Finger", transform);
        }
    }
}
