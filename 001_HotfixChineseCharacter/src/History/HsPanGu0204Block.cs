/*
 * Runs a round-based choice game in which each correct card flies into a slot on a cube box, and
 * the box opens once all rounds are answered. Load instantiates the box and loads a card prefab
 * before base loading. AddItemWidget then gives every item widget a card copy, and InitGameData
 * relies on the box being present. _currentRoundCount picks the slot for the next card, and it is
 * incremented only after the box has fixed that card.
 */
using System.Threading.Tasks;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Vector3    = UnityEngine.Vector3;
using Object     = UnityEngine.Object;
using Quaternion = UnityEngine.Quaternion;

namespace Hotfix.ChineseCharacter.History
{
    public class HsPanGu0204Block: HsGameBaseBlock
    {
        private CubeBoxWidget    _cubeBox;
        /// <summary>
        /// Card prefab used as a template; each item gets its own instance in AddItemWidget.
        /// </summary>
        private GameObject       _itemCard;
        public const string      NAME = "HsPanGu0204Block";
        private Camera           _sceneCamera;
        private Transform        _cameraEndPoint;
        private Transform        _littleBox;


       protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera          = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint       = FindObjectInGame<Transform>("相机终点");
            _littleBox            = FindObjectInGame<Transform>("汉字@小宝箱_互动_打开 (1)");
        }

        /// <summary>
        /// Each await is followed by a Destroyed check so nothing is created on a torn-down block.
        /// A failed box load leaves _cubeBox null, which InitGameData would then dereference.
        /// </summary>
        protected async override UniTask Load()
        {
            Task<XPI.Res.IRes<GameObject>> task = AppCore.Res.LoadAsync<GameObject>(GetCubeBoxPath(), Token);
            XPI.Res.IRes<GameObject> res = await task;
            if (Destroyed)
            {
                return;
            }
            if (res != null && res.Result != null)
            {
                GameObject obj = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                obj.transform.localScale       = Vector3.one;
                // Fixed local placement and rotation of the box under the game prefab.
                obj.transform.localPosition    = new Vector3(0, 0.04f, 0.08f);
                obj.transform.localEulerAngles = new Vector3(0, -155f, 0);
                _cubeBox                       = this.AddWidget<CubeBoxWidget>(obj.transform);
            }

            task = AppCore.Res.LoadAsync<GameObject>(GetCubeBoxItemPath(), Token);
            res = await task;
            if (Destroyed)
            {
                return;
            }
            if (res != null && res.Result != null)
            {
                _itemCard   = res.Result;
            }

            // Base loading runs last; cancellation is suppressed rather than thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _cubeBox.ShowSixCards();
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<CubeBoxItemWidget>(tran);
            // Without a loaded card template the item widget gets no card transform.
            if (_itemCard != null)
            {
                GameObject obj = Object.Instantiate(_itemCard, tran);
                ((CubeBoxItemWidget)Items[index]).SetCard(obj.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _cubeBox.PlayCardFlySound();

            // The slot index is the count before incrementing, so rounds fill slots 0 to
            // RoundCount-1 and cardSlots needs at least RoundCount entries.
            Transform cardSlot = _cubeBox.cardSlots[_currentRoundCount];
            // Target is 0.26 in front of and 0.2 above the slot, converted through the scene
            // camera to match the card's space.
            Vector3 endPos = OnSetPos(cardSlot.position + cardSlot.forward * 0.26f + cardSlot.up * 0.2f, _sceneCamera);

            CubeBoxItemWidget card = (CubeBoxItemWidget)item;
            // Over 0.5 s the card grows to 380 times unit scale while moving to the target; then
            // it is hidden and the box shows the text in the slot.
            card.CardTran.DOScale(Vector3.one * 380, 0.5f).SetLink(card.CardTran.gameObject);
            card.CardTran.DOMove(endPos, 0.5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
            {
                card.CardTran.gameObject.SetActive(false);
                _cubeBox.FixCard(_currentRoundCount, card.UIText.text, () =>
                {
                    _currentRoundCount++;

                    // On the last round the base handler waits: 1.2 s timeout, 1.1 s delay and 1 s
                    // camera move, so about 3.3 s after FixCard calls back.
                    if (_currentRoundCount == RoundCount)
                    {
                        _cubeBox.OpenBox();
                        AddTimeOut(() =>
                        {
                            _cubeBox.PlayShowSound();
                            _littleBox.DOScale(0.5f, 1.5f).SetLink(_littleBox.gameObject);
                            _littleBox.DOLocalMoveY(0.619f, 1.5f).SetLink(_littleBox.gameObject);
                            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject).SetDelay(1.1f);
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).SetDelay(1.1f).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });

                        }, 1.2f);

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
