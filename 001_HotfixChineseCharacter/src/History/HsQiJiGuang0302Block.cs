/*
 * Runs a round in which four straws from the scene are paired with item widgets placed above them,
 * and a correct answer flies the chosen straw along a curve into a backpack parented under the
 * camera. FindGameObject collects every straw. InitItems takes four of them and positions each
 * widget over its straw. OnAnswerRight removes the answered straw from _straws, so after the final
 * round only the unanswered straws get the disappear effect. The bag's animator controller is
 * loaded asynchronously and driven by the Open, Put and Shake triggers, and base OnAnswerRight
 * runs only after the straw's tween finishes.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsQiJiGuang0302Block";
        /// <summary>
        /// Fraction of the way from start to end where the middle path point sits; 0.75 with start
        /// (0,0,0) and end (4,0,0) gives (3,0,0) before the offsets are added.
        /// </summary>
        private readonly float _scale = 0.75f;
        /// <summary>
        /// Lift added along _downTran.up, with _offestZ along _downTran.forward, so the middle path
        /// point arcs above the straight line.
        /// </summary>
        private readonly float _offestY = 1.5f;
        private readonly float _offestZ = 0.5f;
        private Camera _targetCamera;
        private GameObject _dispearEffect;
        private Transform _downTran;
        private Animator _bagAnima;
        private Transform _bagShowTran;
        private Transform _strawAll;
        /// <summary>
        /// Straws used this round; index i pairs with Items[i].
        /// </summary>
        private List<Transform> _currentStraw = new List<Transform>();
        /// <summary>
        /// Reused buffer that GetPath overwrites and returns, and that OnAnswerRight hands straight
        /// to DOPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Straws not yet answered; answered ones are removed so the end-of-game effect skips them.
        /// </summary>
        private List<Transform> _straws = new List<Transform>();
        
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _downTran = FindObjectInGame<Transform>("Camera/背包/落点位置");
            _bagAnima = FindObjectInGame<Animator>("Camera/背包");
            _bagShowTran = FindObjectInGame<Transform>("Camera/sp");
            _strawAll = FindObjectInGame<Transform>("草");
            for (int i = 0; i < _strawAll.childCount; i++)
            {
                _straws.Add(_strawAll.GetChild(i));
            }
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQiJiGuang0302ItemWidget>(tran);
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }
        
        async void LoadBag()
        {
            var resBag = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block may be torn down while the controller loads, so nothing is touched after
            // that.
            if (Destroyed) return;
            if (resBag != null)
            {
                // The loaded controller is wrapped in an override controller before being assigned
                // to the bag.
                AnimatorOverrideController anim = new AnimatorOverrideController(resBag.Result);
                _bagAnima.runtimeAnimatorController = anim;
            }
        }
        
        protected override void InitItems(List<string> words)
        {
            _currentStraw.Clear();
            _straws.OutOfOrder();
            // Takes the first four entries, so _straws must hold at least four and Items.Length
            // must not exceed four, or the indexing below fails.
            for (var i = 0; i < 4; i++)
            {
                _currentStraw.Add(_straws[i]);
            }
            for (var i = 0; i < Items.Length; i++)
            {
  
                // The straw's world position is mapped through OnSetPos with the scene camera to
                // place the widget.
                var pos = OnSetPos(_currentStraw[i].position, _targetCamera);
                // Raises the widget 50 units scaled by the UI root's x scale, so the gap follows
                // UI scaling.
                pos.y += 50f * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = pos;
                (Items[i] as HsQiJiGuang0302ItemWidget).SetItem(_currentStraw[i]);
            }
            
            // Base initialisation runs after the widgets are positioned and paired with their
            // straws.
            base.InitItems(words);
            
            
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnima.SetTrigger("Open");
            
            PlayOpenBagSound();
        }
               
        Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            // The middle point is the 75% point plus the up and forward offsets; the path array is
            // filled in place.
            var center = (endPos - starPos) * _scale +starPos;
            _paths[0] = starPos;
            _paths[1] = center + _downTran.up*_offestY+_downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsQiJiGuang0302ItemWidget;
            item.SpecialHide();
            
            // The count is raised before the tween, so the completion callback compares the
            // updated value with RoundCount.
            _currentRoundCount++;
            _straws.Remove(item.StrawTran);
            // The Put trigger fires at 0.8 s, before the 1.2 s flight ends.
            AddTimeOut(() =>
            {
                _bagAnima.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            GetPath(item.StrawTran.position, _downTran.position);
            // The shrink starts at 0.5 s and lasts 0.7 s, so it ends at 1.2 s together with the
            // path.
            item.StrawTran.DOScale(0f, 0.7f).SetDelay(0.5f).SetLink(item.StrawTran.gameObject);
            // A CatmullRom curve through start, raised middle and drop point, with path resolution
            // 10.
            item.StrawTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetLink(item.StrawTran.gameObject).OnStart(() =>
            {
                item.StrawTran.gameObject.SetLayer(0);
            }).OnComplete(delegate()
                {
                    // Parenting the straw to the bag makes it follow the bag's later move to the
                    // display pose.
                    item.StrawTran.SetParent(_bagAnima.transform);
                    if (_currentRoundCount == RoundCount)
                    {
                        // Every remaining straw shrinks with an effect; the last one reuses the
                        // template effect object, and the others get copies under the same parent.
                        for (int i = 0; i < _straws.Count; i++)
                        {
                            if (i == _straws.Count-1)
                            {
                                _dispearEffect.transform.position = _straws[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name,_dispearEffect);
                            }
                            else
                            {
                                var effect = GameObject.Instantiate(_dispearEffect, _straws[i].transform.position,
                                    Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(effect.name,effect);
                            }
                            _straws[i].DOScale(0f, 0.3f).SetLink(_straws[i].gameObject);
                        }

                        // After 0.8 s, the bag tweens its scale, rotation and position to
                        // _bagShowTran over one second.
                        AddTimeOut(() =>
                        {
                            
                            _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                        
                            _bagAnima.transform.DOMove(_bagShowTran.position,1).SetLink(_bagAnima.gameObject).OnComplete(() =>
                            {
                                _bagAnima.SetTrigger("Shake");
                                
                                // On the final round, the base answer handling waits until the bag
                                // has reached its display pose.
                                base.OnAnswerRight(item);
                            });
                        }, 0.8f);
                
                        // Returning here keeps base.OnAnswerRight from running a second time.
                        return;
                    }

                    base.OnAnswerRight(item);
                }
                );
        }
    }
}
