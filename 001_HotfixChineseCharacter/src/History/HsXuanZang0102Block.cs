/*
 * Runs a round-based scene in which each correct answer sends its matching 3D item along a curved
 * path into a bag. FindGameObject collects the scene items, the effect, the bag animator and the
 * target points. InitItems takes four of those items and places one answer widget above each one
 * on screen. A right answer hides the widget, removes its item from _itemList and flies the item
 * toward _endPoint. The round is counted in OnAnswerRightRun, only when that flight ends. On the
 * final round every item still in _itemList vanishes, and the bag moves to _showPoint before the
 * base class receives the answer.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using XPI;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuanZang0102Block : HsGameBaseBlock
    {
        public new const string NAME = "HsXuanZang0102Block";

        /// <summary>
        /// _scale, _offestY and _offestZ shape the curve that GetPath builds: how far along the
        /// straight line the middle point sits, and how far it is lifted along _endPoint's up and
        /// forward axes.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2;
        private readonly float _offestZ = 0.5f;

        private List<Transform> _currentItems = new List<Transform>();
        /// <summary>
        /// This three-point buffer is shared. GetPath rewrites it on every call, and OnAnswerRight
        /// passes it to DOPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        
        /// <summary>
        /// Holds every child of the item parent. Answered items are removed, so on the final round
        /// it holds only the items that were never answered.
        /// </summary>
        private List<Transform> _itemList = new List<Transform>();
        
        private Camera _sceneCamera;
        private GameObject _dispearEffect;
        private Transform _showPoint;
        private Transform _endPoint;
        private Animator _anim;

        private Transform _itemAll;

        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXuanZang0102ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            
            LoadBag();
        }

        private async void LoadBag()
        {
            // Because this method is async void, the caller does not wait for it, and the bag
            // animator keeps whatever controller it had until the load completes.
            var bagControllerRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",Token);
            // Stops here if the block was destroyed during the await, so _anim is never touched
            // afterwards.
            if (Destroyed) return;
            if (bagControllerRes != null)
            {
                // The loaded controller is wrapped in an override controller. If the load returns
                // null, the animator keeps its current controller.
                AnimatorOverrideController toggleAnimatorOverider = new AnimatorOverrideController(bagControllerRes.Result);
                _anim.runtimeAnimatorController = toggleAnimatorOverider;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();
            
            // The first four entries after OutOfOrder become this round's items, so _itemList must
            // hold at least four.
            _itemList.OutOfOrder();

            for (int i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }
            
            // Widget i is paired with _currentItems[i], so Items must not have more than four
            // entries.
            for (int i = 0; i < Items.Length; i++)
            {
                Vector3 pos = OnSetPos(_currentItems[i].position, _sceneCamera);
                // Raises the widget 100 units above the item's projected point, scaled by the UI
                // root's x scale. With a root scale of 0.01, y goes up by 1.
                pos.y += 100 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = pos;
                ((HsXuanZang0102ItemWidget)Items[i]).SetItem(_currentItems[i]);
            }
            
            base.InitItems(words);
        }

        /// <summary>
        /// This is the second half of a right answer, reached when the item's path tween completes.
        /// The round counter rises here, not when the answer is chosen.
        /// </summary>
        private void OnAnswerRightRun(HsXuanZang0102ItemWidget item)
        {
            _currentRoundCount++;
                item.Vagetable.gameObject.SetActive(false);
                if (_currentRoundCount >= RoundCount)
                {
                    // On the final round each leftover item gets a disappear effect and is scaled
                    // to zero. The last entry reuses _dispearEffect itself; the others get clones
                    // under its parent.
                    for (int i = 0; i < _itemList.Count; i++)
                    {
                        if (i == _itemList.Count -1)
                        {
                            _dispearEffect.transform.position = _itemList[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name,_dispearEffect);
                            _itemList[i].transform.localScale = Vector3.zero;
                            continue;
                        }
                        var obj = GameObject.Instantiate(_dispearEffect,_itemList[i].transform.position, Quaternion.identity,_dispearEffect.transform.parent);
                        EffectManager.PlayHolders(obj.name,obj);
                        _itemList[i].transform.localScale = Vector3.zero;
                    }
                    // After 0.8 s the bag moves, rotates and scales to _showPoint over 1 s, then
                    // shakes, and 0.8 s later the base class receives the answer. The call goes to
                    // base.OnAnswerRight so that this override does not run again.
                    AddTimeOut(() =>
                    {
                        _anim.transform.DOScale(_showPoint.localScale, 1).SetLink(_anim.gameObject);
                        _anim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_anim.gameObject);
                        _anim.transform.DOMove(_showPoint.position, 1).SetLink(_anim.gameObject).OnComplete(() =>
                        {
                            _anim.SetTrigger("Shake");
                            AddTimeOut(() =>
                            {
                                base.OnAnswerRight(item);
                            }, 0.8f);
                        });
                    },0.8f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        /// <summary>
        /// Worked example: start (0,0,0), end (4,0,0), _endPoint up (0,1,0) and forward (0,0,1)
        /// give a middle point of (3,0,0)+(0,2,0)+(0,0,0.5) = (3,2,0.5). The item therefore arcs up
        /// before dropping into the bag.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var middlePos = (endPos - starPos) * _scale + starPos;
            
            _paths[0] = starPos;
            _paths[1] = middlePos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            
            return _paths;
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsXuanZang0102ItemWidget item = (HsXuanZang0102ItemWidget)itemBase;
            itemBase.SpecialHide();
            
            // Removing the item here keeps it out of the final-round disappear sweep.
            _itemList.Remove(item.Vagetable);
            
            // Timing: the bag's Put trigger fires at 0.8 s, the item shrinks between 0.4 s and 1.2
            // s, and the 1.2 s path ends by calling OnAnswerRightRun.
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            },0.8f);
            
            item.Vagetable.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.Vagetable.gameObject);
            GetPath(item.Vagetable.transform.position,_endPoint.position);
            item.Vagetable.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(item.Vagetable.gameObject).OnStart(() =>
            {
                item.Vagetable.gameObject.SetLayer(0);
            }).OnComplete(()=> OnAnswerRightRun(item));
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (1)");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (3)/EndPoint");
            _itemAll = FindObjectInGame<Transform>("白菜");
            // Children are appended in hierarchy order, and the list is never cleared first.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));
            }
            _anim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (3)");
        }
    }
}
