/*
 * Runs a cloth-picking round in which each right answer flies the chosen cloth along a curved path
 * into an animated bag. FindGameObject gathers every child of the cloth root into _itemAllLists.
 * InitItems then picks four of them, pins the item widgets over them on screen and links each
 * widget to its cloth. OnAnswerRight removes the picked cloth from that list, drives the bag's Put
 * animation and the flight, and calls the base answer handling only once the flight ends. On the
 * last round the leftover cloths vanish with effects, and the bag moves to a display pose before
 * shaking.
 */
using System.Collections.Generic;
using Animancer;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaiLun0205Block";
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 1f;
        private readonly float _offestZ = 0.5f;
        private Camera _sceneCamera;
        private Transform _itemAll;
        private Transform _endPoint;
        private Animator _anima;
        private Transform _bagEndShowPoint;
        private List<Transform> _currentShowItemLists = new List<Transform>();
        private List<Transform> _itemAllLists = new List<Transform>();
        private GameObject _dispearEffect;
        /// <summary>
        /// One shared three-point buffer that GetPath overwrites on every call and the DOPath call
        /// in OnAnswerRight reads.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _itemAll = FindObjectInGame<Transform>("布");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemAllLists.Add(_itemAll.GetChild(i));
            }

            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _anima = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _bagEndShowPoint = FindObjectInGame<Transform>("Camera/BagEndShowPoint");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCaiLun0205ItemWidget>(tran) as HsCaiLun0205ItemWidget;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Nothing waits on this async void call. The Destroyed check after the await keeps a late
        /// load from touching _anima once the block is gone, and a null result leaves the
        /// animator's current controller in place.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/背包.controller", Token, ReleasePolicy.Sync);
            if (Destroyed)
            {
                return;
            }

            if (res != null)
            {
                var animatorOverrideController = new AnimatorOverrideController(res.Result);
                _anima.runtimeAnimatorController = animatorOverrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentShowItemLists.Clear();

            // Only the first four entries after OutOfOrder are shown. The loop below indexes this
            // list by Items, so it relies on Items having no more than four entries.
            _itemAllLists.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemLists.Add(_itemAllLists[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_currentShowItemLists[i].position, _sceneCamera);
                ((HsCaiLun0205ItemWidget)Items[i]).SetItem(_currentShowItemLists[i]);
            }

            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _anima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsCaiLun0205ItemWidget)itemBase;
            // Removing the cloth here means the end-of-round loop only covers cloths that were
            // never picked.
            _itemAllLists.Remove(item.TheBu);
            // Timeline from the answer: the shrink starts at 0.5 s and ends at 1.2 s, together
            // with the flight; the layer drops to 0 at 0.7 s; the bag's Put trigger and sound fire
            // at 0.8 s.
            AddTimeOut(() =>
            {
                PlayPutBagSound();
                _anima.SetTrigger("Put");
            }, 0.8f);
            // The return value is ignored. The call fills _paths, which DOPath reads below.
            GetPath(item.TheBu.position, _endPoint.position);
            item.TheBu.DOScale(0, 0.7f).SetDelay(0.5f)
                .SetLink(item.TheBu.gameObject);
            AddTimeOut(() => { item.TheBu.gameObject.SetLayer(0); }, 0.7f);
            item.TheBu.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetLink(item.TheBu.gameObject).OnComplete(() =>
                {
                    // The round is counted only when the flight finishes, so an answer still in
                    // flight doesn't count toward RoundCount yet.
                    _currentRoundCount++;
                    item.TheBu.gameObject.SetActive(false);
                    if (_currentRoundCount == RoundCount)
                    {
                        // The last leftover cloth reuses the scene's own effect object, moved onto
                        // it. Every other cloth gets a copy under the same parent. If no cloths
                        // are left, no effect plays.
                        for (int i = 0; i < _itemAllLists.Count; i++)
                        {
                            if (i == _itemAllLists.Count - 1)
                            {
                                _dispearEffect.transform.position = _itemAllLists[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var effGo = Object.Instantiate(_dispearEffect, _itemAllLists[i].transform.position,
                                    Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(effGo.name, effGo);
                            }

                            _itemAllLists[i].localScale = Vector3.zero;
                        }

                        // All three bag tweens share a 1 s delay and a 1 s duration, so the bag
                        // turns, resizes and moves to _bagEndShowPoint together. The Shake trigger
                        // and the base handling wait for the move to complete.
                        _anima.transform.DORotate(_bagEndShowPoint.eulerAngles, 1f).SetDelay(1f)
                            .SetLink(_anima.gameObject);
                        _anima.transform.DOScale(_bagEndShowPoint.localScale, 1f).SetDelay(1)
                            .SetLink(_anima.gameObject);
                        _anima.transform.DOMove(_bagEndShowPoint.position, 1f).SetDelay(1f)
                            .SetLink(_anima.gameObject).OnComplete(() =>
                            {
                                _anima.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The midpoint sits 80% of the way from start to end and is then lifted along
            // _endPoint's up and forward axes. Example: start (0,0,0), end (10,0,0), up (0,1,0),
            // forward (0,0,1) give midway (8,0,0) and _paths[1] = (8,1,0.5).
            Vector3 midwayPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = midwayPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
