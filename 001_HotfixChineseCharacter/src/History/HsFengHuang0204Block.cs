/*
 * On each correct answer, two pooled trail effects fly from the answered item to two fruits in a
 * pile; each fruit then turns and slides onto its slot in a sorted set. The pile and sorted-set
 * transforms are collected in child order in FindGameObject, so pile fruit i pairs with end slot
 * i, and round n uses fruits 2n and 2n+1. Both fruits run the same timed coroutine, but only the
 * second one's callback advances the round and calls the base answer handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsFengHuang0204Block";

        /// <summary>
        /// Aliases for the two entries in _itemEffectTrans that exist because _itemEffectNum is 2.
        /// </summary>
        private Transform _itemEffect1;
        private Transform _itemEffect2;
        private Transform _dragEffect1;
        private Transform _dragEffect2;

        private Camera _sceneCamera;
        private Transform[] _fruitAllLists;
        private Transform[] _endLists;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // One effect per fruit, matching the two fruits moved per round.
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();

            _itemEffect1.position = item.transform.position;

            // Round n sends this effect to fruit 2n, so round 1 uses fruit 2 here and fruit 3
            // below. No callback is passed, so this fruit never advances the round.
            AddCoroutine(GetFruit(_currentRoundCount*2, _itemEffect1, _dragEffect1, null));

            _itemEffect2.position = item.transform.position;

            // Both coroutines start in the same frame and wait the same total of 2.3 s. The round
            // count is incremented before base.OnAnswerRight so the next answer reads the next
            // pair.
            AddCoroutine(GetFruit(_currentRoundCount * 2+1, _itemEffect2, _dragEffect2, () =>
            {
                _currentRoundCount++;
                base.OnAnswerRight(item);
            }));
        }

        private IEnumerator GetFruit(int index, Transform itemEffect, Transform dragEffect,Action callback)
        {
            // Turning the effect off and on restarts whatever it plays on enable, even if it is
            // still active from the previous answer.
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);

            // SetLink ties the tween to the effect's GameObject, so DOTween kills it if that
            // object is destroyed.
            itemEffect.DOMove(OnSetPos(_fruitAllLists[index].position, _sceneCamera), 1).SetLink(itemEffect.gameObject);

            // The wait equals the 1 s tween, so the fruit starts moving only once the effect has
            // reached it.
            yield return Coro.Wait(1);

            // Rotation and movement run together over 1 s toward the matching end slot's pose.
            _fruitAllLists[index].DORotate(_endLists[index].eulerAngles, 1).SetLink(_fruitAllLists[index].gameObject);
            _fruitAllLists[index].DOMove(_endLists[index].position, 1).SetLink(_fruitAllLists[index].gameObject);

            yield return Coro.Wait(1);

            // The moving fruit is then swapped for the pre-placed end object, so the final look is
            // the authored one.
            _fruitAllLists[index].gameObject.SetActive(false);
            _endLists[index].gameObject.SetActive(true);

            yield return Coro.Wait(0.3f);

            callback?.Invoke();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");

            Transform allfruits = FindObjectInGame<Transform>("一堆水果");

            // Array size and order come from the children, so pile child i must line up with
            // sorted child i.
            _fruitAllLists = new Transform[allfruits.childCount];

            for (int i = 0; i < allfruits.childCount; i++)
            {
                _fruitAllLists[i] = allfruits.GetChild(i);
            }

            Transform endfruits = FindObjectInGame<Transform>("分类水果");

            _endLists = new Transform[endfruits.childCount];

            for (int i = 0; i < endfruits.childCount; i++)
            {
                _endLists[i] = endfruits.GetChild(i);
            }
        }
    }
}
