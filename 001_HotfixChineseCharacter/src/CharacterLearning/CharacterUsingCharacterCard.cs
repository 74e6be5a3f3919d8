/*
 * Renders one word card in the scene, sized by word length, and drives its animations and effects.
 * The base class runs Initialize, which caches the collider, background sprite and text parts that
 * Init then resizes. Init also resets the card to zero scale and records its rotation. ShowCard
 * grows the card and then starts an endless hover, and CharacterCardGuide plays a looping
 * shake-and-voice prompt around that recorded rotation until StopCharacterCardGuide cancels it.
 * Setting isFinish blocks both starting and stopping the guide.
 */
using App.Main;
using App.Main.Effects;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterUsingCharacterCard : BaseWidget
    {
        private string _word;
        private string _character;

        private SphereCollider _collider;
        private TextMeshPro _currentTmp;
        /// <summary>
        /// Scale for a single-character card; Init lowers it to 0.765 (0.9 × 0.85) when the word
        /// has more than one character.
        /// </summary>
        private Vector3 _targetScale = new Vector3(0.85f, 0.85f, 0.85f);
        private SpriteRenderer _spRender;
        private RectTransform _textRect;
        private Tween _shakeSequence;
        public bool isFinish = false;
        private Vector3 _orignsRotate;

        private EffectPlayer _effectPlayer;
        private string _effectName;

        protected CharacterUsingCharacterCard(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _collider = transform.GetComponent<SphereCollider>();
            _spRender = transform.Find("Background").GetComponent<SpriteRenderer>();
            _currentTmp = transform.Find("Text").GetComponent<TextMeshPro>();
            _textRect = transform.Find("Text").GetComponent<RectTransform>();
        }

        public void Init(string character, string word)
        {
            _character = character;
            _word = word;
            // The card starts invisible at zero scale so that ShowCard can grow it to
            // _targetScale.
            transform.localScale = Vector3.zero;
            _currentTmp.text = _word;
            _effectPlayer = transform.Find("EffectPlayer").GetComponent<EffectPlayer>(); 
            // Widens multi-character cards by word length. For a 3-character word the sprite
            // becomes 1 + 0.5 × 2 = 2 units wide and the text rect 17 + 0.6 × 2 = 18.2.
            if (_word.Length > 1)
            {
                _collider.radius = 0.85f;
                _spRender.size = new Vector2(1 + 0.5f * (_word.Length - 1), 1);
                _textRect.SetWidth(17 + 0.6f * (_word.Length - 1));
                _targetScale = new Vector3(0.765f, 0.765f, 0.765f);
                _currentTmp.fontSize = 5.5f;
            }
            // The guide shake rotates around this rotation, and StopCharacterCardGuide restores
            // it, so it must be taken before any guide starts.
            _orignsRotate = transform.eulerAngles;
            transform.Find("Background").GetComponent<SpriteRenderer>().sortingOrder = 3;
            transform.Find("Text").GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 4;
        }

        public void ShowCard()
        {
            // The bubble effect and hover start only after the 0.8 s scale-up completes. SetLink
            // ends both tweens when the card's GameObject is destroyed.
            transform.DOScale(_targetScale, 0.8f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _effectName = "字卡悬空气泡特效";
                if (_word.Length > 1)
                {
                    _effectName = "字卡悬空气泡特效-词卡";
                }
                _effectPlayer?.Play(_effectName);
                Vector3 pos = transform.position;
                // The hover bobs between the position at completion and 0.05 higher, one second
                // each way, looping forever until the GameObject goes.
                transform.DOMoveY(pos.y + 0.05f, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Stops a second CharacterCardGuide call from stacking another looping sequence while one
        /// is running.
        /// </summary>
        private bool _isGuidance = false;

        public void CharacterCardGuide()
        {
            if (isFinish)
            {
                return;
            }

            if (_isGuidance)
            {
                return;
            }
            StopCharacterCardGuide();
            _isGuidance = true;
            // One pass plays the sound and wobbles twice on z (+10°, −10°, back; 0.1 + 0.2 + 0.1 s
            // each). It then plays the voice and waits 5 s, so each loop is about 5.8 s plus the
            // voice start, repeating without end.
            _shakeSequence = DOTween
                .Sequence()
                .SetLink(gameObject)
                .AppendCallback(() =>
                {
                    Hotfix.Audio.Sound.PlayAsync("characterusingmanager.seg/audio/sound/sfxcgcjyy004.ogg", Token);
                })
                .Append(transform.DORotate(new Vector3(_orignsRotate.x, _orignsRotate.y, _orignsRotate.z + 10f), 0.1f).SetEase(Ease.OutQuad))
                .Append(transform.DORotate(new Vector3(_orignsRotate.x, _orignsRotate.y, _orignsRotate.z - 10f), 0.2f).SetEase(Ease.OutQuad))
                .Append(transform.DORotate(_orignsRotate, 0.1f).SetEase(Ease.OutQuad))
                .Append(transform.DORotate(new Vector3(_orignsRotate.x, _orignsRotate.y, _orignsRotate.z + 10f), 0.1f).SetEase(Ease.OutQuad))
                .Append(transform.DORotate(new Vector3(_orignsRotate.x, _orignsRotate.y, _orignsRotate.z - 10f), 0.2f).SetEase(Ease.OutQuad))
                .Append(transform.DORotate(_orignsRotate, 0.1f).SetEase(Ease.OutQuad))
                .AppendCallback(() =>
                {
                    Hotfix.Audio.Voice.Play("characterusingmanager.seg/audio/voice/vxzty2005.ogg");
                }).AppendInterval(5).SetLoops(-1);
        }

        public void StopCharacterCardGuide()
        {
            // Once isFinish is set this returns at once, leaving any running sequence and audio as
            // they are.
            if (isFinish)
            {
                return;
            }

            if (!_isGuidance)
            {
                return;
            }
            _isGuidance = false;
            Hotfix.Audio.Voice.GetInfo("characterusingmanager.seg/audio/voice/vxzty2005.ogg")?.Stop(false, true);
            Hotfix.Audio.Sound.GetInfo("characterusingmanager.seg/audio/sound/sfxcgcjyy004.ogg")?.Stop(false, true);
            _shakeSequence?.Kill();
            _shakeSequence = null;
            // Killing the sequence mid-wobble would leave the card tilted, so the rotation is
            // reset explicitly.
            transform.localEulerAngles = _orignsRotate;
        }

        public void ShowTailEffect()
        {
            _effectPlayer?.Play("字卡飞行拖尾特效_场景");
        }

        public void HideTailEffect()
        {
            _effectPlayer?.Hide("字卡飞行拖尾特效_场景");
        }
    }
}
