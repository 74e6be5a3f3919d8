/*
 * Runs a round-based game where each answer item is paired with a food object in the 3D scene, and
 * a correct pick flies that food into a backpack held under the camera. FindGameObject collects
 * the camera, the backpack animator with its EndPoint, the disappear effect and every child of the
 * food parent, and InitGameData then loads the backpack controller asynchronously. Each InitItems
 * call reorders the whole food pool, takes its first four and lays the item widgets over them.
 * OnAnswerRight sends the chosen food along the three-point path that GetPath writes into _paths.
 * After the final round it plays a closing backpack sequence before handing control back to the
 * base class.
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

namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0205Block : HsGameBaseBlock
    {
        #region --  属性 --
        
        public const string NAME = "HsKuaFu0205Block";
        
        #endregion


        #region --  其他成员 --
        
        private Camera _scenecamera;
        private Animator _packageAnim;
        private Transform _endPoint;
        private Transform _foodAll;
        private GameObject _dispearEffect;

        /// <summary>
        /// Fraction of the start-to-end distance where GetPath puts its raised middle point;
        /// _offestY and _offestZ then lift that point along EndPoint's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;

        private List<Transform> _currentFoodLists = new List<Transform>();
        /// <summary>
        /// Every GetPath call reuses this array and overwrites the previous path; it holds the
        /// start, raised middle and end points.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Every candidate food in scene order; answered foods are removed from it, so at the end
        /// it holds only the foods that were never collected.
        /// </summary>
        private List<Transform> _foodAllLists = new List<Transform>();

        #endregion

        #region  重写方法

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

       
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _scenecamera = this.FindObjectInGame<Camera>("Camera");
            _packageAnim = this.FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _endPoint = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _foodAll = this.FindObjectInGame<Transform>("食物");
            for (int i = 0; i < _foodAll.childCount; i++)
            {
                _foodAllLists.Add(_foodAll.GetChild(i));
            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsKuaFu0205ItemWidget>(tran);
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        async void LoadBag()
        {
           // The load is awaited with the block's Token; the Destroyed check below keeps a block
           // torn down during loading from touching its animator.
           var bagController = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
           if (Destroyed)
           {
               return;
           }
           if (bagController != null)
           {
               // Wraps the loaded Result in an override controller for the backpack animator; a
               // null load result leaves the animator unchanged.
               AnimatorOverrideController overrideController = new AnimatorOverrideController(bagController.Result);
               _packageAnim.runtimeAnimatorController = overrideController;
           }
        }

        protected override void InitItems(List<string> words)
        {
            _currentFoodLists.Clear();
            // The pool is reordered every round and the four shown foods come from its front, so
            // it needs at least four foods left.
            _foodAllLists.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentFoodLists.Add(_foodAllLists[i]);
            }
           for (int i = 0; i < Items.Length; i++)
           {
               // Item i sits over food i: OnSetPos projects the food's world position through the
               // scene camera, and SetItem binds the food so a later answer can animate it.
               Items[i].transform.position = OnSetPos(_currentFoodLists[i].position, _scenecamera);
               (Items[i] as HsKuaFu0205ItemWidget).SetItem(_currentFoodLists[i]);
           }
           base.InitItems(words);
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _packageAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }
        
        /// <summary>
        /// Example: start (0,0,0) and end (4,0,0) give scatter (3,0,0); if EndPoint's up is world y
        /// and its forward is world z, the middle point is (3,2,0.5), so the food arcs up before it
        /// drops to EndPoint.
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
       
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsKuaFu0205ItemWidget)itemBase;
            // The count goes up before the tweens start, so the completion callback below compares
            // the updated count.
            _currentRoundCount++;
            //背包动画
            AddTimeOut(() =>
            {
                // Fires 0.8 s after the answer, while the food is still on its 1.2 s path, so the
                // backpack plays Put before the food arrives.
                _packageAnim.SetTrigger("Put");
                PlayPutBagSound();
            },0.8f);

            PlayPutBagSound();
            // Moves the food to layer 0 before it flies, with true as SetLayer's second argument.
            item.Food.gameObject.SetLayer(0, true);
            GetPath(item.Food.position, _endPoint.position);
            item.Food.GetChild(0).GetChild(0).gameObject.SetActive(false);
            // Shrinking starts at 0.5 s and runs 0.7 s, so it ends at 1.2 s together with the path
            // and the food is gone on arrival; SetLink ties both tweens to the food's GameObject.
            item.Food.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.Food.gameObject);
            item.Food.DOPath(_paths, 1.2f).SetDelay(0).SetLink(item.Food.gameObject).
                OnComplete(() =>
                {
                    _currentFoodLists.Clear();
                    _currentFoodLists.Clear();
                    // Removing the answered food here keeps it out of the end-of-game loop below.
                    _foodAllLists.Remove(item.Food);
                    if (_currentRoundCount >= RoundCount)
                    {
                        for (int i = 0; i < _foodAllLists.Count; i++)
                        {
                            // The last leftover food gets the scene's own effect object moved to
                            // its position, and every other leftover gets a clone under the same
                            // parent, so each leftover food gets one effect.
                            if (i == _foodAllLists.Count - 1)
                            {
                                _dispearEffect.transform.position = _foodAllLists[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var effect = UnityEngine.Object.Instantiate(_dispearEffect, _foodAllLists[i].transform.position,
                                    Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(effect.name, effect);
                            }
                            // Zero scale hides the leftover food without deactivating it.
                            _foodAllLists[i].transform.localScale = Vector3.zero;
                        }
                        // The three backpack tweens share a 1 s delay and a 1 s duration, so they
                        // run together from 1 s to 2 s after the last food lands.
                        _packageAnim.transform.DOLocalRotate(new Vector3(0, 225, 0), 1.0f).SetLink(_packageAnim.gameObject).SetDelay(1);
                        _packageAnim.transform.DOScale(6, 1.0f).SetLink(_packageAnim.gameObject).SetDelay(1);
                        _packageAnim.transform.DOMove(new Vector3(-0.44f, 0.7f, -7.11f), 1.0f).SetLink(_packageAnim.gameObject).SetDelay(1).OnComplete(
                            () =>
                            {
                                _packageAnim.SetTrigger("Shake");
                                // The base handler waits until the backpack finishes moving, so
                                // the game only advances after the closing animation.
                                base.OnAnswerRight(item);
                            });
                       
                    }
                    else
                    {
                        // Rounds before the last continue as soon as the food lands.
                        base.OnAnswerRight(item);
                    }
                });
        }
        #endregion
    }
}
