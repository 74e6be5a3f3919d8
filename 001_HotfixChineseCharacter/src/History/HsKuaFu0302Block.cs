/*
 * Runs a backpack game round where each answer item is paired with a stone in the 3D scene, and a
 * correct answer sends that stone along a curved path into a backpack under the camera. Setup
 * collects the camera, the backpack animator with its EndPoint, the disappear effect and every
 * child of the stone parent, then loads the backpack controller asynchronously. Every round
 * InitItems reorders the stone pool, shows its first four and lays the item widgets over them. A
 * correct answer takes the stone out of the pool at once and flies it to EndPoint. When the count
 * equals RoundCount, it plays effects on the unused stones and a final backpack move before the
 * base class continues.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using App.Main;
using XPI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.Serialization;

using TMPro;
using DG.Tweening;

//背包迷宫-五期 矿石
namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0302Block : HsGameBaseBlock
    {
        #region --  属性 --
        
        public const string NAME = "HsKuaFu0302Block";
        
        #endregion

        #region --  其他成员 --
        
        private Camera _sceneCamera;
        private Transform _itemAll;
        private GameObject _dispearEffect;
        private Animator _anim;
        private Transform _endPoint;

        /// <summary>
        /// Used by GetPath: the middle path point lies 75% of the way to EndPoint, lifted 2.2 along
        /// EndPoint's up and pushed 2.3 along its forward.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2.2f;
        private readonly float _offestZ = 2.3f;
        /// <summary>
        /// Shared buffer that each GetPath call overwrites and that is handed to DOPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        private List<Transform> _currentShowItemLists = new List<Transform>();
        /// <summary>
        /// Pool of every stone; OnAnswerRight removes answered stones right away, so at the end it
        /// holds only stones that were never collected.
        /// </summary>
        private List<Transform> _itemAllLists = new List<Transform>();
        
        #endregion

        #region  重写方法

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _anim = this.FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _endPoint = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _itemAll = this.FindObjectInGame<Transform>("石头");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemAllLists.Add(_itemAll.GetChild(i));
            }
        }
        
        async void LoadBag()
        {
            // The Destroyed check after this await keeps a block destroyed during loading from
            // assigning to its animator.
            var bagController = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
            {
                return;
            }
            if (bagController != null)
            {
                // A null load result leaves the animator's controller unchanged.
                var overrideController = new AnimatorOverrideController(bagController.Result);
                _anim.runtimeAnimatorController = overrideController;
            }
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsKuaFu0302ItemWidget>(tran);
        }

        protected override void InitItems(List<string> words)
        {
            _currentShowItemLists.Clear();
            // The first four stones after reordering are the ones shown, so the pool needs at
            // least four stones.
            _itemAllLists.OutOfOrder();
            for (var i = 0; i < 4; i++)
            {
                _currentShowItemLists.Add(_itemAllLists[i]);
            }
            for (var i = 0; i < Items.Length; i++)
            {
                // Widget i is placed over stone i by projecting the stone's world position through
                // the scene camera, and is then bound to that stone.
                Items[i].transform.position = OnSetPos(_currentShowItemLists[i].position, _sceneCamera);
                (Items[i] as HsKuaFu0302ItemWidget).SetItem(_currentShowItemLists[i]);
            }
            
            base.InitItems(words);
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsKuaFu0302ItemWidget)itemBase;
            // The widget is hidden and the count and pool are updated before any tween starts.
            item.SpecialHide();
            _currentRoundCount++;
            _itemAllLists.Remove(item.Stone);
            // After 0.8 s, while the stone is still on its 1.2 s path, the backpack plays Put with
            // its sound.
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            item.Stone.gameObject.SetLayer(0, true);
            GetPath(item.Stone.position, _endPoint.position);
            // Shrinking runs from 0.5 s to 1.2 s, matching the end of the path, so the stone
            // vanishes as it reaches EndPoint.
            item.Stone.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.Stone.gameObject);
            item.Stone.DOPath(_paths, 1.2f).SetLink(item.Stone.gameObject).
                OnComplete(() =>
                {
                    // Only the answer that makes the count exactly RoundCount starts the ending;
                    // every other answer goes straight to the base handler.
                    if (_currentRoundCount == RoundCount)
                    {
                        for (int i = 0; i < _itemAllLists.Count; i++)
                        {
                            // The original effect object moves to the last leftover stone, and
                            // every other leftover gets a clone under the same parent.
                            if (i == _itemAllLists.Count- 1)
                            {
                                _dispearEffect.transform.position = _itemAllLists[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var effect = UnityEngine.Object.Instantiate(_dispearEffect, _itemAllLists[i].transform.position,
                                    Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(effect.name, effect);
                            }
                            _itemAllLists[i].transform.localScale = Vector3.zero;
                        }

                        // Rotate, scale to 5.5 and move each wait 1 s and last 1 s, so the
                        // backpack settles 2 s after the last stone lands.
                        _anim.transform.DOLocalRotate(new Vector3(0, 225, 0), 1.0f).SetLink(_anim.gameObject)
                            .SetDelay(1);
                        _anim.transform.DOScale(5.5f, 1.0f).SetLink(_anim.gameObject).SetDelay(1);
                        _anim.transform.DOMove(new Vector3(-11.58f, 1.28f, 2.53f), 1.0f).SetLink(_anim.gameObject)
                            .SetDelay(1).OnComplete(
                                () =>
                                {
                                    _anim.SetTrigger("Shake");
                                    // Progress waits until the backpack has arrived and its Shake
                                    // trigger is set.
                                    base.OnAnswerRight(item);
                                });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            
        }
        
        /// <summary>
        /// Example: start (2,0,0) and end (6,0,0) give scatter (5,0,0); with EndPoint aligned to
        /// the world axes, the middle point is (5,2.2,2.3).
        /// </summary>
        Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            // 计算散开位置点, 以 提示的食物的位置为起点，作为参考，进行角度偏移的计算
            Vector3 scatterPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = scatterPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
        #endregion
    }
}
