/*
 * Breaks a pair of stones on each right answer by flying two effects at once from the answered
 * item to two stones. FindGameObject gathers, in child order, every child of the stone group whose
 * name contains 大石头. Round n uses stones 2n and 2n+1, so the group needs at least two stones per
 * round. Once the second stone is hidden, a 1 s timer counts the round. On the last round the
 * camera first moves to its end point, and then base handling runs.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsYuGong0103Block";
        private Transform _cameraEndPoint;
        private Transform _itemEffect1;
        private Transform _itemEffect2;
        private Camera _sceneCamera;
        private List<Transform> _stoneLists;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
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

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _stoneLists = new List<Transform>();
            var stones = FindObjectInGame<Transform>("汉字@大石头_互动_击碎_12");
            for (int i = 0; i < stones.childCount; i++)
            {
                if (stones.GetChild(i).name.Contains("大石头"))
                {
                    _stoneLists.Add(stones.GetChild(i));
                }
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();   
            // With the count at 1, stones 2 and 3 are used. Both flights start in the same frame
            // and last 1 s, so only the second flight carries the continuation.
            ItemEffectFly(_itemEffect1, _stoneLists[_currentRoundCount * 2], item, null);
            ItemEffectFly(_itemEffect2, _stoneLists[_currentRoundCount * 2 + 1], item, () =>
            {
                AddTimeOut(() =>
                {
                    _currentRoundCount++;
                    // The camera move waits 0.5 s and lasts 1 s. Base handling waits for it only
                    // on the last round.
                    if (RoundCount == _currentRoundCount)
                    {
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 1f);
            });
        }

        private void ItemEffectFly(Transform itemEffect, Transform stone, HsGameItemBaseWidget item, Action callback)
        {
            PlayItemEffectFlySound();
            // Each stone's first child marks where the effect lands, converted through OnSetPos
            // with the scene camera.
            Vector3 pos = OnSetPos(stone.GetChild(0).position, _sceneCamera);
            itemEffect.position = item.transform.position;
            // Turning the object off and on makes Unity run its enable logic again, so the effect
            // restarts even if it was left active by an earlier round.
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            itemEffect.DOMove(pos, 1f).SetLink(itemEffect.gameObject).OnComplete(() =>
            {
                stone.gameObject.SetActive(false);
                callback?.Invoke();
            });
        }
    }
}
