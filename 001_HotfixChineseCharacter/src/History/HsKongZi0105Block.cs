/*
 * Runs a lock-opening round in which each correct answer sends two fireball effects from the
 * tapped item to two pieces of the lock, and each piece is switched on as its effect arrives. The
 * pieces are the children of _root, gathered in order by FindGameObject, and round n uses pieces
 * 2n and 2n+1. The camera zooms in when the first item appears. After the last round the lock
 * shakes, the camera pulls back, and the lock and cage play their opening animations before
 * control passes to the base block.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKongZi0105Block : HsGameBaseBlock
    {
        public const string NAME = "HsKongZi0105Block";

        private Animator _animator;
        private Animator _boxAnimator;
        private Transform _root;
        private Transform _farCamPoint;
        private Transform _nearCamPoint;
        private Camera _mainCamera;
        private Transform _itemEffect1;
        private Transform _itemEffect2;
        /// <summary>
        /// Children of _root in hierarchy order; it needs at least twice RoundCount entries, since
        /// MoveItemEffect indexes it by round.
        /// </summary>
        private readonly List<Transform> _parts = new List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The two effects come from _itemEffectNum of 2 set in InitData and are reused every
            // round.
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _animator = FindObjectInGame<Animator>("锁/汉字@牢笼锁_互动_开锁");
            _boxAnimator = FindObjectInGame<Animator>("汉字@西施笼子_NOani_0");
            _root = FindObjectInGame<Transform>("锁/汉字@牢笼锁_互动_开锁/laolongsuo_00/laolongsuo_01/laolongsuo_003");
            _farCamPoint = FindObjectInGame<Transform>("FarPoint");
            _nearCamPoint = FindObjectInGame<Transform>("NearPoint");
            _mainCamera = FindObjectInGame<Camera>("Camera");

            foreach (Transform t in _root)
            {
                _parts.Add(t);
            }
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // The near clip plane is tweened from 9 to 3 while the camera moves to NearPoint, both
            // over 1 s after a 0.3 s delay; the last round reverses both, back to 9 and FarPoint.
            DOTween.To(() => 9, x => _mainCamera.nearClipPlane = x, 3, 1)
                .SetDelay(0.3f).SetLink(_mainCamera.gameObject);
            _mainCamera.transform.DOMove(_nearCamPoint.position, 1)
                .SetDelay(0.3f).SetLink(_mainCamera.gameObject);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            // Only the second effect's callback advances the round, so both launches share one
            // index base: round 0 targets parts 0 and 1, and round 1 targets parts 2 and 3.
            MoveItemEffect(item, _itemEffect1, _currentRoundCount*2, null);
            MoveItemEffect(item, _itemEffect2, _currentRoundCount*2+1, () =>
            {
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    // On the last round the hand-off waits behind the shake and the camera
                    // pull-back, then timers fire the cage trigger at 1.72 s and the base call at
                    // 3.22 s.
                    _animator.transform.DOShakeRotation(0.2f, 12, 10, 90, true)
                        .SetLink(_animator.gameObject).OnComplete(() =>
                        {
                            DOTween.To(() => _mainCamera.nearClipPlane, x => _mainCamera.nearClipPlane = x, 9, 1)
                                .SetLink(_mainCamera.gameObject);
                            _mainCamera.transform.DOMove(_farCamPoint.position, 1)
                                .SetLink(_mainCamera.gameObject).OnComplete(() =>
                                {
                                    Audio.Sound.PlayAsync("hscharacterkongzi.seg/audio/sound/kz0105001.ogg", Token);
                                    _animator.SetTrigger("Open");
                                    AddTimeOut(() =>
                                    {
                                        _boxAnimator.SetTrigger("Open");
                                    }, 1.72f);
                                    AddTimeOut(() =>
                                    {
                                        base.OnAnswerRight(item);
                                    }, 3.22f);
                                    
                                });
                        });
                    return;
                }
                // Earlier rounds go straight to the base once the second piece appears.
                base.OnAnswerRight(item);
            });
        }

        private void MoveItemEffect(HsGameItemBaseWidget item, Transform itemEffect, int index, System.Action callback)
        {
            itemEffect.position = item.transform.position;
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            // Scale is reset to 1 before the effect shrinks to 0.5 over its 1 s flight, since the
            // previous round left it at 0.5.
            itemEffect.localScale = Vector3.one;
            itemEffect.DOScale(0.5f, 1f).SetLink(itemEffect.gameObject);
            itemEffect.DOMove(OnSetPos(_parts[index].position, _mainCamera), 1)
                .SetLink(itemEffect.gameObject).OnComplete(() =>
                {
                    // The target piece is revealed only when the effect arrives, and callback runs
                    // after that.
                    _parts[index].gameObject.SetActive(true);
                    callback?.Invoke();
                });
        }
    }
}
