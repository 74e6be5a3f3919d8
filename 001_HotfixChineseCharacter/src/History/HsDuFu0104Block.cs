/*
 * Runs a round-based level where each correct answer flies the item's card into the next slot of a
 * loaded cube box. After the last round the box opens, _littleBox grows and rises, and the camera
 * turns and moves to its end point. Load fetches the box and a card template before the base load,
 * and AddItemWidget clones that template into each item. OnAnswerRight chains the card tween, the
 * FixCard callback and the round check, and calls the base handler only at the end of that chain.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsDuFu0104Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private CubeBoxWidget _cubeBox;

        private GameObject _itemCard;

        private Transform _littleBox;

        protected override void InitData()
        {
            base.InitData();
            // Turns off the proxy's stay item effect flag; answers here are shown by moving the
            // item's card.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The box and card template are loaded before base.Load is awaited, so _itemCard is
            // already set if item widgets are added while the base load runs.
            var res = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxPath(), Token);
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                var obj = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(0f, 0.04f, 9.68f);
                obj.transform.localEulerAngles = new Vector3(0f, -155f, 0f);
                _cubeBox = AddWidget<CubeBoxWidget>(obj.transform);
            }
            res = await AppCore.Res.LoadAsync<GameObject>(GetCubeBoxItemPath(), Token);
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                // Only the prefab asset is kept here; each item gets its own clone in
                // AddItemWidget.
                _itemCard = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CubeBoxItemWidget>(tran);
            // Without a loaded card template the item gets no card and SetCard is not called.
            if (_itemCard != null)
            {
                var obj = UnityEngine.Object.Instantiate(_itemCard, tran);
                (Items[index] as CubeBoxItemWidget).SetCard(obj.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _littleBox = FindObjectInGame<Transform>("新汉字-鲁班关卡-卷轴");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            _cubeBox.PlayCardFlySound();
            // _currentRoundCount still holds the current round here, so round 0 uses cardSlots[0];
            // it is only incremented inside the FixCard callback.
            var pos = _cubeBox.cardSlots[_currentRoundCount];

            // The target sits 0.12 in front of and 0.12 above the slot. A slot at the origin
            // facing +z with up +y gives (0, 0.12, 0.12) before OnSetPos.
            var endPos = OnSetPos(pos.position + pos.forward * 0.12f + pos.up * 0.12f);
            var cardPri = item as CubeBoxItemWidget;
            // Scale and move run in parallel for 0.5 seconds, but only the move's completion
            // continues the chain.
            cardPri.CardTran.DOScale(Vector3.one * 380f, 0.5f).SetLink(cardPri.CardTran.gameObject);
            cardPri.CardTran.DOMove(endPos, 0.5f).SetLink(cardPri.CardTran.gameObject).OnComplete(() =>
            {
                cardPri.CardTran.gameObject.SetActive(false);
                // The card's displayed text is handed to the box for this slot, and everything
                // after this waits for FixCard's callback.
                _cubeBox.FixCard(_currentRoundCount, cardPri.UIText.text, () =>
                {
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        // 全部正确
                        _cubeBox.OpenBox();
                        // The reveal starts 1.2 seconds after OpenBox. The base handler runs when
                        // the 1.5 second rise of _littleBox ends, which is later than the 1 second
                        // camera rotate and move.
                        AddTimeOut(() =>
                        {
                            _cubeBox.PlayShowSound();
                            _littleBox.DOScale(0.5f, 1.5f).SetLink(_littleBox.gameObject);
                            _littleBox.DOLocalMoveY(0.76f, 1.5f).SetLink(_littleBox.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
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
