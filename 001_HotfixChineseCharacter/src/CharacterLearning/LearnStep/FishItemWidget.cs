/*
 * Controls one fish that carries a two-card word tile. SetText picks which card is current. DoUp
 * raises the fish and grows that card before the collider is enabled, and DoDown reverses this.
 * DoRot spins the fish in an endless loop, RotSwitch pauses or resumes it, and DoFlay stops it.
 * After DoMoveFullPos marks the fish used, DoDown and DoRot do nothing, so a caught fish keeps its
 * pose while ShowFullCard, SetCatchPos or DoFlay show the whole term.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class FishItemWidget : BaseWidget
    {   
        Transform[] _cardTfs;
        Transform _currentCardTf;
        TextMeshPro[] _textMeshPros;
        /// <summary>
        /// Either 0 or 1. It names the current card and also picks the x offset in
        /// GetTargetCardPos.
        /// </summary>
        int _wordIndex;
        string _term;
        string _sentence;
        BoxCollider _collider;
        Tween _rotTween;

        /// <summary>
        /// Only DoMoveFullPos sets this, and nothing clears it. DoDown and DoRot check it.
        /// </summary>
        bool _isUsed;

        GameObject _showCardEffect;
        GameObject _trailEffect;

        Animator _animator;
        protected FishItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // Expects the first two children to be the cards, each with its TextMeshPro on its own
            // first child. The other three objects are found by child name.
            _cardTfs = new Transform[] { transform.GetChild(0), transform.GetChild(1), };
            _textMeshPros = new TextMeshPro[] { _cardTfs[0].GetChild(0).GetComponent<TextMeshPro>(), _cardTfs[1].GetChild(0).GetComponent<TextMeshPro>(), };
            _collider = transform.GetComponent<BoxCollider>();
            _showCardEffect = BaseView.FindObject("拼字卡特效", transform);
            _trailEffect = BaseView.FindObject("鱼拖尾特效", transform);
            _animator = BaseView.FindObject("汉字@鱼_学钓鱼机_NOani_0", transform).GetComponent<Animator>();
        }
        public void SetText(string word, string term, string sentence)
        {
            _term = term;
            _sentence = sentence;

            // Expects a two-character term. Reading term[1] needs at least two characters, and
            // only two text meshes exist for the loop to fill.
            bool isTermSame = term[0].ToString().Equals(term[1].ToString());
            for (int i = 0; i < term.Length; i++)
            {
                string _kv = term[i].ToString();
                _textMeshPros[i].text = _kv;

                // For a doubled term such as "AA", card 0 is always chosen. Otherwise the card
                // whose character differs from word becomes current: term "AB" with word "A" picks
                // card 1 and sets _wordIndex to 1. If neither character matches word, card 1 is
                // chosen last and wins.
                if (isTermSame)
                {
                    _wordIndex = 0;
                    _currentCardTf = _cardTfs[0];
                    _currentCardTf.gameObject.SetActive(true);
                    // The card starts at zero scale so that DoUp can grow it into view.
                    _currentCardTf.localScale = Vector3.zero;

                }
                else if (!_kv.Equals(word))
                {
                    _currentCardTf = _cardTfs[i];
                    _currentCardTf.gameObject.SetActive(true);
                    _currentCardTf.localScale = Vector3.zero;
                    _wordIndex = i;
                }
            }
        }

        public void DoUp()
        {
            if(UnityEngine.Random.Range(0, 2) == 0)
            {
                Audio.Sound.Play("learnstepanglingmachine.seg/audio/sound/sfxxzxue026.ogg", false);
            }else
            {
                Audio.Sound.Play("learnstepanglingmachine.seg/audio/sound/sfxxzxue027.ogg", false);
            }

            _animator.SetTrigger("出");
            // The steps chain in order: a 0.25s move to local z -0.6, then a 0.25s scale-up of the
            // current card, and only then is the collider enabled. So the fish cannot be hit while
            // it is still rising.
            gameObject.transform.DOLocalMoveZ(-0.6f, 0.25f).OnComplete(()=> 
            {
                _currentCardTf.DOScale(Vector3.one, 0.25f).SetLink(_currentCardTf.gameObject).OnComplete(()=> 
                    {
                            _collider.enabled = true;
                    }).SetLink(_currentCardTf.gameObject);
            }).SetLink(gameObject);

        }

        public void DoDown()
        {
            if (_isUsed)
            {
                return;
            }
            _animator.SetTrigger("回");
            // The collider turns off at once, before the 0.25s shrink and the return to z 0 have
            // finished.
            _collider.enabled = false;
            _currentCardTf.DOScale(Vector3.zero, 0.25f).SetLink(_currentCardTf.gameObject);
            transform.DOLocalMoveZ(0, 0.25f).SetLink(gameObject);
        }

        public void DoRot(Vector3 rot, float duration)
        {
            // The old tween is killed before the used check, so calling this on a used fish still
            // stops its spin.
            if(_rotTween != null)
            {
                _rotTween.Kill();
            }

            if (_isUsed)
            {
                return;
            }

            // Rotates by rot every duration seconds, at a linear rate, forever (-1 loops).
            _rotTween = transform.DOBlendableLocalRotateBy(rot, duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).SetLink(gameObject);
        }

        public bool CheckUse()
        {
            return _isUsed;
        }

        public void RotSwitch(bool isPause)
        {
            if (_rotTween == null)
            {
                return;
            }

            if(isPause)
            {
                _rotTween.Pause();
            }else
            {
                _rotTween.Play();
            }
        }

        public void DoMoveFullPos(float duration)
        {
            _isUsed = true;
            _collider.enabled = false;
            float dir = 0.38f;

            for (int i = 0; i < _cardTfs.Length; i++)
            {
                Transform _cardTf = _cardTfs[i];
                Vector3 _lp = _cardTf.localPosition;
                // Killing first stops any scale tween from DoUp or DoDown that is still running on
                // this card.
                _cardTf.DOKill();
                // Keeps y and z and alternates x: card 0 moves to 0.38 and card 1 to -0.38.
                _lp.x = dir;
                _cardTf.DOLocalMove(_lp, duration).SetLink(_cardTf.gameObject);
                dir = -dir;
            }
        }

        public void ShowFullCard()
        {
            for (int i = 0; i < _cardTfs.Length; i++)
            {
                Transform _cardTf = _cardTfs[i];
                _cardTf.DOKill();
                _cardTf.localScale = Vector3.one;
                _cardTf.gameObject.SetActive(true);
            }
            Audio.Sound.Play("learnstepanglingmachine.seg/audio/sound/sfxxzxue028.ogg", false);
            App.Main.EffectManager.ShowHolders(_showCardEffect.name, _showCardEffect);
        }

        public Vector3 GetTargetCardPos()
        {
            Vector3 _lp = _currentCardTf.transform.position;
            _lp.y -= 0.24f;
            // Offsets the current card's world position. For example, a card at (0,0,0) with
            // _wordIndex 1 gives (1.75, -0.24, 1).
            _lp.x += _wordIndex == 0 ? 2.67f : 1.75f;
            _lp.z = _lp.z + 1;
            return _lp;
        }

        public void SetCatchPos(Transform parent)
        {
            transform.SetParent(parent);
            transform.localPosition = new Vector3(-0.83f, -0.015f, -0.138f);
            transform.localEulerAngles = new Vector3(1.68f, 86.75f, -93.19f);
            transform.localScale = Vector3.one * 0.7f;
            
        }

        public void HideFullCard()
        {
            for (int i = 0; i < _cardTfs.Length; i++)
            {
                Transform _cardTf = _cardTfs[i];
                // With zero duration the cards jump to zero scale instead of animating down.
                _cardTf.DOScale(Vector3.zero, 0).SetLink(_cardTf.gameObject);
            }
        }

        public void DoFlay(Transform targetTf)
        {
            if(_rotTween != null)
            {
                _rotTween.Kill();
            }

            // Reparenting keeps the world pose. The scale change, the rotation toward the target's
            // world angles and the curved move then all run over the same 0.5s.
            transform.SetParent(targetTf);
            transform.DOScale(Vector3.one * 0.7f, 0.5f).SetLink(gameObject);
            transform.DORotate(targetTf.eulerAngles, 0.5f).SetLink(gameObject);
            Babybus.CodingTools.CurveMover.Move(gameObject, targetTf.position, 0.5f);
            App.Main.EffectManager.ShowHolders(_trailEffect.name, _trailEffect);
        }

        public string GetTerm()
        {
            return _term;
        }

        public string GetSentence()
        {
            return _sentence;
        }
    }
}
