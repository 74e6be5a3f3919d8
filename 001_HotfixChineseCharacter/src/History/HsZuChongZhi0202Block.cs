/*
 * Loads a book prefab. For each item widget it places a copy under the widget and pairs that copy
 * with the scene book at the same child index under "书". On a right answer, the scene book jumps
 * to the spot where the copy shows on screen. It then tweens into the first remaining slot under
 * "整理书". When it lands, that slot is shown, dropped from the list, and base right-answer handling
 * runs, so each right answer uses up one slot in child order.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0202Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        private float _distance;
        private Vector3 _pos;
        public new const string NAME = "HsZuChongZhi0202Block";
        private Camera _targetCamera;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;

        }
        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterzuchongzhi.seg/prefab/item/书.prefab", Token);
            // The block may be gone after the await, and then base loading is skipped. A failed
            // load leaves _itemPre null, and AddItemWidget then pairs no books.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    _itemPre = res.Result;
                }
                await base.Load().SuppressCancellationThrow();
            }
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZuChongZhi0202ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject obj = GameObject.Instantiate(_itemPre, tran);
                // The item index selects the child, so "书" needs at least as many children as
                // there are items.
                var book = FindObjectInGame<Transform>("书").GetChild(index);
                (Items[index] as HsZuChongZhi0202ItemWidget).SetBook(book, obj.transform);
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsZuChongZhi0202ItemWidget item = itemBase as HsZuChongZhi0202ItemWidget;
            _currentRoundCount++;
            // Takes the book's depth along the camera's forward axis, less the near plane, because
            // ScreenPointToRay starts at the near plane; depth 10 with near plane 0.3 gives 9.7
            // along the ray.
            _distance = Vector3.Dot(item.Book3dTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.BookUITran.position);
            item.Book3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            item.Book3dTran.gameObject.SetActive(true);
            item.BookUITran.gameObject.SetActive(false);
            item.Book3dTran.DORotate(_bookLists[0].eulerAngles, 1).SetLink(item.Book3dTran.gameObject);
            item.Book3dTran.DOScale(_bookLists[0].localScale, 1).SetLink(item.Book3dTran.gameObject);
            // The book flies to the slot's first child, then takes 0.5 s to settle onto the slot
            // itself, 1.5 s in all.
            item.Book3dTran.DOMove(_bookLists[0].GetChild(0).position, 1).SetLink(item.Book3dTran.gameObject).OnComplete(() =>
            {
                item.Book3dTran.DOMove(_bookLists[0].position, 0.5f).SetLink(item.Book3dTran.gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("hscharacterzuchongzhi.seg/audio/sound/zcz0202001.ogg", Token);
                    item.Book3dTran.gameObject.SetActive(false);
                    _bookLists[0].gameObject.SetActive(true);
                    _bookLists.RemoveAt(0);
                    base.OnAnswerRight(item);
                });
            });
        }
        private List<Transform> _bookLists = new List<Transform>();
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            var books = FindObjectInGame<Transform>("整理书");
            for (int i = 0; i < books.childCount; i++)
            {
                _bookLists.Add(books.GetChild(i));
            }
        }
    }
}
