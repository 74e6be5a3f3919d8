/*
 * Runs the bag-packing round. Each round, InitItems calls OutOfOrder on _itemList, takes its first
 * four tools, and anchors each option widget over one of them via OnSetPos. A right answer flies
 * that tool along a curved path into the bag's drop point and triggers the bag's "Put" animation.
 * When _currentRoundCount reaches RoundCount, the remaining tools vanish with effects and the bag
 * moves to BagShow before the base handling runs. The bag's animator controller is loaded
 * asynchronously in InitGameData.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBing0103Block";

        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2.5f;
        private readonly float _offestZ = -0.5f;

        private Camera _targetCamera;
        private Transform _downTran;
        private Animator _bagAnim;
        private Transform _bagShowTran;

        private List<Transform> _currentItems = new List<Transform>();
        /// <summary>
        /// GetPath overwrites this shared buffer on every call, and OnAnswerRight passes it to
        /// DOPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        private Transform _itemAll;
        private List<Transform> _itemList = new List<Transform>();

        private GameObject _dispearEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiBing0103ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            IRes<RuntimeAnimatorController> prefab = await AppCore.Res.LoadAsync<RuntimeAnimatorController>($"historystory.seg/animator/背包.controller", Token);
            // Stops if the block was destroyed while the controller was loading.
            if (Destroyed) return;
            if (prefab != null)
            {
                AnimatorOverrideController overr = new AnimatorOverrideController(prefab.Result);
                _bagAnim.runtimeAnimatorController = overr;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();
            _itemList.OutOfOrder();
            // _itemList needs at least four tools, and Items.Length must not exceed four, because
            // the loop below indexes _currentItems.
            for (int i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                var tran = _currentItems[i];
                var pos = tran.position;
                // Tools whose first child name contains this marker are raised 0.3 world units
                // before being projected, so the option sits higher over them.
                if (tran.GetChild(0).name.Contains("新汉字-李冰关卡-风水堪舆"))
                {
                    pos.y += 0.3f;
                }
                Items[i].transform.position = OnSetPos(pos, _targetCamera);
                ((HsLiBing0103ItemWidget)Items[i]).SetItem(_currentItems[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The control point sits 75% of the way to the target, lifted 2.5 along the drop
            // point's up axis and moved back 0.5 along its forward axis. With axes aligned to the
            // world, (0,0,0) to (4,0,0) gives (3,2.5,-0.5).
            var centerPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = centerPos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos; ;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsLiBing0103ItemWidget item = (HsLiBing0103ItemWidget)itemBase;
            item.SpecialHide();
            // Removing the tool here keeps it out of the leftover tools hidden at the end of the
            // game.
            _itemList.Remove(item.ToolTran);
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            // The count goes up immediately, but it is only compared to RoundCount when the flight
            // completes.
            _currentRoundCount++;
            GetPath(item.ToolTran.position, _downTran.position);
            item.ToolTran.DOScale(_downTran.lossyScale, 0.7f).SetDelay(0.5f).SetLink(item.ToolTran.gameObject);
            item.ToolTran.DORotate(_downTran.eulerAngles, 0.7f).SetDelay(0.5f).SetLink(item.ToolTran.gameObject);
            // The tool flies for 1.2 s through the three points, while scale and rotation catch up
            // over 0.7 s after a 0.5 s delay. The tool switches to layer 0 when it starts moving.
            item.ToolTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.ToolTran.gameObject).OnStart(() =>
            {
                item.ToolTran.gameObject.SetLayer(0, true);
            }).OnComplete(delegate ()
            {
                item.ToolTran.SetParent(_bagAnim.transform);
                // Only the answer that reaches RoundCount runs the ending; earlier answers go
                // straight to the base handling.
                if (_currentRoundCount == RoundCount)
                {
                    AddTimeOut(delegate ()
                    {
                        for (int i = 0; i < _itemList.Count; i++)
                        {
                            // The last leftover tool reuses the scene effect, while the others get
                            // clones under the same parent, so each one gets its own effect.
                            if (i == _itemList.Count - 1)
                            {
                                _dispearEffect.transform.position = _itemList[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                GameObject effect = GameObject.Instantiate(_dispearEffect, _itemList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(effect.name, effect);
                            }
                            _itemList[i].gameObject.SetActive(false);
                        }
                        // The bag takes BagShow's world pose over 1 s, then triggers "Shake" and
                        // hands off to the base handling.
                        _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnim.gameObject).OnComplete(() =>
                        {
                            _bagAnim.SetTrigger("Shake");
                            base.OnAnswerRight(item);
                        });
                    }, 1.6f);
                    return;
                }
                base.OnAnswerRight(item);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagAnim = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("Camera/BagShow");
            _itemAll = FindObjectInGame<Transform>("道具");
            // The tool pool is every child of "道具", in hierarchy order.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));

            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
