/*
 * Runs the Zhang Heng 0402 round, where each correct answer flies a card into a slot on a cube
 * box. When every slot is filled, the box opens and a copper object is revealed. Load instantiates
 * the box prefab and fetches the card prefab, then awaits the base load. AddItemWidget clones that
 * card into every item. _currentRoundCount picks the slot for each answer and advances only in
 * FixCard's callback, so the round moves on only after the card is fixed in place.
 */
using DG.Tweening;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using TMPro;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0402Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsZhangHeng0402Block);

        private CubeBoxWidget _cubeBox;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private GameObject _itemCard;

        private Transform _copper;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("道具/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("道具/CameraEndPoint");
            _copper = this.FindObjectInGame<Transform>("道具/新汉字-张衡关卡-铜");
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override async UniTask Load()
        {
            // After each await, a destroyed block returns at once. A failed box load leaves
            // _cubeBox null.
            IRes<GameObject> cubeBox = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxPath(), Token);
            if (Destroyed)
                return;
            if (cubeBox != null && cubeBox.Result != null)
            {
                GameObject go = UnityEngine.Object.Instantiate(cubeBox.Result, _view.GamePrefab.transform);
                go.transform.localScale = Vector3.one;
                // Fixed local pose of the box within the game prefab.
                go.transform.localPosition = new Vector3(-2.819999f, 0.01f, 18.33001f);
                go.transform.localEulerAngles = new Vector3(0, 40, 0);
                _cubeBox = AddWidget<CubeBoxWidget>(go.transform);
            }
            IRes<GameObject> card = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxItemPath(), Token);
            if (Destroyed)
                return;
            if (card != null && card.Result != null)
            {
                // Kept as a prefab, not instantiated, so each item widget can clone its own copy.
                _itemCard = card.Result;
            }
            // Cancellation of the base load is swallowed instead of thrown out of Load.
            await base.Load().SuppressCancellationThrow();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CubeBoxItemWidget>(tran);
            // When the card prefab failed to load, items still get a CubeBoxItemWidget but no
            // card.
            if (_itemCard != null)
            {
                GameObject go = UnityEngine.Object.Instantiate(_itemCard, tran);
                ((CubeBoxItemWidget)Items[index]).SetCard(go.transform);
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _cubeBox.PlayCardFlySound();
            Transform cardPos = _cubeBox.cardSlots[_currentRoundCount];
            // The target sits 0.26 in front of and 0.2 above the slot, and OnSetPos turns it into
            // the card's destination for the scene camera.
            Vector3 endPos = OnSetPos(cardPos.position + cardPos.forward * 0.26f + cardPos.up * 0.2f, _sceneCamera);
            CubeBoxItemWidget _card = (CubeBoxItemWidget)item;
            // The card grows to 380 times unit scale while moving, then hides when the box shows
            // the fixed card.
            _card.CardTran.DOScale(Vector3.one * 380, 0.5f).SetLink(_card.CardTran.gameObject);
            _card.CardTran.DOMove(endPos, 0.5f).SetLink(_card.CardTran.gameObject).OnComplete(() =>
            {
                _card.CardTran.gameObject.SetActive(false);
                _cubeBox.FixCard(_currentRoundCount, _card.UIText.text, () =>
                {
                    _currentRoundCount += 1;
                    // Example: with RoundCount 3, answers fill slots 0, 1 and 2, and the third
                    // callback raises the count to 3, which opens the box.
                    if (_currentRoundCount == RoundCount)
                    {
                        _cubeBox.OpenBox();
                        AddTimeOut(() =>
                        {
                            _cubeBox.PlayShowSound();
                            _copper.gameObject.SetActive(true);
                            // Both tweens use From(), so the copper grows from zero scale and
                            // rises from 0.5 below its placed position.
                            _copper.DOScale(0, 1.5f).From().SetLink(_copper.gameObject);
                            _copper.DOBlendableMoveBy(-Vector3.up * 0.5f, 1.5f).From().SetLink(_copper.gameObject);
                            // The 0.5 s delay lets the reveal start before the camera moves. The
                            // round advances only after the camera arrives.
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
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
