/*
 * Runs a round where picked herbs fly into a bag. Herbs come from the scene, four are bound to the
 * item widgets each round, and each widget sits over its herb. A right answer shakes the herb,
 * then sends it along a curved three-point path into the bag's drop point while it shrinks, and
 * the bag plays its Put trigger. After the last round, the unpicked herbs vanish with effects and
 * the bag moves to a show point before the base answer handling runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0203Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsJingKe0203Block);
        private Camera _targetCamera;
        private Transform _downTran;
        private Animator _bagAnima;
        private Transform _bagShowTran;
        /// <summary>
        /// _scale, _offestY and _offestZ shape the curve from GetPath: where the middle point sits
        /// on the straight line, and how far it is lifted.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2;
        private readonly float _offestZ = 0.5f;
        private List<Transform> _currentItems = new List<Transform>();
        private Vector3[] _paths = new Vector3[3];
        private Transform _itemAll;
        /// <summary>
        /// Holds every child of the herb root. Answered herbs are removed, so at the end it holds
        /// only herbs that were never picked.
        /// </summary>
        private List<Transform> _itemList = new List<Transform>();
        private GameObject _dispearEffect;
        
        
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点");
            _bagAnima = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("Camera/BagShow");
            _itemAll = FindObjectInGame<Transform>("草药");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));
            }

            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// InitGameData does not await this load. The Destroyed check keeps it from touching the
        /// bag if the block was torn down during the load. The override controller lets the Open,
        /// Put and Shake triggers drive the bag.
        /// </summary>
        private async void LoadBag()
        {
            var animator = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
            {
                return;
            }
            if(animator!=null)
            {
                AnimatorOverrideController controller = new AnimatorOverrideController(animator.Result);
                _bagAnima.runtimeAnimatorController = controller;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();
            // The first four entries of _itemList after OutOfOrder become this round's herbs, and
            // widget i is bound to herb i.
            _itemList.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                Vector3 posC = OnSetPos(_currentItems[i].position, _targetCamera);
                // Lifts the widget 50 units, scaled by the UI root's x scale, above the herb's
                // mapped position.
                posC.y += 50 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = posC;
                ((HsJingKe0203ItemWidget)Items[i]).SetItem(_currentItems[i]);
            }

            base.InitItems(words);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] =  this.AddWidget<HsJingKe0203ItemWidget>(tran);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsJingKe0203ItemWidget item = (HsJingKe0203ItemWidget)itemBase;
            itemBase.SpecialHide();
            _currentRoundCount++;
            // Removing the herb here leaves only the unpicked herbs for the final vanish effect.
            _itemList.Remove(item.MedicineTransform);
            // Put fires at 1.3 s. The herb's flight starts after the 0.1 s delay and 0.3 s shake,
            // and lasts 1.2 s, so it runs from 0.4 s to 1.6 s.
            AddTimeOut(() =>
            {
                _bagAnima.SetTrigger("Put");
                PlayPutBagSound();
            },1.3f);
            item.MedicineTransform.DOShakePosition(0.3f, new Vector3(0.2f, 0.2f), 12, 90, false, true)
                .SetDelay(0.1f).SetLink(item.MedicineTransform.gameObject)
                .OnComplete(() =>
                {
                    // _paths must be filled before DOPath reads it, and the path starts where the
                    // shake left the herb.
                    GetPath(item.MedicineTransform.position, _downTran.position);
                    item.MedicineTransform.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.MedicineTransform.gameObject);
                    item.MedicineTransform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.MedicineTransform.gameObject).OnStart(()=>
                        {
                            item.MedicineTransform.gameObject.SetLayer(0);
                        })
                        .OnComplete(() =>
                        {
                            // Only the last round waits for the cleanup below; earlier rounds go
                            // straight to the base handler.
                            if (_currentRoundCount == RoundCount)
                            {
                                AddTimeOut(() =>
                                {
                                    for (int i = 0; i < _itemList.Count; i++)
                                    {
                                        // The scene's effect object is reused for the last
                                        // leftover herb, and copies under the same parent serve
                                        // the others, so each herb gets one effect.
                                        if (i == _itemList.Count - 1)
                                        {
                                            _dispearEffect.transform.position = _itemList[i].transform.position;
                                            App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                        }
                                        else
                                        {
                                           GameObject go =  GameObject.Instantiate(_dispearEffect,
                                                _itemList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                           App.Main.EffectManager.PlayHolders(go.name, go);
                                        }
                                        _itemList[i].gameObject.SetActive(false);
                                    }
                                    // The bag takes the show point's world scale, rotation and
                                    // position.
                                    _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnima.gameObject);
                                    _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                                    _bagAnima.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnima.gameObject).OnComplete(() =>
                                    {
                                        _bagAnima.SetTrigger("Shake");
                                        // The base handling runs only after the bag reaches the
                                        // show point.
                                        base.OnAnswerRight(item);
                                    });
                                },1.6f);
                            }
                            else
                            {

                                base.OnAnswerRight(item);
                            }
                        });
                });
        }

        /// <summary>
        /// Places the middle point 0.75 of the way from start to end, raised 2 along the drop
        /// point's up and 0.5 along its forward. With start (0,0,0), end (4,0,0) and an unrotated
        /// drop point, the middle is (3,2,0.5). It overwrites and returns the shared _paths.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
