/*
 * Runs a round in which figures keep wandering until each one is hit. Every child of
 * _copperManParent gets its Animator and an endless random-animation coroutine on the current
 * scene. Each correct answer flies the single item effect to the first figure still listed,
 * triggers BackToNormal on it, stops its coroutine and removes it. The animator list and the
 * coroutine-ID list are kept index-aligned by adding and removing together. base.OnAnswerRight
 * runs 0.5 s after the hit, after a camera move on the last round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0502Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _copperManParent;
        private Transform _itemEffectTran;

        private List<Animator> _copperManAnimList;
        /// <summary>
        /// Parallel to _copperManAnimList: entry i is the wandering loop of animator i, kept so
        /// that loop can be removed when its figure is hit.
        /// </summary>
        private List<ILRSCoroutine.CoroutineID> _coroutineList;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _copperManParent = FindObjectInGame<Transform>("金人");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _itemEffectTran = _itemEffectTrans[0];
            _copperManAnimList = new List<Animator>();

            _coroutineList = new List<ILRSCoroutine.CoroutineID>();
            for (int i = 0; i < _copperManParent.childCount; i++)
            {
                _copperManAnimList.Add(_copperManParent.GetChild(i).GetComponent<Animator>());
                _coroutineList.Add(SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, KeepMovingAround(_copperManAnimList[i])));
            }
        }

        private IEnumerator KeepMovingAround(Animator animator)
        {
            bool isFirstTime = true;
            while (true)
            {
                // Random.Range with int arguments excludes the maximum, so the name ends in 1, 2
                // or 3.
                string animName = "MoveAround" + UnityEngine.Random.Range(1, 4);
                if (isFirstTime)
                {
                    var range = UnityEngine.Random.Range(0f, 1f);
                    // The first pass starts the clip at a random normalized time and waits only
                    // for what remains. For a 4 s clip started at 0.25, that wait is 4 × 0.75 = 3
                    // s.
                    animator.Play(animName, 0, range);
                    isFirstTime = false;
                    yield return Coro.Wait(animator.GetCurrentAnimatorStateInfo(0).length * (1 - range));
                }
                else
                {
                    // Later passes trigger a new random clip and wait for the current state's full
                    // length; the loop never ends by itself.
                    animator.SetTrigger(animName);
                    yield return Coro.Wait(animator.GetCurrentAnimatorStateInfo(0).length);
                }
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();

            PlayItemColorEffectFlySound();
            // The target sits 0.5 above the first figure still in the list, which is the one hit
            // this round.
            var screenPos = OnSetPos(_copperManAnimList[0].transform.position + Vector3.up * 0.5f, _sceneCamera);
            // Switching the effect off before moving it restarts it at the item's position.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(screenPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(delegate()
            {
                _copperManAnimList[0].SetTrigger("BackToNormal");

                if (_coroutineList[0] != null)
                {
                    SGlobal.CurrentScene.Coroutine.Remove(_coroutineList[0]);
                }

                // Both heads are dropped together so the lists stay aligned and the next round
                // targets the next figure.
                _copperManAnimList.RemoveAt(0);
                _coroutineList.RemoveAt(0);

                AddTimeOut(delegate()
                {
                    // The round advances 0.5 s after the hit. On the last round the camera moves
                    // and rotates to the end point over 1 s before handing over.
                    if (RoundCount == ++_currentRoundCount)
                    {
                        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(delegate()
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 0.5f);
            });
        }
    }
}
