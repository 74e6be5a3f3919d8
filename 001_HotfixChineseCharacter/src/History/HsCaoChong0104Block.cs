/*
 * Turns each right answer into a book flight: the 2D book on the chosen item is swapped for its
 * matching 3D scene book, which flies into the next free shelf slot. Load fetches the book prefab
 * before the base load, FindGameObject collects the slots in child order, and AddItemWidget pairs
 * each item with a prefab copy and a scene book. The base right-answer handling runs only after
 * the book has landed.
 */
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0104Block : HsGameBaseBlock
    {
        /// <summary>
        /// Slots in child order. The front entry is the next one to fill and is removed once
        /// filled, so there must be at least as many slots as right answers.
        /// </summary>
        private readonly List<Transform> _bookLists = new List<Transform>();

        private GameObject _itemPre;
        private Camera _targetCamera;
        private Transform _cameraEndPoint;

        private float _distance;
        private Vector3 _pos;

        public const string NAME = "HsCaoChong0104Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("hscharactercaochong.seg/prefab/item/书.prefab", Token);
            // The block can be torn down while the load awaits, and returning here skips the base
            // load for it.
            if (Destroyed) return;

            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");

            Transform bookList = FindObjectInGame<Transform>("整理书");
            for (int i = 0; i < bookList.childCount; i++)
            {
                _bookLists.Add(bookList.GetChild(i));
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCaoChong0104ItemWidget>(tran);

            // Without the prefab SetBook is never called, so the widget has no book transforms for
            // OnAnswerRight or ShowItem to use.
            if (_itemPre != null)
            {
                GameObject book2D = GameObject.Instantiate(_itemPre, tran);
                // Matched by index: item 2 gets the third child of the scene's book group.
                Transform book3D = FindObjectInGame<Transform>("书").GetChild(index);
                ((HsCaoChong0104ItemWidget)Items[index]).SetBook(book3D, book2D.transform);
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsCaoChong0104ItemWidget item = ((HsCaoChong0104ItemWidget)itemBase);
            _currentRoundCount++;
            // Depth along the view axis minus the near clip distance, because ScreenPointToRay
            // starts on the near plane. For example, a book 10 units ahead with near 0.3 gives 9.7
            // along the ray.
            _distance = Vector3.Dot(item.Book3dTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - this._targetCamera.nearClipPlane;
            // The 2D book's screen position through the UI camera, so the 3D book appears under
            // that same point when the two are swapped.
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.BookUITran.position);
            item.Book3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            item.Book3dTran.gameObject.SetActive(true);
            item.BookUITran.gameObject.SetActive(false);
            item.Book3dTran.DORotate(_bookLists[0].eulerAngles, 1).SetLink(item.Book3dTran.gameObject);
            item.Book3dTran.DOScale(_bookLists[0].localScale, 1).SetLink(item.Book3dTran.gameObject);
            // The flight runs 1 second to the slot's first child, then 0.5 seconds onto the slot
            // itself.
            item.Book3dTran.DOMove(_bookLists[0].GetChild(0).position, 1).SetLink(item.Book3dTran.gameObject).OnComplete(() =>
            {
                item.Book3dTran.DOMove(_bookLists[0].position, 0.5f).SetLink(item.Book3dTran.gameObject).OnComplete(() =>
                {
                    Sound.PlayAsync("hscharactercaochong.seg/audio/sound/cc0103001.ogg", Token);
                    item.Book3dTran.gameObject.SetActive(false);
                    _bookLists[0].gameObject.SetActive(true);
                    // Drops the filled slot so the next right answer targets the following one.
                    _bookLists.RemoveAt(0);
                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                        base.OnAnswerRight(item);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }
    }
}
