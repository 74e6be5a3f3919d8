/*
 * A round-based block where each correct answer sends a water magic-circle effect from the
 * answered item toward a point derived from the first child of "寒露". On arrival it plays the
 * "水柱特效" holders and a sound, and the animator reacts. Between rounds "寒露" tilts and bounces, and
 * on the last round it rises and is hidden. _currentRoundCount goes up only when the effect
 * arrives, and base OnAnswerRight waits for the bounce to finish, except on the final round.
 * PlayRightSound hides the flying effect and the holders again.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0405Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiZhi0405Block";

        private Camera _targetCamera;
        private Transform _hanLu;
        private Transform _itemEffectTran;
        private Vector3 _moveEnd;
        private Animator _animator;
        private GameObject _effectObj;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.水魔法阵);
            // A single effect instance, which InitGameData takes as _itemEffectTrans[0].
            _itemEffectNum = 1;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();

            // The target is worked out from the same child that carries the animator, seen through
            // _targetCamera.
            _moveEnd = OnSetPos(_hanLu.GetChild(0).position, _targetCamera);
            _animator.Play("婴儿类_战斗_待机");
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            // Hides the effect and the water holders shown during OnAnswerRight.
            _itemEffectTran.gameObject.SetActive(false);
            EffectManager.HideHolders(_effectObj.name, _effectObj);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.水魔法阵);
            
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _currentRoundCount++;
                EffectManager.PlayHolders(_effectObj.name, _effectObj);
                Audio.Sound.PlayAsync("hscharacterwangxizhi.seg/audio/sound/wxz0405001.ogg", Token);
                if (_currentRoundCount == RoundCount)
                {
                    _animator.SetTrigger("惊觉");
                    _hanLu.DOMoveY(4, 1.2f).SetEase(Ease.OutQuad).SetLink(_hanLu.gameObject).OnComplete(() => { _hanLu.gameObject.SetActive(false); });
                    // On the last round the base call is not held back by the 1.2 second rise; the
                    // hide happens when the rise completes.
                    base.OnAnswerRight(item);
                }
                else
                {
                    _animator.SetTrigger("惊觉");
                    // The tilt alternates with the round count: round 1 tilts to z = 30, round 2
                    // to z = -30. After a 0.2 second pause it returns to level.
                    _hanLu.DORotate(new Vector3(0, -180, _currentRoundCount % 2 == 0 ? -30 : 30), 0.4f)
                        .SetEase(Ease.OutCirc).SetLink(_hanLu.gameObject).OnComplete(() =>
                        {
                            _hanLu.DORotate(new Vector3(0, -180, 0), 0.4f).SetEase(Ease.InQuad)
                                .SetLink(_hanLu.gameObject).SetDelay(0.2f);
                        });
                    // The hop grows each round. Round 2 peaks at y = 1.8, then falls back to 0.4,
                    // so base OnAnswerRight comes about 1.2 seconds after arrival.
                    _hanLu.DOMoveY(1.6f + 0.1f * _currentRoundCount, 0.6f).SetEase(Ease.OutQuad).SetLink(_hanLu.gameObject).OnComplete(()=>
                    {
                        _hanLu.DOMoveY(0.4f, 0.6f).SetEase(Ease.InQuad).SetLink(_hanLu.gameObject).OnComplete(()=>
                        {
                            base.OnAnswerRight(item);
                        });
                    });
                }
            });
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("Camera");
            _hanLu = FindObjectInGame<Transform>("寒露");
            _effectObj = FindObjectInGame("水柱特效");
            _animator = _hanLu.GetChild(0).GetComponent<Animator>();
        }
    }
}
