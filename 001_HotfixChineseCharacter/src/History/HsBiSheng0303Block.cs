/*
 * Runs a round-based pick-the-right-item game in which each child under _itemAll is wrapped as a
 * clickable widget. Four of them are drawn at random each round. A correct pick flies along a
 * curved path into an animated bag, and the pick is dropped from the pool. When the round count
 * reaches RoundCount, the items left over vanish behind effects, and the bag moves to a display
 * point and shakes before the base class is told. FindGameObject must fill the scene references
 * before InitGameData uses them, and InitItems relies on the pool built there.
 */
using App.Main;
using static Hotfix.Audio;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0303Block : HsGameBaseBlock
    {
        public new const string NAME = "HsBiSheng0303Block";
        private Camera _sceneCamera;
        private Animator _bagAnim;
        private Transform _showPoint;
        private Transform _endPoint;
        private Transform _itemAll;
        private GameObject _dispearEffect;
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 2;
        private readonly float _offestZ = 0.3f;
        private Vector3[] _paths = new Vector3[3];
        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _proxy.isLoadItem = false;
            _shakePosDelta = new Vector3(0.1f, 0.1f, 0);
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Each child becomes a widget in the pool. Its ShowEffect is moved under the UI root
            // and placed at the screen-mapped position of the item's word text, so the effect
            // lines up with the 3D item.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                HsWoodenItemWidget tempItem = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(tempItem);
                tempItem.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                Vector3 transPos = OnSetPos(tempItem.WordText.transform.position, _sceneCamera);
                tempItem.ShowEffect.transform.position = transPos;
                tempItem.ShowEffect.transform.localEulerAngles = Vector3.zero;
                tempItem.ShowEffect.transform.localScale = Vector3.one;
                tempItem.SetClickCallback(ItemOnClick);
            }
            LoadBag();
        }

        private async void LoadBag()
        {
            //设置动画
            IRes<RuntimeAnimatorController> loadComplete = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The await can finish after the block is torn down, so this returns before touching
            // the animator of a destroyed block.
            if (Destroyed)
            {
                return;
            }
            if (loadComplete != null)
            {
                // The loaded controller is wrapped in an override controller rather than assigned
                // directly.
                AnimatorOverrideController _AnimatorOverrideController = new AnimatorOverrideController(loadComplete.Result);
                _bagAnim.runtimeAnimatorController = _AnimatorOverrideController;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _showPoint = FindObjectInGame<Transform>("Camera/展示点");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        protected override void InitItems(List<string> words)
        {
            // Items shown in the previous round are hidden before a new four are picked, so no old
            // item stays visible.
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();
            // The pool is reordered by OutOfOrder, and the first four entries become this round's
            // Items before the base class assigns the words.
            _itemAllList.OutOfOrder(); 
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token, false);
            // A correct answer also opens the bag, so it is already open when the item arrives.
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token, false);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWoodenItemWidget item = (HsWoodenItemWidget)itemBase;
            // The picked item leaves the pool, so later rounds cannot draw it again and the
            // end-of-game effects skip it.
            _itemAllList.Remove(item);
            AddTimeOut(() =>
                {
                    _bagAnim.SetTrigger("Put");
                    PlayPutBagSound();
                }, 0.8f);
            // The shrink starts at 0.4s and lasts 0.8s, so it ends at 1.2s, together with the 1.2s
            // path flight. The bag's Put trigger fires at 0.8s, while the item is still in flight.
            item.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);
            GetPath(item.transform.position, _endPoint.position);
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D,10).SetLink(item.gameObject).OnStart(() =>
            {
                item.gameObject.SetLayer(0);
            }).OnComplete(() =>
            { 
            _currentRoundCount++;
            item.gameObject.SetActive(false);
            // On the last round, the base notification waits until the bag has finished its move
            // to _showPoint and its shake. In every other round it fires as soon as the flight
            // ends.
            if (_currentRoundCount >= RoundCount)
            {
                for (int i=0;i< _itemAllList.Count; i++)
                {
                    // Only the last remaining item reuses the scene's effect object itself. Every
                    // other item gets a clone under the same parent, so all effects can play at
                    // once.
                    if (i== _itemAllList.Count-1)
                    {
                        _dispearEffect.transform.position = _itemAllList[i].transform.position;
                        EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                    }
                    else
                    {
                        GameObject temp = GameObject.Instantiate(_dispearEffect, _itemAllList[i].transform.position, Quaternion.identity,_dispearEffect.transform.parent);
                        EffectManager.PlayHolders(temp.name, temp);
                    }
                    _itemAllList[i].transform.localScale = Vector3.zero;
                }
                AddTimeOut(() =>
                {
                    _bagAnim.transform.DOScale(_showPoint.localScale, 1).SetLink(_bagAnim.gameObject); ;
                    _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                    _bagAnim.transform.DOMove(_showPoint.position, 1).SetLink(_bagAnim.gameObject).OnComplete(() =>
                    {
                        _bagAnim.SetTrigger("Shake");
                        base.OnAnswerRight(item);
                    });
                }, 0.8f);
                return;
            }
            base.OnAnswerRight(item);
            });

        }

        Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The control point sits at 80% of the way from start to end, lifted along the end
            // point's up and forward axes. For example, start (0,0,0), end (10,0,0), up (0,1,0)
            // and forward (0,0,1) give (8,2,0.3).
            Vector3 ceshi = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = ceshi + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
