/*
 * Runs a round-based game in which four wooden stakes, drawn at random from a shrinking pool, are
 * offered each round. A correct stake flies along a curved path into a bag animator and is removed
 * from the pool. When the round count is reached, every stake left in the pool vanishes with a
 * disappear effect. The bag then moves to a display point and shakes before the base answer flow
 * continues. The bag's animator controller is loaded asynchronously and wrapped in an override
 * controller.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0302Block : HsGameBaseBlock
    {
        /// <summary>
        /// The curve's control point sits this fraction of the way from the start to the end.
        /// </summary>
        private readonly float _scale = 0.75f;
        /// <summary>
        /// Lift of the control point along the end point's up axis.
        /// </summary>
        private readonly float _offestY = 2f;
        /// <summary>
        /// Push of the control point along the end point's forward axis.
        /// </summary>
        private readonly float _offestZ = 0.5f;
        /// <summary>
        /// Shared buffer rewritten by GetPath on each call, so only the most recent path is held.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Pool of stakes not yet answered correctly; the rounds draw from it and it shrinks by one
        /// per correct answer.
        /// </summary>
        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();
        public new const string NAME = "HsShenNong0302Block";
        private Camera _sceneCamera;
        private Animator _anim;
        private Transform _itemAll;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _dispearEffect;

        protected override void InitData()
        {
            base.InitData();
            // Switches off the base class's own item loading and stay effects, because the items
            // here come from the scene's stakes.
            _proxy.isLoadStayItemEffect = false;
            _proxy.isLoadItem = false;
            _shakePosDelta = new Vector3(0.1f, 0.1f, 0f);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                var child = _itemAll.GetChild(i);
                var item = AddWidget<HsWoodenItemWidget>(child);
                _itemAllList.Add(item);
                // Each label effect is moved under the UI root and placed at the screen point of
                // its stake's word text, with rotation and scale reset for the new parent.
                item.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                var pos = OnSetPos(item.WordText.transform.position, _sceneCamera);
                item.ShowEffect.transform.position = pos;
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale = Vector3.one;
                item.SetClickCallback(ItemOnClick);
            }

            LoadBag();
        }

        private async void LoadBag()
        {
            var handle = await  AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",Token);
            // The block may be destroyed while the load awaits, so nothing is touched after that.
            if(Destroyed) return;
            if (handle is { })
            {
                AnimatorOverrideController overridController = new AnimatorOverrideController(handle.Result);
                _anim.runtimeAnimatorController = overridController;
            }

        }

        protected override void InitItems(List<string> words)
        {
            // 先把当前展示的东西消失
            int count;
            for (count = 0; count < _currentShowItemList.Count; count++)
            {
                _currentShowItemList[count].Hide();
            }

            _currentShowItemList.Clear();
            // 打乱所有块
            _itemAllList.OutOfOrder();
            // 拿出 对应个数的块
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }

            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsWoodenItemWidget)itemBase;
            // Dropping the stake from the pool keeps it out of later rounds and out of the final
            // disappear pass.
            _itemAllList.Remove(item);
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            // 缩小
            item.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);

            // Fills _paths, which the tween below reads directly.
            GetPath(item.transform.position, _endPoint.position);
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.gameObject)
                .OnStart(() => { item.gameObject.SetLayer(0); })
                .OnComplete(() =>
                {
                    _currentRoundCount++;
                    item.gameObject.SetActive(false);
                    // Every stake still in the pool gets an effect at its position and is scaled
                    // to zero. The last one reuses the scene effect object; the others get clones
                    // under the same parent. An empty pool skips the loop.
                    if (_currentRoundCount >= RoundCount)
                    {
                        for (int i = 0; i < _itemAllList.Count; i++)
                        {
                            if (i == _itemAllList.Count - 1)
                            {
                                _dispearEffect.transform.position = _itemAllList[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var obj = Object.Instantiate(_dispearEffect, _itemAllList[i].transform.position,
                                    Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(obj.name, obj);
                            }

                            _itemAllList[i].transform.localScale = Vector3.zero;
                        }

                        // The bag scales, rotates and moves to the display point over one second,
                        // and only then shakes and calls the base flow.
                        AddTimeOut(() =>
                        {
                            // 展示背包
                            _anim.transform.DOScale(_showPoint.localScale, 1).SetLink(_anim.gameObject);
                            _anim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_anim.gameObject);
                            _anim.transform.DOMove(_showPoint.position, 1).SetLink(_anim.gameObject)
                                .OnComplete(() =>
                                {
                                    _anim.SetTrigger("Shake");
                                    base.OnAnswerRight(item);
                                });
                        }, 0.8f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
        }

        Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // With start (0,0,0), end (4,0,0), up (0,1,0) and forward (0,0,1), itemPos is (3,0,0)
            // and the control point is (3,2,0.5), which bows the path upward near the bag.
            Vector3 itemPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = itemPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        /// <summary>
        /// 查找对象
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _anim = this.FindObjectInGame<Animator>("Camera/背包");
            _itemAll = this.FindObjectInGame<Transform>("木桩");
            _showPoint = this.FindObjectInGame<Transform>("Camera/展示点");
            _endPoint = this.FindObjectInGame<Transform>("Camera/背包/木头落点");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
