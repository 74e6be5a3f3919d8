/*
 * Runs a timed celebration overlay inside a UI widget. InitFinder looks up the named child
 * objects, and Initialize caches their images, hides the widget and shrinks every number child to
 * zero. Show fades in a mask, restarts the effect holders and fades in the right mark, the x and
 * the zero number. It then schedules DOTween sequences that pop the first count number images one
 * after another. LastNumber times the finale: an expanding echo of the last number, the finger
 * motion from ShowFinger, a fade-out, hiding and notifications. Every tween is linked to game
 * objects so it is killed along with them.
 */
using App.Main;
using static Hotfix.Audio;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.UnitExam
{
    /// <summary>
    /// 连击状况组件
    /// </summary>
    public class ComboStyleBaseWidget: BaseWidget
    {
        /// <summary>
        /// First child of NumberEffect. It takes a copy of the last number's sprite and grows and
        /// fades as an echo of it.
        /// </summary>
        private Image _numberEffectImage;
        private Image _zeroNumberImage;
        private Transform _fingerTf;
        private Image _fingerImage;
        private Image _rightImage;
        private Image _xImage;
        /// <summary>
        /// The Image of each child of Numbers, in sibling order. Show reads only the first count
        /// entries, so count must not exceed the number of children.
        /// </summary>
        private Image[] _numbers;

        public const string AB = "unitexam.seg/prefab/combostylebase.prefab";

        protected override void Initialize()
        {
            // Init reads Numbers, Right, NumberEffect, ZeroNumber and Finger, so InitFinder must
            // already have assigned them.
            Init();
        }
        
        private void Init()
        {
            // The widget starts hidden, and only Show activates it.
            gameObject.SetActive(false);
            var numTrans = Numbers.transform;
            var count = numTrans.childCount;
            _numbers = new Image[count];
            for (var i = 0; i < count; i++)
            {
                var trans = numTrans.GetChild(i);
                // A zero scale keeps each number invisible until its own sequence step sets a
                // scale.
                trans.localScale = Vector3.zero;
                _numbers[i] = trans.GetComponent<Image>();
            }

            // This finds the same "x" child that InitFinder stores in X, but by a direct Find.
            _xImage = transform.Find("x").GetComponent<Image>();
            _rightImage = Right.GetComponent<Image>();
            
            // NumberEffect must have at least one child, or GetChild(0) throws.
            _numberEffectImage = NumberEffect.transform.GetChild(0).GetComponent<Image>();
            _zeroNumberImage = ZeroNumber.GetComponent<Image>();
            _fingerTf = Finger.transform;
            _fingerImage = Finger.GetComponent<Image>();
        }
    
        /// <summary>
        /// If count is larger than the number of Numbers children, the loop indexes past _numbers.
        /// If count is 0, no sequence is built, so nothing later hides the mask or the widget.
        /// </summary>
        public void Show(int count,Image maskImage)
        {
            if (count == 6)
            {
                Sound.Play("unitexam.seg/audio/sound/sfxcgboss01112.ogg");
            }
            
            var maskGo = maskImage.gameObject;
            // The alpha is set to 0 before activation so the mask does not appear at its old
            // alpha. It then fades to 0.78 over 0.5 s.
            maskImage.DOFade(0, 0).SetLink(maskGo);
            maskGo.SetActive(true);   
            maskImage.DOFade(0.78f, 0.5f).SetLink(maskGo);
            
            
            App.Main.EffectManager.HideHolders(ContinuousCorrectEffect.name, ContinuousCorrectEffect);
            App.Main.EffectManager.ShowHolders(ContinuousCorrectEffect.name, ContinuousCorrectEffect);
            
            
            Sound.Play("unitexam.seg/audio/sound/sfxcgboss01067_1.ogg");
            // Each of these images is snapped to transparent and then faded to opaque over 0.5 s,
            // whatever alpha the last run left it at.
            _rightImage.DOFade(0, 0).SetLink(_rightImage.gameObject);
            _xImage.DOFade(0, 0).SetLink(_xImage.gameObject);
            _zeroNumberImage.DOFade(0, 0).SetLink(_zeroNumberImage.gameObject);
            _rightImage.DOFade(1, 0.5f).SetLink(_rightImage.gameObject);
            _xImage.DOFade(1, 0.5f).SetLink(_xImage.gameObject);
            _zeroNumberImage.DOFade(1, 0.5f).SetLink(_zeroNumberImage.gameObject);
            // The finger is made opaque but kept at zero scale until ShowFinger sets a scale.
            _fingerImage.DOFade(1,0).SetLink(_fingerImage.gameObject);
            _fingerTf.localScale = Vector3.zero;
            gameObject.SetActive(true);

            PlayAudio(count);
            // After 0.8 s, the moment the first number appears, the zero number image snaps to
            // transparent.
            _zeroNumberImage.DOFade(0,0).SetDelay(0.8f).SetLink(_zeroNumberImage.gameObject);
            var bigScale = Vector3.one * 1.3f;
            
            // Number i appears at 0.8 + 0.1·i seconds. For count 3 that gives 0.8, 0.9 and 1.0 s,
            // and only the last one stays on screen.
            for (var i = 0; i < count; i++)
            {
                var number = _numbers[i];
                var numberTf = number.transform;
                numberTf.localScale = Vector3.zero;
                if(i == count - 1)   
                    LastNumber(i,number,maskImage,bigScale);
                else
                {
                    // A number that is not the last one pops to 1.3, shrinks to 1 in 0.1 s, and
                    // after 0.15 s returns to zero scale.
                    DOTween.Sequence()
                            .AppendInterval(0.8f + i * 0.1f)
                            .AppendCallback(() =>
                            {
                                Sound.Play("unitexam.seg/audio/sound/sfxcgjld02040.ogg");
                                numberTf.localScale = bigScale;
                                numberTf.DOScale(Vector3.one * 1f, 0.1f).SetEase(Ease.InExpo).SetLink(numberTf.gameObject);
                            })
                            .AppendInterval(0.15f)
                            .AppendCallback(() =>
                            {
                                // Any scale tween still running is killed so it cannot override
                                // the forced zero scale.
                                numberTf.DOKill(false);
                                numberTf.localScale = Vector3.zero;
                            }).SetLink(gameObject).SetLink(_fingerTf.gameObject).SetLink(_zeroNumberImage.gameObject).SetLink(_numberEffectImage.gameObject).SetLink(numberTf.gameObject);
                }
            }
        }
        
        /// <summary>
        /// The timeline runs from this number's appearance at 0.8 + 0.1·index s. For index 2 the
        /// number appears at 1.0 s, the finger at 1.9 s, and the fade-out runs from 3.2 to 3.7 s.
        /// </summary>
        private void LastNumber(int index,Image numberImage,Image maskImage,Vector3 scale)
        {
            var numberTf = numberImage.transform;
            DOTween.Sequence()
                    .AppendInterval(0.8f + index * 0.1f)
                    .AppendCallback(() =>
                    {
                        Sound.Play("unitexam.seg/audio/sound/sfxcgjld02040.ogg");
                        numberTf.localScale = scale;
                        numberTf.DOScale(Vector3.one * 1f, 0.5f).SetEase(Ease.InExpo).SetLink(numberTf.gameObject);
                        // The echo copies the last number's sprite and native size, so it overlays
                        // that digit exactly.
                        _numberEffectImage.sprite = numberImage.sprite;
                        _numberEffectImage.SetNativeSize();
                        var tf = _numberEffectImage.transform;
                        // The echo's previous tween is killed before it is reset to 1.4. It then
                        // grows linearly to 2.4 while fading from 1 to 0 over 0.5 s.
                        tf.DOKill(false);
                        tf.localScale = Vector3.one * 1.4f;
                        tf.DOScale(Vector3.one * 2.4f, 0.5f).SetEase(Ease.Linear).SetLink(tf.gameObject);
                        _numberEffectImage.DOFade(1, 0).SetLink(_numberEffectImage.gameObject);
                        _numberEffectImage.DOFade(0, 0.5f).SetLink(_numberEffectImage.gameObject);
                    })
                    .AppendInterval(0.9f)
                    .AppendCallback(ShowFinger)
                    .AppendInterval(1.3f)
                    .AppendCallback(() =>
                    {
                        numberTf.DOKill(false);
                        maskImage.DOFade(0, 0.5f).SetLink(maskImage.gameObject);
                        _fingerImage.DOFade(0,0.5f).SetLink(_fingerImage.gameObject);
                        _rightImage.DOFade(0, 0.5f).SetLink(_rightImage.gameObject);
                        _xImage.DOFade(0, 0.5f).SetLink(_xImage.gameObject);
                        // Once the number has faded, the mask and the widget are hidden. The
                        // number's alpha is restored to 1 so a later Show starts visible. The
                        // hide-answer notification is sent when that restore completes.
                        numberImage.DOFade(0, 0.5f).SetLink(numberImage.gameObject).OnComplete(() =>
                        {
                            maskImage.gameObject.SetActive(false);
                            gameObject.SetActive(false);
                            numberImage.DOFade(1, 0).SetLink(numberImage.gameObject).OnComplete(() =>
                            {
                                Facade.SendNotification("unitexamcmds_hide_answer_panel");
                            });
                            
                            // The attack notification carries ConsecutiveRightCount from the
                            // proxy, not the count passed to Show.
                            Facade.SendNotification("unitexamcmds_soldier_attack",Facade.GetProxy<UnitExamProxy>("UnitExamProxy").ConsecutiveRightCount);
                            
                        });
                    }).SetLink(gameObject).SetLink(_fingerTf.gameObject).SetLink(_zeroNumberImage.gameObject).SetLink(_numberEffectImage.gameObject).SetLink(numberTf.gameObject);
        }
        
        /// <summary>
        /// Count 6 and count 10 each get an immediate sound. Counts 3 and 6 get a voice line at 0.8
        /// s. Any other count plays nothing here, while count 6 also gets the extra sound at the
        /// start of Show.
        /// </summary>
        private void PlayAudio(int count)
        {
            switch (count)
            {
                case 6:
                    Sound.Play("unitexam.seg/audio/sound/sfxcgjld02043.ogg");
                    break;
                case 10:
                    Sound.Play("unitexam.seg/audio/sound/sfxcgjld02044.ogg");
                    break;
            }
            DOTween.Sequence()
                    .AppendInterval(0.8f)
                    .AppendCallback(() =>
                    {
                        switch (count)
                        {
                            case 3:
                                Voice.Play("unitexam.seg/audio/voice/vboss01026.ogg");
                                break;
                            case 6:
                                Voice.Play("unitexam.seg/audio/voice/vboss01027.ogg");
                                break;
                        }
                    })
                    .SetLink(gameObject);
        }
        
        /// <summary>
        /// The finger snaps to local (337, 60) at scale 2.3. Over 0.5 s with InExpo it then eases
        /// to (380, 0) at scale 1.4, moving each axis with its own tween.
        /// </summary>
        private void ShowFinger()
        {
            Sound.Play("unitexam.seg/audio/sound/sfxcgjld02041.ogg");
            
            var fingerGo = _fingerTf.gameObject;
            _fingerTf.DOLocalMoveY(60, 0f).SetLink(fingerGo);
            _fingerTf.DOLocalMoveX(337, 0f).SetLink(fingerGo);
            _fingerTf.DOScale(Vector3.one * 2.3f, 0f).SetLink(fingerGo);
            _fingerTf.DOLocalMoveY(0, 0.5f).SetEase(Ease.InExpo).SetLink(fingerGo);
            _fingerTf.DOLocalMoveX(380, 0.5f).SetEase(Ease.InExpo).SetLink(fingerGo);
            _fingerTf.DOScale(Vector3.one * 1.4f, 0.5f).SetEase(Ease.InExpo).SetLink(fingerGo);
        }
        

        #region AutoGenerate

        // ReSharper disable All
		public GameObject Right { get; private set; }
		public Image Right_Image { get; private set; }
		public GameObject X { get; private set; }
		public Image X_Image { get; private set; }
		public GameObject Finger { get; private set; }
		public Image Finger_Image { get; private set; }
		public GameObject ZeroNumber { get; private set; }
		public Image ZeroNumber_Image { get; private set; }
		public GameObject Numbers { get; private set; }
		public GameObject NumberEffect { get; private set; }
		public GameObject ContinuousCorrectEffect { get; private set; }
        // ReSharper restore All

		protected ComboStyleBaseWidget(Transform transform) : base(transform) { }
        /// <summary>
        /// Each child is found by name under this transform. The _Image properties hold whatever
        /// Image component that object has.
        /// </summary>
        protected override void InitFinder()
		{
			base.InitFinder();
			Right = BaseView.FindObject("Right", transform);
			Right_Image = Right.GetComponent<Image>();
			X = BaseView.FindObject("x", transform);
			X_Image = X.GetComponent<Image>();
			Finger = BaseView.FindObject("Finger", transform);
			Finger_Image = Finger.GetComponent<Image>();
			ZeroNumber = BaseView.FindObject("ZeroNumber", transform);
			ZeroNumber_Image = ZeroNumber.GetComponent<Image>();
			Numbers = BaseView.FindObject("Numbers", transform);
			NumberEffect = BaseView.FindObject("NumberEffect", transform);
			ContinuousCorrectEffect = BaseView.FindObject("ContinuousCorrectEffect", transform);
		}
        #endregion
    }
}
