/*
 * A single answer card in the collect-cards step. Init decides whether the card shows text or a
 * sprite, wires the press and click handlers, and collapses the card to zero scale. Show then
 * grows it and enables clicks. A click is accepted once only. A wrong card reports back and
 * shakes, then fades. A correct multi-character image card fades and reports at once. Any other
 * correct card plays its word audio, pulses, shrinks and turns on its trail before reporting. The
 * Check methods let the owner pick guide targets and track progress.
 */
using System;
using App.Main;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using Transform = UnityEngine.Transform;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class CollectCardsItemWidget : BaseWidget
    {
        /// <summary>
        /// Set by the caller. A wrong card never reaches the audio or trail path.
        /// </summary>
        private bool _isWrong;

        /// <summary>
        /// Gates both press and click. It is off while the card grows in and after a click.
        /// </summary>
        private bool _isCanClick;
        /// <summary>
        /// Latches true on the first accepted click and is never cleared here, so each card answers
        /// once.
        /// </summary>
        private bool _isUsed;
        private bool _isWordOption;
        
        private Action<CollectCardsItemWidget, GameObject> _finishCallBack;
        private Action<bool> _checkLastOption;
        
        private TextMeshProUGUI _textMeshPro;
        private Image _image;
        private Image _clickImage;
        private GameObject _trailEffect;
        private Canvas _canvas;

        public void Init(string key, Sprite sprite, bool isWrong, Action<bool> checkLastOption, Action<CollectCardsItemWidget,GameObject> finishCallBack)
        {
            _isWrong = isWrong;
            // A null sprite makes this a text card. The key is always written to the text, because
            // GetKey reads it back from there.
            _isWordOption = sprite == null;
            _finishCallBack = finishCallBack;
            _checkLastOption = checkLastOption;
            _textMeshPro.text = key;
            if (_isWordOption)
            {
                _textMeshPro.gameObject.SetActive(true);
            }
            else
            {
                _image.sprite = sprite;
                var rect = sprite.rect;
                float width = rect.width;
                float height = rect.height;
                // Oversized sprites are scaled down to fit a 256 by 256 box, keeping their aspect
                // ratio. For example, 512×256 gives scaleX 0.5 and scaleY 1. The smaller, 0.5, is
                // used, so the size becomes 256×128. Smaller sprites keep their native size.
                var point = new Vector2(256, 256);
                if (width > point.x || height > point.y)
                {
                    float scaleX = point.x / width;

                    float scaleY = point.y / height;

                    float scale = Math.Min(scaleX, scaleY);

                    _image.rectTransform.sizeDelta = new Vector2(width * scale, height * scale);
                }
                else
                {
                    _image.SetNativeSize();
                }
                _image.gameObject.SetActive(true);
            }
            
            _clickImage.gameObject.OnDown(OnDown);
            _clickImage.gameObject.OnClick(Onclick);
            // Left at zero scale so Show can tween it up to full size.
            transform.localScale = Vector3.zero;
  
        }

        public string GetKey()
        {
            return _textMeshPro.text;
        }
        
        public void Show()
        {
            // Clicks stay off until the grow tween completes, so a card can't be answered
            // mid-animation.
            ClickSwitch(false);
            gameObject.SetActive(true);
            transform.DOScale(Vector3.one * 1, 0.25f).OnComplete(() =>
            {
                ClickSwitch(true);
            }).SetLink(gameObject);
        }
        
        public void ClickSwitch(bool enable)
        {
            _isCanClick = enable;
        }
        
        public Vector3 GetGuidePos()
        {
            var pos = transform.position;
            // Offset 50 units below the card's centre for the guide marker.
            pos.y -= 50f;
            return pos;
        }

        public void DoShake(Action callback = null)
        {
            var transform = _clickImage.transform;
            // Stops any running press pulse and restores the scale, so the shake starts from a
            // clean state.
            transform.DOKill();
            transform.localScale = Vector3.one;
            Audio.Sound.Play("learnstep.seg/audio/sound/sfxcgty01010.ogg");
            // A 0.15 s shake of up to 30 degrees around Z, played twice. The callback runs after
            // both loops.
            transform.DOShakeRotation(0.15f, new Vector3(0f, 0f, 30f), 20, 90, true).SetLoops(2).OnComplete(() =>
            {
                callback?.Invoke();
            }).SetLink(transform.gameObject);
        }
        
        protected CollectCardsItemWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            _clickImage = FindObject("Card", transform).GetComponent<Image>();
            _canvas = _clickImage.GetComponent<Canvas>();
            _textMeshPro = FindObject("Card/Text (TMP)", transform).GetComponent<TextMeshProUGUI>();
            _image = FindObject("Card/Image", transform).GetComponent<Image>();
            _trailEffect = FindObject("Card/拖尾特效", transform);
        }

        private void OnDown()
        {
            // Press feedback only: a quick 1.1× pulse. The answer itself is handled in Onclick.
            if (!_isCanClick || _isUsed)
                return;
            Audio.Sound.Play("learnstepcollectcards.seg/audio/sound/sfxcgxzsi01706.ogg");
            var clickTransform = _clickImage.transform;
            clickTransform.DOScale(Vector3.one * 1.1f, 0.15f).SetLink(clickTransform.gameObject);
            clickTransform.DOScale(Vector3.one, 0.15f).SetDelay(0.1f).SetLink(clickTransform.gameObject);
        }
        
        private async void Onclick()
        {
            if (!_isCanClick || _isUsed)
                return;
            // Set before any await or callback, so a second tap during the animations is ignored.
            _isUsed = true;
            Audio.Sound.Play("learnstepcollectcards.seg/audio/sound/sfxcgxzsi01706.ogg");
            UnbindTVButton();
            ClickSwitch(false);

            if (_isWrong)
            {
                // The owner is told immediately, passing the inner image object. The fade waits
                // until the shake has finished.
                _finishCallBack?.Invoke(this, _image.gameObject);
                DoShake(() =>
                {
                    _clickImage.DOFade(0, 0.25f).SetLink(_clickImage.gameObject);
                    if (_isWordOption)
                    {
                        _textMeshPro.DOFade(0, 0.25f).SetLink(_image.gameObject);
                    }
                    else
                    {
                        _image.DOFade(0, 0.25f).SetLink(_image.gameObject);
                    }
                });
                return;
            }
            
            // Tells the owner whether this correct card is a multi-character image card before any
            // animation runs.
            _checkLastOption?.Invoke(CheckTermImageOption());

            if (CheckTermImageOption())
            {
                _clickImage.DOFade(0, 0.25f).SetLink(_image.gameObject);
                _image.DOFade(0, 0.25f).SetLink(_image.gameObject);
                _finishCallBack?.Invoke(this, _clickImage.gameObject);
                return;
            }

            var textRectTransform = _textMeshPro.transform;
            // Cancellation is suppressed. If the widget was disposed while waiting, the method
            // stops before touching the card.
            var (_, audioClip) = await AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy").GetWordAudioClip(GetKey()).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            if (audioClip != null)
                Audio.CharacterVoice.Play(audioClip.name, audioClip);

            // Pulses the text, then shrinks the card to 0.6. On completion it shows the trail and
            // raises the card's canvas sorting order to 2, then hands the card object to the
            // owner.
            DOTween.Sequence()
                .Append(textRectTransform.DOScale(Vector3.one * 1.1f, 0.25f).SetLoops(1, LoopType.Yoyo)
                    .SetLink(textRectTransform.gameObject))
                .Append(_clickImage.transform.DOScale(Vector3.one * 0.6f, 0.05f)
                    .SetLink(_clickImage.transform.gameObject))
                .OnComplete(() =>
                {
                    App.Main.EffectManager.ShowHolders(_trailEffect.name, _trailEffect);
                    _canvas.sortingOrder = 2;
                    _finishCallBack?.Invoke(this, _clickImage.gameObject);
                })
                .SetLink(_clickImage.gameObject).SetLink(textRectTransform.gameObject);
        }
        
        public GameObject GetButtonObj()
        {
            return _clickImage.gameObject;
        }

        public bool CheckGuide()
        {
            // Guide targets are correct cards that are clickable and not yet answered.
            return !_isWrong && _isCanClick && !_isUsed;
        }

        public bool CheckUsed()
        {
            return _isUsed;
        }

        public bool CheckWordOption()
        {
            return _isWordOption;
        }

        public bool CheckTermImageOption()
        {
            // True for an image card whose key is not exactly one character. Such cards skip the
            // audio and trail path in Onclick.
            return !_isWordOption && GetKey().Length != 1;
        }
        
        private void UnbindTVButton()
        {
            // On TV builds, the card is removed from remote-control navigation once it has been
            // answered.
            if (ChineseCharacterUtility.IsTV())
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, GetButtonObj());
        }
    }
}
