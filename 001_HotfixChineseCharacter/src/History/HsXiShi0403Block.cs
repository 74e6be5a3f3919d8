/*
 * Runs a round in which four objects from the weapons container are overlaid with item widgets. A
 * right answer flies the chosen object along a curved path into the bag, while the bag animator
 * plays Open and then Put. FindGameObject fills _itemAllLists before InitItems picks from it.
 * OnAnswerRight removes each answered object, so on the final round the list holds only unanswered
 * objects; these get a disappear effect before the bag moves to _showPoint.
 */
using App.Main;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsXiShi0403Block";

        protected override void InitData()
        {
          base.InitData();
          // Only the proxy's stay-item effect is turned off; the other base settings stay as they
          // are.
          _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
          Items[index] = AddWidget<HsXiShi0403ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
          base.InitGameData();
          LoadBag();
        }
        private async void LoadBag()
        {
          var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
          // The block can be torn down while the load is pending, and returning here keeps the
          // result off a destroyed scene.
          if (Destroyed)
            return;
          if (res != null)
          {
            var overrideController = new AnimatorOverrideController(res.Result);
            _bagAnim.runtimeAnimatorController = overrideController;
          }
        }

        protected override void InitItems(List<string> words)
        {
          // After OutOfOrder, the first four entries are the ones shown, so the pool needs at
          // least four objects and Items can hold at most four, or the indexing below throws.
          _currentShowItemLists.Clear();
          _itemAllLists.OutOfOrder();
          for (int i = 0; i < 4; i++)
          {
            _currentShowItemLists.Add(_itemAllLists[i]);
          }
          for (int i = 0; i < Items.Length; i++)
          {
            // Each widget is placed over its object at the screen position of the object's first
            // grandchild, and SetItem then binds the object as the widget's Weapon.
            Items[i].transform.position = OnSetPos(_currentShowItemLists[i].GetChild(0).GetChild(0).position, _sceneCamera);
            (Items[i] as HsXiShi0403ItemWidget).SetItem(_currentShowItemLists[i]);
          }
          base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
          base.PlayRightSound();
          _bagAnim.SetTrigger("Open");
          PlayOpenBagSound();
        }
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        private List<Transform> _currentShowItemLists = new List<Transform>();
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Returns the start, a control point 75 percent of the way to the end raised 2 along
        /// _endPoint.up and 0.5 along _endPoint.forward, and the end. For example, start (0,0,0)
        /// and end (4,0,0) with up +Y and forward +Z give a control point of (3,2,0.5). The shared
        /// _paths array is overwritten on each call.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
          var pos = (endPos - starPos) * _scale + starPos;
          _paths[0] = starPos;
          _paths[1] = pos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
          _paths[2] = endPos;
          return _paths;
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
          var item = itemBase as HsXiShi0403ItemWidget;
          // Removing the object leaves _itemAllLists with only unanswered objects for the
          // final-round loop.
          itemBase.SpecialHide();
          _itemAllLists.Remove(item.Weapon);
          AddTimeOut(() =>
          {
            _bagAnim.SetTrigger("Put");
            PlayPutBagSound();
          }, 0.8f);
          //设置路径
          GetPath(item.Weapon.position, _endPoint.position);
          // Shrinking starts at 0.5 s and lasts 0.7 s, so it ends together with the 1.2 s path
          // tween.
          item.Weapon.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.Weapon.gameObject);
          item.Weapon.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10)
            .SetLink(item.Weapon.gameObject)
            .OnStart(() => item.Weapon.gameObject.SetLayer(0, true))
          .OnComplete(() =>
                    {
                      _currentRoundCount++;
                      item.Weapon.gameObject.SetActive(false);
                      // On the final round, the remaining objects get a disappear effect and are
                      // scaled to zero. The bag then moves, rotates and scales to _showPoint over
                      // 1 s after a 0.5 s delay, and shakes when the move ends.
                      if (_currentRoundCount >= RoundCount)
                      {
                        for (int i = 0; i < _itemAllLists.Count; i++)
                        {
                          // The last object reuses the scene effect itself, and the others get
                          // copies under its parent, so an empty list plays no effect.
                          if (i == _itemAllLists.Count - 1)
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
                        //产宝包变形变到中间，持续1秒
                        _bagAnim.transform.DOScale(_showPoint.localScale, 1f).SetDelay(0.5f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOMove(_showPoint.position, 1f).SetDelay(0.5f)
                        .SetLink(_bagAnim.gameObject)
                          .OnComplete(() =>
                          {
                            _bagAnim.SetTrigger("Shake");
                          });
                        // Base handling waits 1.5 s, which is when the bag's 0.5 s delay plus its
                        // 1 s tween ends.
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1.5f);
                      }
                      else
                      {
                            base.OnAnswerRight(item);
                       }
                    });
        }

        protected override void FindGameObject()
        {
          base.FindGameObject();
          _sceneCamera = FindObjectInGame<Camera>("Camera");
          _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
          _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
          _itemAll = FindObjectInGame<Transform>("武器");
          // The pool takes every child of the container, in child order.
          for (int i = 0; i < _itemAll.childCount; i++)
          {
            _itemAllLists.Add(_itemAll.GetChild(i));
          }
          _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (1)");
          _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        private Camera _sceneCamera;
        private Animator _bagAnim;
        private Transform _endPoint;
        private Transform _itemAll;
        private List<Transform> _itemAllLists = new List<Transform>();
        private Transform _showPoint;
        private GameObject _dispearEffect;
    }
}
