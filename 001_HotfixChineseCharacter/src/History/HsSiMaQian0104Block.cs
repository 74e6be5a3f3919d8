/*
 * Makes a round of picking objects into a bag. _itemList starts with every child of the container;
 * each InitItems reorders it and takes the first four, and each widget sits on screen over its
 * object. A right answer flies the object along a curved three-point path into the bag slot,
 * scales it to the slot and parents it to the bag. It is also removed from _itemList. After the
 * last round, every object still left is hidden with a disappear effect. The bag then moves to the
 * show point and shakes before base.OnAnswerRight runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0104Block : HsGameBaseBlock
    {
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.8f;

        public const string NAME = nameof(HsSiMaQian0104Block);
        private Camera _targetCamera;

        private Transform _downTran;

        private Animator _bagAnim;
        private Transform _bagShowTran;
        private Transform _itemAll;
        private GameObject _dispearEffect;

        private List<Transform> _currentItems = new List<Transform>();
        /// <summary>
        /// This buffer is shared. GetPath overwrites it and returns the same array, and
        /// OnAnswerRight passes _paths to DOPath directly.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];


        private List<Transform> _itemList = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            // The proxy is told not to load a stay item effect for this block.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var controller =
                await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",
                    Token);
            // The block can be destroyed while the controller loads, so nothing is assigned then.
            if (Destroyed)
            {
                return;
            }

            if (controller != null)
            {
                var overrideController = new AnimatorOverrideController(controller.Result);
                _bagAnim.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();
            // After OutOfOrder, the first four entries become this round's targets; _itemList
            // needs at least four entries, and Items.Length must not exceed four.
            _itemList.OutOfOrder();
            for (var i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }

            for (var i = 0; i < Items.Length; i++)
            {
                // The cast holds because AddItemWidget creates HsSiMaQian0104ItemWidget for every
                // slot.
                Items[i].transform.position = OnSetPos(_currentItems[i].position, _targetCamera);
                ((HsSiMaQian0104ItemWidget) Items[i]).SetItem(_currentItems[i]);
            }

            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The bag opens when a right answer is confirmed, before the object starts flying in
            // OnAnswerRight.
            _bagAnim.SetTrigger("Open");
            //播放打开背包音效
            PlayOpenBagSound();
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The middle point lies 75% of the way from start to end, raised 2 along the slot's up
            // and 0.8 along its forward. For start (0,0,0) and end (4,0,0), mPos is (3,0,0) before
            // that lift.
            var mPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = mPos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSiMaQian0104ItemWidget>(tran);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsSiMaQian0104ItemWidget) itemBase;
            item.SpecialHide();
            _currentRoundCount++;
            // Removing the answered object leaves only unpicked ones in _itemList, which the last
            // round hides.
            _itemList.Remove(item.ZongziTran);
            // "Put" fires at 0.8s, while the 1.2s flight is still running.
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                //播放放入背包音效
                PlayPutBagSound();
            }, 0.8f);
            GetPath(item.ZongziTran.position, _downTran.position);
            // With a 0.5s delay and 0.7s duration, the scale ends at 1.2s, together with the path.
            item.ZongziTran.DOScale(_downTran.lossyScale, 0.7f).SetDelay(0.5f)
                .SetLink(item.ZongziTran.gameObject);
            item.ZongziTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetLink(item.ZongziTran.gameObject).OnStart(() =>
            {
                // At the start of the flight, the object and all its children move to the Default
                // layer.
                item.ZongziTran.gameObject.SetLayer(LayerMask.NameToLayer("Default"), true);
            }).OnComplete(() =>
            {
                // Parenting to the bag makes the object follow the bag's move and rotate tweens
                // below.
                item.ZongziTran.SetParent(_bagAnim.transform);
                if (_currentRoundCount == RoundCount)
                {
                    AddTimeOut(() =>
                    {
                        for (var i = 0; i < _itemList.Count; i++)
                        {
                            // The last leftover uses the original effect object, and each other
                            // leftover gets its own copy under the same parent. An empty list
                            // plays no effect.
                            if (i == _itemList.Count - 1)
                            {
                                _dispearEffect.transform.position = _itemList[i].transform.position;
                                App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var effect =
                                    GameObject.Instantiate(_dispearEffect, _itemList[i].transform.position,
                                        Quaternion.identity, _dispearEffect.transform.parent);
                                App.Main.EffectManager.PlayHolders(effect.name, effect);
                            }

                            _itemList[i].gameObject.SetActive(false);
                        }

                        _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                        // Scale, rotate and move all take 1s; "Shake" and the round end wait for
                        // the move to complete.
                        _bagAnim.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnim.gameObject)
                            .OnComplete(() =>
                            {
                                _bagAnim.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            });
                    }, 1.6f);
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
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/包内粽子位置");
            _bagAnim = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("Camera/CameraEndPoint");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _itemAll = FindObjectInGame<Transform>("粽子");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));
            }
        }
    }
}
