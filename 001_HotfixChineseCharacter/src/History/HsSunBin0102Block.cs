/*
 * Runs a lock stage where each right answer fires two fireball effects at hidden ornaments on a
 * lock, revealing each ornament as its effect lands. InitGameData records the ornaments' world
 * positions and hides them, so FindGameObject must have set _ornamentParent first. Round r targets
 * ornaments 2r and 2r+1. The second effect's arrival counts the round. After the last round the
 * camera zooms, the lock opens and slides down, and then the base handler runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsSunBin0102Block";
        private Transform _lock;
        private Animator _lockAnim;
        private Transform _ornamentParent;
        private Camera _sceneCamera;
        /// <summary>
        /// World positions of the ornament children, in child order. It must hold two entries per
        /// round.
        /// </summary>
        private List<Vector3> _targetPosList = new List<Vector3>();

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _targetPosList.Clear();
            // For example, 6 ornaments give indices 0 to 5, enough for a RoundCount of 3.
            int childCount = _ornamentParent.childCount;
            for (int i = 0; i < childCount; i++)
            {
                _targetPosList.Add(_ornamentParent.GetChild(i).position);
                _ornamentParent.GetChild(i).gameObject.SetActive(false);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _lock = FindObjectInGame<Transform>("锁");
            _lockAnim = FindObjectInGame<Animator>("锁/汉字@门锁_互动_开门锁");
            _ornamentParent = FindObjectInGame<Transform>("锁/汉字@门锁_互动_开门锁/suo_00/suo_01/suo_02/suo_04/装饰物");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }


        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Indices are read before the callback increments _currentRoundCount, so round 1
            // targets ornaments 2 and 3.
            MoveItemEffect(item, _itemEffectTrans[0], _currentRoundCount * 2, null);
            MoveItemEffect(item, _itemEffectTrans[1], _currentRoundCount * 2 + 1, () =>
            {
                _currentRoundCount++;
                // Timeline from the second hit: the zoom starts at 0.5 s and runs 1 s to size 5.4.
                // The lock opens with its sound at 1.5 s, slides to y -4.5 at 2.2 s, and the base
                // handler runs at 2.5 s.
                if (_currentRoundCount >= RoundCount)
                {
                    AddTimeOut(() =>
                    {
                        // The screen adapter is removed before the orthographic size tween starts.
                        RemoveCameraScreenAdapter(_sceneCamera);
                        DOTween.To(() => { return _sceneCamera.orthographicSize; }, x => _sceneCamera.orthographicSize = x, 5.4f, 1).SetLink(_sceneCamera.gameObject);
                        AddTimeOut(() =>
                        {
                            _lockAnim.SetTrigger("Open");
                            Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0102001.ogg", Token, false);
                            AddTimeOut(() =>
                            {
                                _lockAnim.transform.DOMoveY(-4.5f, 0.5f).SetLink(_lockAnim.gameObject);
                            }, 0.7f);
                            AddTimeOut(() =>
                            {
                                base.OnAnswerRight(item);
                            }, 1f);
                        }, 1f);
                    }, 0.5f);
                }
                else
                {
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 0.5f);
                }
            });
        }

        private void MoveItemEffect(HsGameItemBaseWidget item, Transform itemEffect, int index, Action callback)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            itemEffect.position = item.transform.position;
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            // The reset is needed because the previous round left the effect at half scale.
            itemEffect.localScale = Vector3.one;
            itemEffect.DOScale(0.5f, 1f).SetLink(itemEffect.gameObject);
            itemEffect.DOMove(OnSetPos(_targetPosList[index], _sceneCamera), 1).SetLink(itemEffect.gameObject).OnComplete(() =>
            {
                // The ornament is revealed only when its effect arrives.
                _ornamentParent.GetChild(index).gameObject.SetActive(true);
                callback?.Invoke();
            });
        }
    }
}
