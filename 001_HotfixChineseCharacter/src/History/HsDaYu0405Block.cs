/*
 * Places a ruler and then raises a flag for each right answer. Load keeps a ruler prefab, and
 * AddItemWidget gives every item widget its own copy of it. InitGameData moves the scene's ruler
 * container under the UI object, with zero local position and rotation and scale 1.4. On a right
 * answer the item's copy flies onto the current round's ruler slot and is swapped for the ruler
 * there. After 0.3 s that ruler gives way to a flag that drops into place, and then the round
 * counter rises.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0405Block : HsGameBaseBlock
    {
        public new const string NAME = "HsDaYu0405Block";
        private Transform _mountainAll;
        private Transform _flagAll;
        private Transform _rulerAll;
        private List<Transform> _rulerLists = new List<Transform>();
        private List<Transform> _mountainLists = new List<Transform>();
        private List<Transform> _flagLists = new List<Transform>();
        private GameObject _itemPre;

        protected override void InitData() {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject() {
            base.FindGameObject();
            _mountainAll = this.FindObjectInGame<Transform>("山峰");
            _flagAll = this.FindObjectInGame<Transform>("旗子");
            _rulerAll = this.FindObjectInGame<Transform>("尺子");
            // Children are read in hierarchy order, so child n of each container belongs to round
            // n. Each list needs at least RoundCount entries.
            foreach (Transform tran in _rulerAll) {
                _rulerLists.Add(tran);
            }

            foreach (Transform tran in _mountainAll) {
                _mountainLists.Add(tran);
            }

            foreach (Transform tran in _flagAll) {
                _flagLists.Add(tran);
            }
        }

        protected override async UniTask Load() {
            await base.Load();
            XPI.Res.IRes<GameObject> handle = await AppCore.Res.LoadAsync<GameObject>("hscharacterdayu.seg/prefab/item/尺子.prefab", Token);
            if (Destroyed)
                return;
            if (handle != null && handle.Result != null) {
                _itemPre = handle.Result;
            }
        }

        protected override void AddItemWidget(int index, Transform tran) {
            Items[index] = AddWidget<HsDaYu0405ItemWidget>(tran);
            // Without the loaded prefab the widget gets no copy, and its Effect stays unset.
            if (_itemPre != null) {
                GameObject temp = GameObject.Instantiate(_itemPre, tran);
                ((HsDaYu0405ItemWidget)Items[index]).SetItem(temp.transform);
            }
        }

        protected override void InitGameData() {
            base.InitGameData();
            _rulerAll.SetParent(_uiProfile.uiObj.transform);
            _rulerAll.localPosition = Vector3.zero;
            _rulerAll.localEulerAngles = Vector3.zero;
            _rulerAll.localScale = Vector3.one * 1.4f;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase) {
            // This cast holds because AddItemWidget creates only HsDaYu0405ItemWidget items.
            var item = (HsDaYu0405ItemWidget)itemBase;
            //放大缩小旋转
            item.Effect.DOScale(_rulerLists[_currentRoundCount].localScale * 1.4f, 1).SetLink(item.Effect.gameObject);
            item.Effect.DOLocalRotate(new Vector3(0,180,0), 1).SetLink(item.Effect.gameObject);
            item.Effect.DOMove(_rulerLists[_currentRoundCount].position, 1).SetLink(item.Effect.gameObject).OnComplete(()=> {
                item.Effect.gameObject.SetActive(false);
                _rulerLists[_currentRoundCount].gameObject.SetActive(true);
                AddTimeOut(()=> {
                   _rulerLists[_currentRoundCount].gameObject.SetActive(false);
                   _flagLists[_currentRoundCount].gameObject.SetActive(true);
                   // From with SetRelative starts the flag 4 units above its local Y and drops it
                   // back down over 0.3 s.
                   _flagLists[_currentRoundCount].DOLocalMoveY(4, 0.3f).From().SetRelative(true).SetLink(_rulerLists[_currentRoundCount].gameObject).OnComplete(() => {
                       // _currentRoundCount rises only here, so every earlier lookup in these
                       // nested callbacks uses the same round index.
                       _currentRoundCount++;
                       base.OnAnswerRight(item);
                   });
                }, 0.3f);
            });
            
        }
    }
}
